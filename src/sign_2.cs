/*
 * A sign trap with staged attacks counted by attackLevel. Each PlayAttackAnimation raises the
 * level and, below level 2, plays attack_0 or attack_1 with a sound. While the level is 2 or less,
 * leaving the trigger plays attack_2. Above level 2, a trigger while the player is flying knocks
 * them back and plays attack_3. Attack2 slides lajitong_2 to aimpos over half a second and calls
 * its Attack on every frame.
 */
using UnityEngine;
using DG.Tweening;
using  DarkTonic.MasterAudio;
public class sign_2 : Trap
{
    [SerializeField]Weapon handweapon;
    [SerializeField]Trap lajitong_2;
    [SerializeField]Transform aimpos;
    public override void Attack()
    {
        // handweapon's result decides whether this counts as a hit; once it does, attacked stops
        // further weapon calls.
        if(!attacked && handweapon.Attack(1,AttackType.NormalAttack))
        {
            attacked =true;
        }
    }
    protected override void PlayAttackAnimation()
    {
        if(attackLevel<2)
        {
        animator.Play($"attack_{attackLevel}");
        MasterAudio.PlaySound3DAtVector3("铁垃圾桶", m_Transform.position);

        }
    // The counter keeps rising past 2 on each call, which is what unlocks the level-above-2 branch
    // in OnTrigger.
    attackLevel++;
    }
    protected override void OnTrigger()
    {
        base.OnTrigger();
        print(attackLevel+":" + GameManager.instance.player.IsFly);
        if(attackLevel>2 && GameManager.instance.player.IsFly)
        {
            GameManager.instance.player.GetAttack(Vector2.left+Vector2.up*0.75f,0,AttackType.NormalAttack);
        animator.Play("attack_3");
        }
    }
    private void OnTriggerExit2D(Collider2D other) {
        if(attackLevel <=2)
        {
        animator.Play("attack_2");

        }
    }
    public void Attack2()
    {

        MasterAudio.PlaySound3DAtVector3("滑铲", m_Transform.position);
        lajitong_2.m_Transform.DOMove(aimpos.position,0.5f).OnUpdate(
            ()=>{
                lajitong_2.UpdateZ();
                lajitong_2.Attack();
            }
        );
    }
}
