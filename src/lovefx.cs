/*
 * Effect that moves by move_direction units per second on each tick and returns itself to the
 * lovefx pool when killed.
 */
using UnityEngine;

public class lovefx : Fx
{

    public override void FxUpdate()
    {
        base.FxUpdate();
        m_Transform.Translate(move_direction*Time.deltaTime);
    }
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<lovefx>(this);
    }
}
