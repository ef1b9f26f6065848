/*
 * Effect that, when killed, returns to the rainbow pool and starts a 0.7-second rainbowloop at the
 * same position and direction.
 */
using UnityEngine;

public class rainbow : Fx
{
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<rainbow>(this);
        GameManager.instance._poolmanager.GetFromPool<rainbowloop>().SetFx(m_Transform.position, 0.7f, move_direction);
    }
}
