/*
 * An enemy that runs its own behaviour tree every frame and dashes at the player. Start binds the
 * tree to a context built from this object and records SpawnPos, the point the walk node measures
 * its chase limit from. Attack sets Action, tweens toward the player's x over 0.2 s, then clears
 * Action two seconds later.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using Spine;
using TheKiwiCoder;
using UnityEngine;

public class chucaoji : Man
{
    public BehaviourTree tree;

    Context context;
    protected bool action_2;
    protected virtual void Start()
    {
        if (handweapon != null)
        {
            handweapon.Parent = this;
            handweapon.ParentHand = this;
        }
        // Cloning gives each enemy its own copy of the tree.
        tree = tree.Clone();
        context = Context.CreateFromGameObject_Man(gameObject, this);
        tree.Bind(context);
        SpawnPos = m_Transform.position;
    }


    public override void Update()
    {
        if (!GameManager.instance) return;
        base.Update();
        if (tree)
        {
            tree.Update();
        }
    }
    /// <summary>
    /// action_2 holds while flying: it ends on landing.
    /// </summary>
    protected override void land()
    {
        base.land();
        action_2 = false;
    }
    public override bool Attack(float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        Action = true;
        bool attaked = false;
        MasterAudio.PlaySound3DAtTransform("割草机", m_Transform);
        m_Transform.DOMoveX(GameManager.instance.player.m_Transform.position.x, 0.2f).OnUpdate(() =>
        {
            // attaked stops further weapon attacks once one succeeds; until then the weapon is
            // tried on each tween update.
            if (!attaked && handweapon.Attack())
            {
                attaked = true;
            }
        }).OnComplete(() =>
        {
            MasterAudio.StopAllSoundsOfTransform(m_Transform);
            MyTimerAction.instance.AddTimingAction(2, () =>
            {
                Action = false;
            });

        });
        return true;
    }
}
