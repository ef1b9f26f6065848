/*
 * Effect that returns itself to the dustfx pool after the base kill callback.
 */
using UnityEngine;

public class dustfx : Fx
{
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<dustfx>(this);
    }
}
