using UnityEngine;

/// <summary>
/// 武器: hits the men around attackPos on attack_aim_layer.
/// </summary>
public class Weapon : ObjBase
{
    /// <summary>
    /// 持有者
    /// </summary>
    public ObjBase Parent;
    public Man ParentHand;
    [SerializeField]
    protected Transform attackPos;
    [SerializeField]
    protected Vector3 attackPosOffset;
    [SerializeField]
    protected float attackScale = 1;
    protected Collider2D[] AroundAim = new Collider2D[8];
    [SerializeField]
    protected int attack_aim_layer;
    protected Vector2 attackdirection;
    protected virtual void DrawArea()
    {
        Gizmos.DrawWireSphere(attackPos.position + attackPosOffset, attackScale);
    }
    private void OnDrawGizmosSelected()
    {
        DrawArea();
    }
    /// <summary>
    /// Hits each man other than the holder within attackScale of attackPos that stands within
    /// Map_Y_Judge of the weapon on y, pushing him away from the holder. True when one was hit.
    /// </summary>
    public virtual bool Attack(float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        bool hit = false;
        int count = Physics2D.OverlapCircleNonAlloc(attackPos.position + attackPosOffset, attackScale, AroundAim, 1 << attack_aim_layer);
        for (int i = 0; i < count; i++)
        {
            Man man = AroundAim[i].GetComponent<Man>();
            if (man == null || man == Parent || MyTools.GetAbs(man.m_Transform.position.y - m_Transform.position.y) > MapManager.instance.Map_Y_Judge) continue;
            attackdirection = new Vector2(man.m_Transform.position.x < Parent.m_Transform.position.x ? -1 : 1, 0.5f);
            man.GetAttack(attackdirection, damage, attackType);
            hit = true;
        }
        return hit;
    }
}
