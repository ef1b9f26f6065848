using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器: each frame every action's update runs; once its time has passed it is removed and its
/// kill action runs.
/// </summary>
public class MyTimerAction : MonoBehaviour
{
    public static MyTimerAction instance;
    List<TimeAction> AllTimeAction = new List<TimeAction>();
    private void Awake()
    {
        instance = this;
    }
    public TimeAction AddTimingAction(float time, MyAction kill = null, MyAction update = null)
    {
        return AddTimingAction(new TimeAction(time, kill, update));
    }
    public TimeAction AddTimingAction(TimeAction timeAction)
    {
        AllTimeAction.Add(timeAction);
        return timeAction;
    }
    public void RemoveTimingAction(TimeAction timeAction)
    {
        AllTimeAction.Remove(timeAction);
    }
    public void ClearAllTimeAction()
    {
        AllTimeAction.Clear();
    }
    void Update()
    {
        // Callbacks may add or remove actions, so the list is walked on a copy.
        foreach (TimeAction timeAction in AllTimeAction.ToArray())
        {
            if (!AllTimeAction.Contains(timeAction)) continue;
            timeAction.Update?.Invoke();
            if (Time.time - timeAction.BeginTime >= timeAction.DurationTime && AllTimeAction.Remove(timeAction))
            {
                timeAction.KillAction?.Invoke();
            }
        }
    }
}
