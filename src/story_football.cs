/*
 * An intro ball. After gamebegingtime seconds it travels for two seconds along
 * MyTools.GetBezierPoint from its start, through a point 3 units to the left, to just above the
 * player, spinning as it goes. On arrival it sets the game state to run, hits the player leftward,
 * and spins off to a fixed point.
 */
using UnityEngine;
using DG;
using DG.Tweening;
public class story_football : Thing
{
    [SerializeField]float gamebegingtime;
    void Start()
    {
        print("asdsad");
        MyTimerAction.instance.AddTimingAction(gamebegingtime, ()=>{
        
        Vector3 startpos = m_Transform.position;
        Vector3 midpos = startpos + Vector3.left * 3f;
        // The target is taken once, when the timer fires, so the ball does not follow the player
        // after that.
        Vector3 endpos = GameManager.instance.player.m_Transform.position + Vector3.up*2.1f;
        float t = 0f;
        DOTween.To(()=>t,(float X)=>{t = X;},1f,2f).SetEase(Ease.Linear).OnUpdate(
            ()=>
            {
                
                m_Transform.Rotate(0,0, Time.deltaTime * 360);
                m_Transform.position = MyTools.GetBezierPoint(t,startpos,midpos,endpos);
            }
        ).OnComplete(()=>{
            GameManager.instance.Game_State = game_state.run;
            GameManager.instance.player.GetAttack(Vector2.left,0,AttackType.NormalAttack);
            m_Transform.DOMove(new Vector3(-13.63f,0.24f),0.5f).OnUpdate(
                ()=>{
                m_Transform.Rotate(0,0, Time.deltaTime * 360);
                }
            );
          });
        });
    }
}
