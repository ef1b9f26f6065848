/*
 * Police subclass that grabs the player and carries them to a fixed point. Attack plays a catch
 * clip whose event parents the player to the hand weapon when they are in reach. A one-second
 * timer then walks to Aimpos, shakes, resets and runs the car, and throws the player out.
 * GetAttack takes damage and picks a hit reaction for each attack type. Aim_Man_WaitBack is a
 * behaviour-tree node that waits, then calls the "Gohome" entry this class adds in Start.
 */
using System.Collections.Generic;
using Animancer;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;


public class Aimman : Police
{
    [SerializeField]
    private Vector3 Aimpos;
    [SerializeField]
    private Car car;
    protected override void Start()
    {
        base.Start();
        // Adds the entry that Aim_Man_WaitBack looks up by the "Gohome" key; without it that
        // lookup throws KeyNotFoundException.
        AppendAction.Add("Gohome", Gohome);
    }
    bool Gohome()
    {
        return true;
    }

    public override void GetAttack(Vector2 direction, float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        // Health drops on every hit, but the reactions below only run while action_2 is false. The
        // FlyAttack branch sets action_2, so later hits only subtract health until it is cleared.
        Health -= damage;
        if (!action_2)
        {
            Action = true;
            if (!JudgeIsDie(direction))
            {
                switch (attackType)
                {
                    case AttackType.NormalAttack:
                        GotoAnimtion("getattack",0,0.15f,FadeMode.FromStart,()=> { GotoAnimtion("idle");Action = false; });
                        break;
                    case AttackType.RepelAttack:
                        GotoAnimtion("getattack",0,0.15f,FadeMode.FromStart,()=> { GotoAnimtion("idle");Action = false; });
                        direction.y = 0;
                        // The push is applied once, not per frame. With direction.x = 1 at 60 fps
                        // it moves about 10 × 1/60 ≈ 0.17 units, and zeroing y keeps it
                        // horizontal.
                        m_Transform.Translate(direction * Time.deltaTime * 10);

                        break;
                    case AttackType.FlyAttack:
                        fly();
                        GotoAnimtion("getattackfly");
                        action_2 = true;
                        my_rigidbody2d.AddForce(direction * 400);
                        landtime = 0;
                        break;
                    case AttackType.HappyAttack:
                        MyTimerAction.instance.AddTimingAction(1.5f, () => { Action = false; });
                        GotoAnimtion("happy");
                        GameManager.instance._poolmanager.GetFromPool<HappyFx>().SetFx(m_Transform.position + Vector3.up * 2.1f, 1.5f, Vector2.zero);
                        break;
                    case AttackType.LoveAttack:
                        // Runs for 1.5 seconds, drifting against direction.x at one unit per
                        // second on each tick, then clears Action. KillAction removes the entry
                        // from myRunningTimeAction, so that list only holds running actions.
                        TimeAction timeAction = new TimeAction(1.5f, () => { Action = false; },()=> 
                        {
                            m_Transform.Translate(new Vector3(-direction.x,0)*Time.deltaTime);
                        });
                        timeAction.KillAction += () =>
                        {
                            myRunningTimeAction.Remove(timeAction);
                        };
                        myRunningTimeAction.Add(timeAction);
                        
                        MyTimerAction.instance.AddTimingAction(timeAction);
                        GotoAnimtion("happy");
                        GameManager.instance._poolmanager.GetFromPool<lovebackfx>().SetFx(m_Transform.position + Vector3.up * 2.1f, 1.5f, Vector2.zero);
                        break;
                    case AttackType.CatchAttack:
                        // The player is held on the hand weapon 2.2 units above its origin with
                        // control turned off; this branch never clears Action or gives control
                        // back.
                        GameManager.instance.player.SetCanControl = false;
                        GameManager.instance.player.m_Transform.parent = handweapon.m_Transform;
                        GameManager.instance.player.m_Transform.localPosition = Vector3.up * 2.2f;
                        break;
                    default:
                        break;
                }


            }
        }

    }

