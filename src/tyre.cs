/*
 * A rolling trap. When triggered, a ball tweens toward Aimtransform and drags the hit circle along
 * with it, testing for the player on every tween update. When the tween ends, the sprite is hidden
 * and the trap resets.
 */
using DG.Tweening;
using UnityEngine;

public class tyre : Trap
{
    [SerializeField]
    private Transform Aimtransform;
    [SerializeField]
    private SpriteRenderer spriter;
    [SerializeField]
    private Transform ball;
    private Vector3 ballspawnpos;
    /// <summary>
    /// This does not call the base Awake, so the trap is never added to MapManager's active things.
    /// </summary>
    protected override void Awake()
    {
        UpdateZ();
        SpawnPos = m_Transform.position;
        spriter.enabled = false;
        ballspawnpos = ball.position;
    }
    protected override void PlayAttackAnimation()
    {
        spriter.enabled = true;
        // The duration is the horizontal distance divided by 5, so a target 10 units away takes 2
        // seconds.
        ball.DOMove(Aimtransform.position, MyTools.GetAbs(m_Transform.position.x - Aimtransform.position.x) / 5).OnUpdate(() =>
        {
            attackpos.position = ball.transform.position + (Vector3)Vector2.one * -0.35f;
            ball.Rotate(0, 0, Time.deltaTime * 360);
            Attack();
        }).OnComplete(() => {
            spriter.enabled = false;
            Reset();
        });
    }
    public override void Attack()
    {
        if (!attacked)
        {
            GetPlayer[0] = null;
            reallattackrandius = MapManager.instance.Map_Y_Judge + Mathf.Clamp(attackrandius - 0.3f, 0.01f, 4);
            Physics2D.OverlapCircleNonAlloc(attackpos.position, reallattackrandius, GetPlayer, 64);
            if (GetPlayer[0] != null)
            {
                Vector2 attackdirection = Vector2.left;
                attackdirection.y = .5f;
                GameManager.instance.player.GetAttack(attackdirection * AttackForce, 1f, AttackType.NormalAttack);
                attacked = true;
                // The trap re-arms after one second, so the rolling ball can hit the player again
                // during the same roll.
                MyTimerAction.instance.AddTimingAction(1f, () => {
                    attacked = false;
                }, null);
                OnAttack?.Invoke();
            }
        }

    }
    public override void Reset()
    {
        base.Reset();
        // The base Reset puts the trap back at SpawnPos; this also returns the ball to the
        // position Awake recorded.
        ball.position = ballspawnpos;
    }

}
