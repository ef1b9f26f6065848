/*
 * Reacts only to LoveAttack: plays two sounds, switches to the growup animation, moves the aim
 * collider's offset and lifts woodbox 10 units over 0.5 s. Other attack types do nothing.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
public class siyecapo : Man
{
    [SerializeField] Transform woodbox;
    [SerializeField] PolygonCollider2D aimcollider;
    public override void GetAttack(Vector2 direction, float damage = 1, AttackType attackType = AttackType.NormalAttack)
    {
        if(attackType == AttackType.LoveAttack){
            MasterAudio.PlaySound3DAtVector3("生长", m_Transform.position);
            MasterAudio.PlaySound3DAtVector3("倒塌", m_Transform.position);
            GotoAnimtion("growup");
            aimcollider.offset = new Vector2(1.87f, -2.25f);
            woodbox.DOMoveY(woodbox.position.y + 10, 0.5f);
        }
    }
}
