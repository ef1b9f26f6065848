/*
 * Base for timed pooled effects. SetFx places and faces the effect, then after delay seconds calls
 * FxOnSpawn. It then starts a timer of surviveTime seconds that calls FxUpdate on each tick and
 * FxOnKill when it ends. Subclasses override these hooks and call the base to keep the z update
 * and the kill callback.
 */
using UnityEngine;

public class Fx : ObjBase
{
    [SerializeField]
    protected float surviveTime;
    [SerializeField]
    protected float delay;
    protected Vector2 move_direction;
    protected Vector3 spawn_pos;
    public MyAction FxOnKillCall;
    public virtual Fx SetFx(Vector3 pos, float _survivetime, Vector2 move_direction,float _delay=0)
    {
        surviveTime = _survivetime;
        delay = _delay;
        m_Transform.position = pos;
        this.move_direction = move_direction;
        spawn_pos = pos;
        // Faces right only for positive x. Zero or negative x makes scale.x negative, so
        // Vector2.zero gives a left-facing effect.
        if (move_direction.x > 0)
        {
            m_Transform.localScale = new Vector3(MyTools.GetAbs(m_Transform.localScale.x), m_Transform.localScale.y, m_Transform.localScale.z);
        }
        else
        {
            m_Transform.localScale = new Vector3(-MyTools.GetAbs(m_Transform.localScale.x), m_Transform.localScale.y, m_Transform.localScale.z);
        }
        MyTimerAction.instance.AddTimingAction(delay, () =>
        {
            FxOnSpawn();
            MyTimerAction.instance.AddTimingAction(surviveTime, () =>
            {
                FxOnKill();
            }, () => { FxUpdate(); });

        }, null);
        // Returns itself so callers can chain calls on the pooled instance.
        return this;
    }
    public virtual void FxUpdate()
    {
        UpdateZ();
    }
    public virtual void FxOnSpawn() { }
    public virtual void FxOnKill() {
        if (FxOnKillCall != null)
            FxOnKillCall.Invoke();
    }
}
