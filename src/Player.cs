/*
 * Drives the player character: it reads move, run, hand and foot input and moves the transform
 * with obstacle checks and screen bounds. It also plays attack clips whose timed events call the
 * held weapon. Hand and foot presses add "A" or "B" to a combo string that expires 0.7 s after its
 * last write. RunAttackAction looks that string up in a table of named combos, or else plays a
 * plain hand or foot strike chosen by the last letter. While running, the same buttons start a
 * belly or shovel dash instead. The Action flag blocks walking during attacks, and setting it true
 * cancels any pending dash timers.
 */
using Animancer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Unity.Mathematics;
using DarkTonic.MasterAudio;
using UnityEngine.InputSystem;

public class Player : Man //玩家角色
{
    /// <summary>
    /// Combo string. Writes through AttackOrder restart the expiry countdown, while Update clears
    /// this raw field so that clearing does not restart it.
    /// </summary>
    private string attackOrder = "";
    InputAction move;
    bool move_pressed;
    bool run;
    /// <summary>
    /// Hits landed by the current attack. Every attack resets it to 0, and each hit event compares
    /// it with a cap before trying again, so a move lands at most cap+1 counted hits.
    /// </summary>
    float attacktimes = 0;
    private delegate void NormalAction();
    Dictionary<string, NormalAction> AllAttackAction = new Dictionary<string, NormalAction>();
    private readonly float attackordertime = 0.7f;
    private float attackorderCDtime;
    /// <summary>
    /// True from the start of a dash until 0.6 s after it ends, or until landing. While it is true,
    /// running presses cannot start another dash.
    /// </summary>
    private bool bellyattack_switch;
    /// <summary>
    /// Shared hit events for the plain hand and foot clips, built once in InputStartSet.
    /// </summary>
    List<AnimancerEvent> attack_region = new List<AnimancerEvent>();
    TimeAction bellyattacktimeaction;
    TimeAction shovelattacktimeaction;
    /// <summary>
    /// Setting Action true removes both dash timers and clears bellyattack_switch. Any new attack
    /// or a hit taken therefore stops a dash push. The dash methods set Action before raising the
    /// switch for this reason.
    /// </summary>
    public override bool Action
    {
        get => base.Action;
        set
        {
            if (value)
            {
                MyTimerAction.instance.RemoveTimingAction(shovelattacktimeaction);
                shovelattacktimeaction = null;
                MyTimerAction.instance.RemoveTimingAction(bellyattacktimeaction);
                bellyattacktimeaction = null;
                bellyattack_switch = false;
            }
            base.Action = value;
        }
    }
    public bool IsFly { get => issky; }
    string AttackOrder
    {
        get => attackOrder;
        // Every write restarts the window. For example, pressing A at 0 s and B at 0.5 s keeps
        // "AB" alive until 1.2 s.
        set { attackorderCDtime = attackordertime; attackOrder = value; }
    }

    bool Run
    {
        get => run;
        set
        {
            // Reacts only to real transitions. Running maps the "walk" gesture name to "run" and
            // raises moveSpeed from 3 to 5, and stopping undoes both.
            if (value != run)
            {
                if (value)
                {
                    if (!AllGesturename.ContainsKey("walk"))
                    {
                        AllGesturename.Add("walk", "run");
                    }
                    moveSpeed = 5;
                }
                else
                {
                    AllGesturename.Remove("walk");
                    moveSpeed = 3;
                }
                
            }
            run = value;
        }
    }
    /// <summary>
    /// Reports closed when the rigidbody is not simulated. Closing parks the player on idle, sets
    /// Action true (which also cancels dashes) and disables the animator.
    /// </summary>
    public override bool CloseAllAction
    {
        get
        {
            return !my_rigidbody2d.simulated;
        }
        set
        {
            if (value)
            {
                my_rigidbody2d.simulated = false;
                GotoAnimtion("idle");
                Action = true;
                // Control is left enabled, so attacks are accepted as soon as CloseAllAction is
                // cleared, because every input handler also checks CloseAllAction.
                cancontrol = true;
                animator.enabled = false;
            }
            else
            {
                Action = false;
                my_rigidbody2d.simulated = true;
                animator.enabled = true;
            }
        }
    }
    private void Start()
    {
        if (handweapon != null) { handweapon.Parent = this; handweapon.ParentHand = this; }
        // Cached so Update can poll the stick value every frame.
        move = GameManager.instance.playerinput.Player.Move;//将移动操作添加到变动上
        InputStartSet();

    }

