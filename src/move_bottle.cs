/*
 * A rolling bottle trap. Its attack animation plays both animators and a rolling sound, then
 * slides the bottle down over 8 seconds to the ground below, or 4 units down if no ground is
 * found. When OnAttack is raised, fly stops the rolling sound, kills the slide and throws the
 * bottle spinning up and to the right. Reset kills the slide and clears ismove so the bottle can
 * roll again.
 */
using UnityEngine;
using DG.Tweening;
using  DarkTonic.MasterAudio;
public class move_bottle : Trap
{
    [SerializeField]Animator sonanimator;
    Tweener tween;
    bool ismove;
    protected override void PlayAttackAnimation()
    {
        if(!ismove)
        {
         sonanimator.Play("move");
        animator.Play("attack_1");

        MasterAudio.PlaySound3DAtTransform("酒瓶滚动",m_Transform);
        float y = m_Transform.position.y -4;
        // A downward ray of up to 10 units on layer 10; its hit point replaces the 4-unit default.
        RaycastHit2D hit = MyTools.CreateOffsetRaycast2D(m_Transform.position,Vector2.zero,Vector2.down,10,1<<10); 

        if(hit.collider != null)
        {
        y = hit.point.y;
        }
        tween = m_Transform.DOMoveY(y,8).OnComplete(()=>{
            sonanimator.Play("idle");
        }).OnKill(()=>
        {
            sonanimator.Play("idle");
        });
        ismove = true;
        }
    }
    public override void Attack()
    {
        base.Attack();
        UpdateZ();
    }
    private void Start()
    {
        // fly runs whenever OnAttack is raised.
        OnAttack += fly;
    }
    private void fly()
    {
            MasterAudio.StopAllSoundsOfTransform(m_Transform);
        MasterAudio.PlaySound3DAtTransform("酒瓶碰到",m_Transform);
            m_Transform.DOMove(m_Transform.position+(Vector3)Vector2.one * 10,1).OnUpdate(
                    ()=>{
                        m_Transform.Rotate(0,0, Time.deltaTime*360);
                    }
                ).OnComplete(()=>{
                    MasterAudio.PlaySound3DAtVector3("酒瓶碎", m_Transform.position);
                });
            tween.Kill();
    }
    public override void Reset()
    {
        base.Reset();
        tween.Kill();
        ismove = false;
    }
}
