/*
 * A ball trap that chases the player for one second, steering toward them at 30 units per second
 * while spinning, and then flies off up and to the left. Bounce is entered either on a hit or when
 * the chase ends, and the bounce flag stops a second entry. Five seconds after the fly-off
 * finishes, Reset runs and clears bounce.
 */
using UnityEngine;
using Unity.Mathematics;
using DG.Tweening;
public class aimfootball : Trap
{
    bool bounce;
    protected override void Awake()
    {
        SpawnPos = m_Transform.position;
    }
    protected override void PlayAttackAnimation()
    {
        if(!attacked)
        {
        Attack();
        attacked = true;
        }
    }
    public override void Attack()
    {
        // t only drives the tween's length; the chase runs in OnUpdate and never reads it.
        float t =0;
        Vector3 playerbefordirection = Vector3.zero;
        DOTween.To(()=>t,(float x)=>{t = x;},1f,1).OnUpdate(
            ()=>{
                Vector3 playerdirection = math.normalizesafe(GameManager.instance.player.m_Transform.position - m_Transform.position);
                float distance = Vector2.Distance(m_Transform.position,GameManager.instance.player.m_Transform.position);
            // Within attackrandius + 1 the ball stops re-aiming and keeps last frame's direction,
            // so it carries through instead of circling the player; on the first frame that
            // direction is zero.
            if(distance <= attackrandius+1)
                {
                    playerdirection = playerbefordirection;
                }
                m_Transform.position += playerdirection*Time.deltaTime*30;
                m_Transform.Rotate(0,0, Time.deltaTime * 360);
                // A hit needs both the radius and a y gap under Map_Y_Judge, so a player on
                // another lane is not struck; once the ball bounces off, it hits no more.
                if(!bounce && distance<=this.attackrandius && MyTools.GetAbs(m_Transform.position.y - GameManager.instance.player.m_Transform.position.y)<MapManager.instance.Map_Y_Judge)
                {
                    GameManager.instance.player.GetAttack(Vector2.left+Vector2.up*0.5f,0,AttackType.NormalAttack);
                    Bounce();
                }
                playerbefordirection = playerdirection;
            }
        ).OnComplete(()=>{Bounce();});
    }
    private void Bounce()
    {
        if(!bounce)
        {
        bounce = true;
      // The ball moves 10 units left and 10 units up from wherever it is, over one second.
      m_Transform.DOMove(m_Transform.position + Vector3.left * 10 + Vector3.up*10,1).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                MyTimerAction.instance.AddTimingAction(5f,()=>{bounce = true;Reset();});
            }
        );
        }

    }
    public override void Reset()
    {
        base.Reset();
        bounce = false;
    }
}