    public override void Update()
    {
        if (!GameManager.instance || GameManager.instance.Game_State != game_state.run) return;
        if (CloseAllAction) return;
        base.Update();
        attackorderCDtime -= Time.deltaTime;
        // Expiry clears the raw field directly, so the countdown keeps running below zero until
        // the next press.
        if (attackorderCDtime <= 0) { attackOrder = ""; }
        if (!Action)
        {            
            // Eases toward the stick by 3% per frame, so the smoothing depends on frame rate. From
            // rest with the stick at (1,0), Direction.x becomes 0.03 after one frame.
            Direction = Vector2.Lerp(Direction, move.ReadValue<Vector2>(), 0.03f);//按下按键后走向0，左右归0大于0，更合理，按住按键不放的情况下可以方向位移。
            // After release, Direction snaps to zero once both components are within 0.06, which
            // ends the slow tail of the lerp.
            if(!move_pressed && MyTools.GetAbs(Direction.x) <= 0.06f && MyTools.GetAbs(Direction.y) <= 0.06f) { Direction = Vector2.zero; }
            PlayerMove(moveSpeed);
            // An attack that landed no hit leaves attacktimes at 0, so the combo is cleared once
            // control returns. Only landed hits let a combo continue.
            if (attacktimes <= 0) { AttackOrder = ""; }
        }
    }
    private void InputStartSet()
    {
        attack_region = new List<AnimancerEvent>();
        // Spacing between hit checks. The 20 checks run from 0.2337 to 0.2337 + 19 × 0.026056 ≈
        // 0.7288 of the clip.
        float ani_time = 0.026056001f;
        // Returns control at 0.14, well before the swing ends, so the next press can chain a
        // combo.
        attack_region.Add(new AnimancerEvent(0.14f,()=> { cancontrol = true; }));
        for (int i = 0; i < 20; i++)
        {
            // Each check tries the weapon only while no hit has landed yet. The first success
            // raises attacktimes, so each swing counts one hit.
            attack_region.Add(new AnimancerEvent(0.2337206f+ ani_time*i, () => { if (attacktimes<=0 &&  Attack()) { attacktimes ++; } }));
        }
        GameManager.instance.playerinput.Player.Move.started += (m) => { if (!CloseAllAction) { move_pressed = true; } };//检测按键直接触发
        GameManager.instance.playerinput.Player.Move.canceled += (m) => { if (!CloseAllAction) { move_pressed = false; } };//检测按键直接触发
        GameManager.instance.playerinput.Player.Run.started += (m) => { if (!CloseAllAction) { Run = true; } };//检测按键直接触发
        GameManager.instance.playerinput.Player.Run.canceled += (m) => { if (!CloseAllAction) { Run = false; } };//检测按键直接触发
        // When not running, the press adds a letter and resolves the combo. When running, it
        // starts a belly dash only if no dash is active.
        GameManager.instance.playerinput.Player.Hand.started += (m) => { if (cancontrol && !CloseAllAction) { if (!Run) { AttackOrder += "A"; RunAttackAction(); } else if(!bellyattack_switch) { BellyAttack(); } } };//检测按键直接触发
        GameManager.instance.playerinput.Player.Foot.started += (m) => { if (cancontrol && !CloseAllAction) { if (!Run) { AttackOrder += "B"; RunAttackAction(); } else if (!bellyattack_switch) { ShovelAttack(); } } };//检测按键直接触发

        // Combo keys. The named combos clear AttackOrder afterwards, but the plain "A" and "B"
        // strikes let the string keep growing.
        AllAttackAction.Add("A", ()=> {HandAttack(); });
        AllAttackAction.Add("B", () => {FootAttack(); });
        AllAttackAction.Add("AAB", () => {BelchAttack(); });
        AllAttackAction.Add("BBA", () => { MucusAttack(); });
        AllAttackAction.Add("ABA", () => { RainbowAttack(); });
        AllAttackAction.Add("BAB", () => { FoodAttack(); });



    }
    public void Sleep()
    {
        GotoAnimtion("sleep");
    }
    /// <summary>
    /// The whole string is looked up first; otherwise its last letter picks the strike. For
    /// example, "AB" is not in the table and ends in 'B', so it plays FootAttack. "AAB" plays
    /// BelchAttack.
    /// </summary>
    void RunAttackAction()
    {
        if (AllAttackAction.ContainsKey(AttackOrder))
        {
            AllAttackAction[AttackOrder]();
            return;
        }
        if(AttackOrder[AttackOrder.Length-1] == 'A')
        {
            HandAttack();
            return;
        }
        FootAttack();
    }
    void HandAttack()
    {
        cancontrol = false;
        Action = true;        
        attacktimes = 0;
        MasterAudio.PlaySound3DAtVector3("fist_1", m_Transform.position);
        // The index is used and then incremented, wrapping to 1 at 3. Starting from 1, the clips
        // alternate hand_1 and hand_2. SetActionfalse is passed along so walking can resume.
        GotoAnimtion(string.Format("hand_{0}",hand_attack_index++), FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent: attack_region);
        if (hand_attack_index >= 3) { hand_attack_index = 1; }
    }
    void FootAttack()
    {
        cancontrol = false;
        Action = true;
        attacktimes = 0;
        MasterAudio.PlaySound3DAtVector3("fist_1", m_Transform.position);
        GotoAnimtion(string.Format("foot_{0}", foot_attack_index++), FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent:attack_region);
        if (foot_attack_index >= 3) { foot_attack_index = 1; }
        
    }
    void BelchAttack()
    {
        MasterAudio.PlaySound3DAtVector3("爱心", m_Transform.position);
        cancontrol = false;
        Action = true;
        attacktimes = 0;
        MasterAudio.PlaySound3DAtVector3("hu", m_Transform.position);
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        // Control returns halfway through the clip, at 0.5.
        animancerEvents.Add(new AnimancerEvent(0.5f, () => { cancontrol = true; }));
        for (int i = 0; i < 20; i++)
        {
            int copyi = i;
            // Twenty checks run at 0.05-step times from 0 to 0.95, each trying a damage-2
            // HappyAttack until the first one lands.
            animancerEvents.Add(new AnimancerEvent(0.05f * copyi, () => {                
                if (attacktimes <= 0 && Attack(2, AttackType.HappyAttack)) {attacktimes = attacktimes+1; }
            }));
        }
        // A pooled Pop effect spawns 2.1 units above the player with velocity 3 in the facing
        // direction.
        GameManager.instance._poolmanager.GetFromPool<Pop>().SetFx(m_Transform.position + Vector3.up * 2.1f, 0.5f, new Vector2(Face,0) * 3,0);
        GotoAnimtion("belch", FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent: animancerEvents);        
        AttackOrder = "";
    }
    void MucusAttack()
    {
        cancontrol = false;
        Action = true;
        attacktimes = 0;
        MasterAudio.PlaySound3DAtVector3("爱心", m_Transform.position);
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        animancerEvents.Add(new AnimancerEvent(0.5f, () => { cancontrol = true; }));
        for (int i = 0; i < 20; i++)
        {
            int copyi = i;
            animancerEvents.Add(new AnimancerEvent(0.05f * copyi, () => {
                if (attacktimes <= 0 && Attack(2, AttackType.LoveAttack)) { attacktimes = attacktimes + 1; }
            }));
        }
        // A pooled lovefx effect spawns 0.3 units ahead of the player at head height with speed 4.
        GameManager.instance._poolmanager.GetFromPool<lovefx>().SetFx(m_Transform.position + Vector3.up * 2.1f + Vector3.right*Face*0.3f , 0.5f, new Vector2(Face, 0) * 4, 0);
        GotoAnimtion("mucus", FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent: animancerEvents);        
        AttackOrder = "";
    }
    void BellyAttack()
    {
        cancontrol = false;
        Action = true;
        bellyattack_switch = true;
        attacktimes = 0;
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        // Normalized so the dash speed does not depend on how far the stick was pushed.
        Direction = Direction.normalizesafe();
        if (bellyattacktimeaction != null) { MyTimerAction.instance.RemoveTimingAction(bellyattacktimeaction); bellyattacktimeaction = null; }
        MasterAudio.PlaySound3DAtVector3("hu", m_Transform.position);
        // Keeps the handle of a 3-second timing action that moves the player at speed 10. Both the
        // Action setter and the clip-end callback can then remove it.
        bellyattacktimeaction = MyTimerAction.instance.AddTimingAction(3, null, ()=>{ PlayerMove(10); });
        for (int i = 0; i < 20; i++)
        {
            int copyi = i;
            animancerEvents.Add(new AnimancerEvent(0.05f * copyi, () => {
                // The cap of 4 allows up to five counted RepelAttack hits per dash.
                if (attacktimes <= 4 && Attack(1, AttackType.RepelAttack)) { attacktimes++; }
            }));
        }
            // At clip end, the callback stops the push, frees movement and control, and re-enables
            // dashing only after a further 0.6 s.
            GotoAnimtion("bellyattack", FadeMode: FadeMode.FromStart, otheraction: () => { MyTimerAction.instance.RemoveTimingAction(bellyattacktimeaction); SetActionfalse(); cancontrol = true; MyTimerAction.instance.AddTimingAction(0.6f, () => { bellyattack_switch = false; }); }, animancerEvent: animancerEvents);        
        AttackOrder = "";
    }
    void ShovelAttack()
    {
        cancontrol = false;
        Action = true;
        bellyattack_switch = true;
        attacktimes = 0;
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        Direction = Direction.normalizesafe();
        if (shovelattacktimeaction != null) { MyTimerAction.instance.RemoveTimingAction(shovelattacktimeaction); shovelattacktimeaction = null; }
        MasterAudio.PlaySound3DAtVector3("滑铲", m_Transform.position);
        shovelattacktimeaction = MyTimerAction.instance.AddTimingAction(3, null, () => { PlayerMove(10); });
        for (int i = 0; i < 20; i++)
        {
            int copyi = i;
            animancerEvents.Add(new AnimancerEvent(0.05f * copyi, () => {
                // Range(1,3) on integers returns 1 or 2, so only about half of the successful
                // FlyAttack hits are counted. The weapon can therefore hit more than the seven
                // counted times.
                if ( attacktimes <= 6 &&  Attack(0, AttackType.FlyAttack) && UnityEngine.Random.Range(1,3)==1) { attacktimes++; }
            }));
        }
        GotoAnimtion("shovel", FadeMode: FadeMode.FromStart, otheraction: () => { MyTimerAction.instance.RemoveTimingAction(shovelattacktimeaction); SetActionfalse(); cancontrol = true; MyTimerAction.instance.AddTimingAction(0.6f, () => { bellyattack_switch = false; }); }, animancerEvent: animancerEvents);
        AttackOrder = "";

    }
    void RainbowAttack()
    {
        cancontrol = false;
        Action = true;
        attacktimes = 0;
        MasterAudio.PlaySound3DAtVector3("彩虹", m_Transform.position);
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        animancerEvents.Add(new AnimancerEvent(0.5f, () => { cancontrol = true; }));
        for (int i = 0; i<20; i++)
        {
            int copyi = i;
            animancerEvents.Add(new AnimancerEvent(0.05f * copyi, () => {
                if (attacktimes <= 0 && Attack(2, AttackType.LoveAttack)) { attacktimes = attacktimes + 1; }
            }));
        }
        // Vector2.one × Face sends the rainbow diagonally upward, toward the facing side.
        GameManager.instance._poolmanager.GetFromPool<rainbow>().SetFx(m_Transform.position + Vector3.up * 1.1f , 0.25f,   Vector2.one*Face , 0);
        GotoAnimtion("rainbow", FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent: animancerEvents);        
        AttackOrder = "";
    }
    void FoodAttack()
    {
        cancontrol = false;
        Action = true;
        attacktimes = 0;
        List<AnimancerEvent> animancerEvents = new List<AnimancerEvent>();
        animancerEvents.Add(new AnimancerEvent(0.5f, () => { cancontrol = true; }));
        // This move has no hit checks. At 0.474 of the clip, just before control returns, it only
        // spawns a pooled foodfx effect.
        animancerEvents.Add(new AnimancerEvent(0.4742872f, () => { 
            GameManager.instance._poolmanager.GetFromPool<foodfx>().SetFx(m_Transform.position + Vector3.up * 1.9f, 4, Vector2.right * Face, 0); }));
        MasterAudio.PlaySound3DAtVector3("打嗝", m_Transform.position);
        GotoAnimtion("food", FadeMode: FadeMode.FromStart, otheraction: SetActionfalse, animancerEvent: animancerEvents);
        AttackOrder = "";
    }
    void SetActionfalse()
    {
        Action = false;
    }
    public void ToAnimation(string animationname)
    {
        GotoAnimtion(animationname);
    }
    /// <summary>
    /// Ignored while closed. Setting Action true cancels dashes, and velocity is zeroed before the
    /// force of direction × 600, so knockback does not depend on prior motion.
    /// </summary>
    public override void GetAttack(Vector2 direction, float damage =0, AttackType attacktype = AttackType.NormalAttack)
    {
        if (CloseAllAction) return;
        Action = true;
        cancontrol = false;
        GotoAnimtion("getattack");
        fly();
        ClearOnrunningTimeAction();
        my_rigidbody2d.velocity = Vector2.zero;
        my_rigidbody2d.AddForce(direction * 600);
        MasterAudio.PlaySound3DAtVector3("pounch", m_Transform.position);
    }
    /// <summary>
    /// Landing also clears bellyattack_switch, so a dash interrupted by a hit does not stay locked.
    /// </summary>
    protected override void land()
    {
        base.land();
        MasterAudio.PlaySound3DAtVector3("ground", m_Transform.position);
        MasterAudio.PlaySound3DAtVector3("史蒂夫摔落音效", m_Transform.position);
        GotoAnimtion("liedown");
        bellyattack_switch = false;
    }

