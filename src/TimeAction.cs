/*
 * Holds a duration, a per-update callback and a kill callback, stamped with Time.time when built;
 * Reset refills the same object and returns it, so it can be reused instead of replaced.
 */
using UnityEngine;
[System.Serializable]
public class TimeAction
{
    public float BeginTime;
    public float DurationTime;
    public MyAction Update;
    public MyAction KillAction;
    public TimeAction(float DurationTime, MyAction KillAction = null, MyAction action = null)
    {
        this.DurationTime = DurationTime;
        this.Update = action;
        this.KillAction = KillAction;
        BeginTime = Time.time;
    }
    public TimeAction Reset(float DurationTime, MyAction KillAction = null, MyAction action = null)
    {
        this.DurationTime = DurationTime;
        this.Update = action;
        this.KillAction = KillAction;
        BeginTime = Time.time;
        return this;
    }
}
