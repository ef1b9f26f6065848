/*
 * Effect that returns itself to the rainbowloop pool after the base kill callback.
 */
using UnityEngine;

public class rainbowloop : Fx
{
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<rainbowloop>(this);
    }
}
