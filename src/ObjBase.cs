using UnityEngine;

/// <summary>
/// Base of every object on the map: traps, effects, things, characters and weapons.
/// </summary>
public class ObjBase : MonoBehaviour
{
    /// <summary>
    /// The object's transform; usable in a subclass's Awake, which calls no base Awake.
    /// </summary>
    public Transform m_Transform
    {
        get { return transform; }
    }
    /// <summary>
    /// Depth follows height: z is y times Map_Y_Scale, so lower objects are drawn in front.
    /// </summary>
    public void UpdateZ()
    {
        Vector3 pos = m_Transform.position;
        m_Transform.position = new Vector3(pos.x, pos.y, pos.y * MapManager.instance.Map_Y_Scale);
    }
    public virtual void Reset()
    {
    }
}
