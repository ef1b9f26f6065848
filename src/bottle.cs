/*
 * A bottle trap whose attack animation hits the player only when their y is within Map_Y_Judge. On
 * a hit it plays a sound, sends the bottle spinning up and to the right, and plays a second sound
 * when that flight ends. Attack only updates depth here, in place of the base hit test.
 */
using UnityEngine;
using DG.Tweening;
using  DarkTonic.MasterAudio;
public class bottle : Trap
{
    public override void Attack()
    {
        UpdateZ();
    }
    protected override void PlayAttackAnimation()
    {
        if(!attacked)
        {

        MasterAudio.PlaySound3DAtVector3("酒瓶碰到", m_Transform.position);

        if(MyTools.GetAbs(GameManager.instance.player.ReallyPos.y - m_Transform.position.y)<MapManager.instance.Map_Y_Judge)
        {
            Vector2 direction = Vector2.left;
            direction.y = 0.5f;

            m_Transform.DOMove(m_Transform.position+(Vector3)Vector2.one * 10,1).OnUpdate(
                    ()=>{
                        m_Transform.Rotate(0,0, Time.deltaTime*360);
                    }
                ).OnComplete(()=>{
                    MasterAudio.PlaySound3DAtVector3("酒瓶碎", m_Transform.position);
                });

            GameManager.instance.player.GetAttack(direction *1.2f,1,AttackType.NormalAttack);
            attacked = true;
            // After one second attacked clears, so the bottle can hit again.
            MyTimerAction.instance.AddTimingAction(1,()=>{attacked = false;});
        }
        }
    }

}