    public void ShakeSound()
    {
        MasterAudio.PlaySound3DAtVector3("hu", m_Transform.position);
    }
    public override bool Attack(float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {

        List<AnimancerEvent> events = new List<AnimancerEvent>();
        bool catched = false;
        // The one-second timer only acts if the 0.7 clip event has already set catched, so the
        // event must fire within that second; otherwise the carry and throw never happen.
        MyTimerAction.instance.AddTimingAction(1, () =>
        {
            if (catched)
            {
                // Walks at 4 units per second: an Aimpos 8 units away gives a 2-second linear
                // tween.
                float time = Vector3.Distance(Aimpos, m_Transform.position) / 4;
                m_Transform.DOMove(Aimpos, time).OnComplete(() =>
                {
                    GotoAnimtion("shake");
                    MyTimerAction.instance.AddTimingAction(1, () =>
                    {
                        car.Reset();
                        car.show();
                        car.run();
                        GotoAnimtion("throw");

                        // Keeps Direction.y and passes x through MyTools.GetAbs before Direction
                        // is used as the player's zero-damage hit direction.
                        Direction = new Vector2(MyTools.GetAbs(Direction.x), Direction.y);
                        GameManager.instance.player.CloseAllAction = false;
                        // Unparenting and zeroing rotation undo the hold pose set in the catch
                        // event, and the player is then placed at this character's position.
                        GameManager.instance.player.m_Transform.parent = null;
                        GameManager.instance.player.m_Transform.rotation = Quaternion.Euler(0, 0, 0);
                        GameManager.instance.player.GetAttack(Direction, 0);
                        GameManager.instance.player.ReallyPos = m_Transform.position;
                        Action = false;
                        ClearAim();
                    });

                }).SetEase(Ease.Linear);
                GotoAnimtion("catchwalk");
            }
        });
        events.Add(new AnimancerEvent(0.7f,
           () =>
           {


               // The grab only happens if the hand weapon is within 2 units of the player's
               // ReallyPos when this point of the catch clip is reached.
               if (Vector2.Distance(handweapon.m_Transform.position, GameManager.instance.player.ReallyPos) < 2)
               {
                   Action = true;
                   catched = true;
                   GameManager.instance.player.Chasedman = this;
                   GameManager.instance.player.ToAnimation("idle");
                   GameManager.instance.player.CloseAllAction = true;
                   GameManager.instance.player.m_Transform.parent = handweapon.m_Transform;
                   // A fixed local offset and a -130.71° tilt put the player in the hand, and the
                   // player's Direction is set from Face.
                   GameManager.instance.player.m_Transform.localRotation = Quaternion.Euler(0, 0, -130.71f);
                   GameManager.instance.player.m_Transform.localPosition = new Vector3(-0.695f, 0.451f, 0.001f);
                   GameManager.instance.player.Direction = Vector2.right * Face;
               }
           }));

        MasterAudio.PlaySound3DAtVector3("抓住", m_Transform.position);
        GotoAnimtion("catch",0,0.15f,FadeMode.FromStart,null,null,events,false,gameObject.name);
        // Returns true whether or not the grab lands.
        return true;
    }
}
[System.Serializable]
public class Aim_Man_WaitBack : TheKiwiCoder.ActionNode
{
    [SerializeField]
    float waittiem = 1f;
    /// <summary>
    /// Time.time at OnStart, so the wait starts over each time the node starts.
    /// </summary>
    float begintime;
    protected override void OnStart()
    {
        begintime = Time.time;
    }

    protected override void OnStop()
    {
    }

    protected override TheKiwiCoder.Node.State OnUpdate()
    {
        // The test is strictly greater: with waittiem 1 and a start at 10.0, the node succeeds on
        // the first update after 11.0.
        if(begintime+waittiem<Time.time)
        {
            // Requires the context's man to have a "Gohome" entry in AppendAction.
            context.man.AppendAction["Gohome"]();
            return TheKiwiCoder.Node.State.Success;
        }
        else
        {
            return TheKiwiCoder.Node.State.Running;
        }


    }
}
