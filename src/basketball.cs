/*
 * A trap that shows a sprite and throws the ball to Aimtransform over 0.7 seconds, spinning it and
 * calling Attack on every frame of the flight. It then hides the sprite and, through Reset,
 * returns the ball to its start. canattack gates new throws: it is set when a throw starts and
 * cleared by Reset or by a random 0.8 to 3 second timer.
 */
using UnityEngine;
using DG.Tweening;
using  DarkTonic.MasterAudio;
public class basketball : Trap
{
    [SerializeField]Transform Aimtransform;
    [SerializeField]SpriteRenderer spriter;
    [SerializeField]Transform ball;
    Vector3 ballspawnpos;
    bool canattack;
    protected override void Awake()
    {
        base.Awake();
        spriter.enabled = false;
        // Captured once, so that every Reset puts the ball back at the same start.
        ballspawnpos = ball.position;
    }
    protected override void PlayAttackAnimation()
    {
        if(!canattack)
        {
            spriter.enabled = true;
            ball.DOMove(Aimtransform.position,0.7f).OnUpdate(
                ()=>{
                ball.Rotate(0,0, Time.deltaTime*360);
                Attack();}).OnComplete(
                () =>
                {
                    spriter.enabled =false;
                    Reset();
                }

            );
            canattack=true;

            MyTimerAction.instance.AddTimingAction(Random.Range(0.8f,3),()=>{
                canattack = false;
            });

        }
    }
    public override void Reset()
    {
        base.Reset();
        canattack=false;
        ball.position = ballspawnpos;
    }
}
