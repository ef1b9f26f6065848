/*
 * A hazard that plays a numbered attack animation when something enters its trigger. Its Attack
 * checks a circle around attackpos and knocks the player back with one point of damage, but only
 * once until Reset. Awake records the spawn point and registers the trap with MapManager. Reset
 * restores the idle animation, the counters, the position and the rotation. Subclasses override
 * Attack, Awake or the animation.
 */
using DG.Tweening;
using UnityEngine;

public class Trap : ObjBase
{
    [SerializeField]
    protected Animator animator;
    protected bool attacked;
    protected int attackLevel = 1;
    [SerializeField]
    protected Transform attackpos;
    [SerializeField]
    protected float attackrandius = 0;
    protected Collider2D[] GetPlayer = new Collider2D[1];
    protected float AttackForce = 1.5f;
    protected Vector3 SpawnPos;
    protected MyAction OnAttack;
    protected float reallattackrandius;
    protected virtual void Awake()
    {
        UpdateZ();
        SpawnPos = m_Transform.position;
        MapManager.instance.AddActiveThing(this);
    }
    public virtual void Attack()
    {
        if (!attacked)
        {
            GetPlayer[0] = null;
            // The radius is Map_Y_Judge plus attackrandius minus 0.3, clamped to 0.01..4. With
            // attackrandius 0 it adds 0.01; with attackrandius 1 it adds 0.7.
            reallattackrandius = MapManager.instance.Map_Y_Judge+ Mathf.Clamp(attackrandius - 0.3f, 0.01f, 4);
            Physics2D.OverlapCircleNonAlloc(attackpos.position, reallattackrandius , GetPlayer, 64);
            if (GetPlayer[0] != null)
            {
                Vector2 attackdirection = Vector2.left;
                attackdirection.y = .5f;
                GameManager.instance.player.GetAttack(attackdirection * AttackForce, 1f, AttackType.NormalAttack);
                attacked = true;
                OnAttack?.Invoke();
            }
        }
    }
    protected virtual void PlayAttackAnimation()
    {
        animator.Play($"attack_{attackLevel}");
        // Each trigger plays the next clip, attack_1 then attack_2, until Reset sets the level
        // back to 1.
        attackLevel++;
    }
    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        OnTrigger();
    }
    protected virtual void OnTrigger()
    {
        if (!attacked)
        {
            PlayAttackAnimation();
        }
    }

    public override void Reset()
    {
        base.Reset();
        if (animator)
        {
            animator.Play("idle");
        }
        attackLevel = 1;
        attacked = false;
        m_Transform.position = SpawnPos;
        m_Transform.rotation = Quaternion.identity;
    }

    protected virtual void OnDrawGizmosSelected()
    {
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }
        // The gizmo radius is 0.4 plus a 0.1..4 clamp and does not include Map_Y_Judge.
        Gizmos.DrawWireSphere(attackpos.transform.position,0.4f+Mathf.Clamp(attackrandius-0.3f,0.1f,4f));
    }
}
