/*
 * Effect that returns itself to the eatfoodfx pool after the base kill callback.
 */
using UnityEngine;

public class eatfoodfx : Fx
{
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<eatfoodfx>(this);
    }
} 
