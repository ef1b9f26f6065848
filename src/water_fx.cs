/*
 * Water effect that pushes the player up and to the left with a zero-damage hit if they are within
 * 1.3 units when it spawns. It returns to the water_fx pool when killed.
 */
using UnityEngine;

public class water_fx : Fx
{
    public override void FxOnSpawn()
    {
        base.FxOnSpawn();
        // The distance is checked once, at spawn, not on each update.
        if(Vector2.Distance(m_Transform.position,GameManager.instance.player.m_Transform.position)<1.3f)
        {
            GameManager.instance.player.GetAttack(Vector2.left+Vector2.up*0.75f, 0, AttackType.NormalAttack);
        }
    }
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<water_fx>(this);
    }
}
