using System.Collections.Generic;
using Animancer;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 角色基类: the player and the enemies. Facing, walking clips, flying and landing, named clips and
/// the default reaction to a hit.
/// </summary>
public class Man : ObjBase
{
    protected AnimationCollictiones animator;
    public Rigidbody2D my_rigidbody2d;
    [SerializeField]
    protected Weapon handweapon;
    public bool cancontrol = true;
    public float moveSpeed = 3;
    public float Health = 3;
    public Vector2 Direction;
    /// <summary>
    /// 落地点: the ground point under the man while he flies.
    /// </summary>
    public Vector3 ReallyPos;
    public Vector2 SpawnPos;
    public bool issky;
    protected float landtime;
    public Man HandMan;
    public Man ChaseMan;
    /// <summary>
    /// The enemy that has this man in hand.
    /// </summary>
    public Man Chasedman;
    protected int hand_attack_index = 1;
    protected int foot_attack_index = 1;
    /// <summary>
    /// 动作名替换: a gesture name played as another clip ("walk" as "run" while running).
    /// </summary>
    public Dictionary<string, string> AllGesturename = new Dictionary<string, string>();
    public Dictionary<string, MyBoolAction> AppendAction = new Dictionary<string, MyBoolAction>();
    public List<TimeAction> myRunningTimeAction = new List<TimeAction>();
    bool walking;
    float gravityScale;
    Vector3 lastpos;
    public virtual bool Action { get; set; }
    public virtual bool CloseAllAction { get; set; }
    public bool SetCanControl
    {
        set { cancontrol = value; }
    }
    /// <summary>
    /// True stops the walk nodes.
    /// </summary>
    public bool SetCanMove { get; set; }
    /// <summary>
    /// 朝向: 1 facing right, -1 facing left, from Direction.x.
    /// </summary>
    public int Face { get; private set; } = 1;

    void Awake()
    {
        animator = GetComponent<AnimationCollictiones>();
        my_rigidbody2d = GetComponent<Rigidbody2D>();
        // Gravity only acts while flying.
        gravityScale = my_rigidbody2d.gravityScale;
        my_rigidbody2d.gravityScale = 0;
        ReallyPos = lastpos = m_Transform.position;
        SpawnPos = m_Transform.position;
    }
    public virtual void Update()
    {
        if (Direction.x > 0.01f) Face = 1;
        else if (Direction.x < -0.01f) Face = -1;
        m_Transform.localScale = new Vector3(MyTools.GetAbs(m_Transform.localScale.x) * Face, m_Transform.localScale.y, m_Transform.localScale.z);
        if (issky)
        {
            landtime += Time.deltaTime;
            ReallyPos.x = m_Transform.position.x;
            if (landtime > 0.1f && m_Transform.position.y <= ReallyPos.y) land();
        }
        else
        {
            ReallyPos = m_Transform.position;
            if (!Action)
            {
                if ((m_Transform.position - lastpos).sqrMagnitude > 0.000001f) GotoAnimtion("walk");
                else if (walking) GotoAnimtion("idle");
            }
            UpdateZ();
        }
        lastpos = m_Transform.position;
    }
    public void fly()
    {
        if (!issky) ReallyPos = m_Transform.position;
        issky = true;
        landtime = 0;
        my_rigidbody2d.gravityScale = gravityScale;
    }
    /// <summary>
    /// Back on the ground at ReallyPos; he gets up half a second later with Action off and control
    /// back.
    /// </summary>
    protected virtual void land()
    {
        issky = false;
        my_rigidbody2d.gravityScale = 0;
        my_rigidbody2d.velocity = Vector2.zero;
        m_Transform.position = new Vector3(m_Transform.position.x, ReallyPos.y, m_Transform.position.z);
        MyTimerAction.instance.AddTimingAction(0.5f, () =>
        {
            if (issky) return;
            GotoAnimtion("idle");
            Action = false;
            cancontrol = true;
        });
    }
    public bool GotoAnimtion(string name, int layer = 0, float fade = 0.15f, FadeMode FadeMode = FadeMode.FromStart, UnityAction otheraction = null, UnityAction exit = null, List<AnimancerEvent> animancerEvent = null, bool repeat = false, string objname = null)
    {
        walking = name == "walk";
        if (AllGesturename.ContainsKey(name)) name = AllGesturename[name];
        return animator.GotoAnimtion(name, layer, fade, FadeMode, otheraction, exit, animancerEvent, repeat);
    }
    /// <summary>
    /// Once Health is gone it plays "die" and leaves the map.
    /// </summary>
    public bool JudgeIsDie(Vector2 direction)
    {
        if (Health > 0) return false;
        Action = true;
        GotoAnimtion("die", otheraction: () => { gameObject.SetActive(false); });
        return true;
    }
    public void ClearOnrunningTimeAction()
    {
        foreach (TimeAction timeAction in myRunningTimeAction.ToArray())
        {
            MyTimerAction.instance.RemoveTimingAction(timeAction);
        }
        myRunningTimeAction.Clear();
    }
    public void ClearAim()
    {
        HandMan = null;
        ChaseMan = null;
        if (GameManager.instance.player.Chasedman == this) GameManager.instance.player.Chasedman = null;
    }
    public virtual void GetAttack(Vector2 direction, float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        Health -= damage;
        if (JudgeIsDie(direction)) return;
        Action = true;
        GotoAnimtion("getattack", 0, 0.15f, FadeMode.FromStart, () => { GotoAnimtion("idle"); Action = false; });
    }
    public virtual bool Attack(float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        return handweapon.Attack(damage, attackType);
    }
}
