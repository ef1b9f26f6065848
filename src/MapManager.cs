/*
 * Keeps registered objects active only while they are horizontally near the player. Each frame, an
 * active object more than 15 units away on x is disabled and reset, and an inactive one within 15
 * units is enabled again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager instance;
    public List<ObjBase> JudgeIsShow;
    public readonly float Map_Y_Scale = 0.1f;
    public readonly float Map_Y_Judge = 0.4f;
    Transform playerpos;
    private void Awake()
    {
        instance = this;
        // GameManager.instance must already exist when this Awake runs.
        playerpos = GameManager.instance.player.m_Transform;
    }
    public void AddActiveThing(ObjBase obj)
    {
        JudgeIsShow.Add(obj);
    }
    public virtual void Update()
    {
        foreach (var v in JudgeIsShow)
        {
            if (MyTools.GetAbs(playerpos.position.x - v.m_Transform.position.x) > 15 && v.gameObject.activeSelf == true)
            {
                v.gameObject.SetActive(false);
                v.Reset();
            }
            else if (MyTools.GetAbs(playerpos.position.x - v.m_Transform.position.x) <= 15 && v.gameObject.activeSelf == false)
            {
                v.gameObject.SetActive(true);
            }
        }
    }
}