    /// <summary>
    /// The masked direction is scaled by frame time and speed, then clamped to x ≥ -8.42 and y
    /// between -4.9 and 0.25. For example, with Direction (0.5,-0.5) and a wall below, the mask is
    /// (1,0) and only x changes.
    /// </summary>
    private void PlayerMove(float move_speed)//移动
    {
        Vector2 movedirectionjudge = JudgeBuild(Direction);
        // Both axes blocked toward the move and away from it means the player is stuck inside an
        // obstacle, not in a corner. The knock to the left pushes it out.
        if (movedirectionjudge == Vector2.zero && JudgeBuild(-Direction) == Vector2.zero) { GetAttack(Vector2.left); return; } //卡在物体中要被弹出
        Vector3 playerpos = m_Transform.position + (Vector3)(new Vector2(movedirectionjudge.x * Direction.x, movedirectionjudge.y * Direction.y)* Time.deltaTime * move_speed);
        Vector3 clamp_playerpos = new Vector3(Mathf.Clamp(playerpos.x, -8.42f,1000), Mathf.Clamp(playerpos.y, -4.9f,0.25f) , playerpos.z);
        m_Transform.position = clamp_playerpos;
    }
    /// <summary>
    /// Casts three parallel rays 0.1 apart on each side. A hit zeroes that axis only when the
    /// direction points toward that side, so the player can still move away from a wall.
    /// </summary>
    Vector2 JudgeBuild(Vector2 direction)
    {
        Vector2 BuildDirection = Vector2.one;
        float buildjudgevalue = 0.1f;
        for (int i = -1; i < 2; i++)
        {
            if (MyTools.CreateOffsetRaycast2D((Vector2)m_Transform.position + Vector2.right * i * buildjudgevalue, Vector2.up * buildjudgevalue, Vector2.up * buildjudgevalue, buildjudgevalue, 1024, -16776961, 16711935).collider != null && direction.y > 0) { BuildDirection.y = 0; }//上           
        }


        for (int i = -1; i < 2; i++)
        {
            if (MyTools.CreateOffsetRaycast2D((Vector2)m_Transform.position + Vector2.right * i * buildjudgevalue, Vector2.down * buildjudgevalue, Vector2.down * buildjudgevalue, buildjudgevalue, 1024, -16776961, 16711935).collider != null && direction.y < 0) { BuildDirection.y = 0; }//下
        }
        for (int i = -1; i < 2; i++)
        {
            if (MyTools.CreateOffsetRaycast2D((Vector2)m_Transform.position + Vector2.up * i * buildjudgevalue, Vector2.left * buildjudgevalue, Vector2.left * buildjudgevalue, buildjudgevalue, 1024, -16776961, 16711935).collider != null && direction.x < 0) { BuildDirection.x = 0; }//左
        }
        for(int i = -1; i<2; i++) { if (MyTools.CreateOffsetRaycast2D((Vector2)m_Transform.position + Vector2.up*i*buildjudgevalue, Vector2.right * buildjudgevalue, Vector2.right * buildjudgevalue, buildjudgevalue, 1024, -16776961, 16711935).collider != null && direction.x > 0) { BuildDirection.x = 0; } }//右
        
        return BuildDirection;
    }
    /// <summary>
    /// All hit events depend on this return value: true counts as a landed hit in attacktimes.
    /// </summary>
    public override bool Attack(float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        return handweapon.Attack(damage, attackType);
    }





}
