/*
 * A trap whose hit comes from its hand weapon: attacked is set and a 3D sound plays only when that
 * weapon reports a hit.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Tree : Trap
{
    [SerializeField]
    private Weapon handweapon;
    public override void Attack()
    {
        if (!attacked)
        {
            if(handweapon.Attack(1, AttackType.NormalAttack))
            {
                attacked = true;
                MasterAudio.PlaySound3DAtVector3("铁垃圾桶", m_Transform.position);
            }
        }
    }
}
