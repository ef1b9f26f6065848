/*
 * A trap car that drives left when the player comes within JudgeDistance on x of its spawn point,
 * striking the player with a left and upward knockback while its sprites are shown. Reset kills
 * the drive and hides the sprites. Update then keeps them hidden while the player stays near the
 * spawn point, and calls show once the player is beyond JudgeDistance, which clears moved so the
 * car can drive again.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using  DarkTonic.MasterAudio;

public class Car : Trap
{
    Tweener movetween;
    bool moved;
    [SerializeField]float JudgeDistance = 10;
    [SerializeField]List<SpriteRenderer> spriteRenderer;
    Transform playerpos ;
    bool enable = true;
    bool reset ;
    protected override void Awake()
    {
        playerpos = GameManager.instance.player.m_Transform ;
        UpdateZ();
        SpawnPos = m_Transform.position;
    }
    protected override void PlayAttackAnimation()
    {
        if(!moved)
        {
        MasterAudio.PlaySound3DAtVector3("车", m_Transform.position);

        // With a linear ease, 90 units over 17 seconds is about 5.3 units per second; Reset runs
        // when the tween completes.
        movetween = m_Transform.DOMoveX(m_Transform.position.x -90,17).OnComplete(()=>{Reset();}).SetEase(Ease.Linear);
        moved = true;
        }
    }
    public override void Attack()
    {
        if(!attacked)
        {
        // The non-alloc overlap only writes the colliders it finds, so a stale entry from an
        // earlier frame would count as a hit unless it is cleared first.
        GetPlayer[0] = null;
        // The radius is the lane tolerance plus attackrandius less 0.3, clamped to 0.01 to 4; for
        // example, attackrandius 1 gives Map_Y_Judge + 0.7.
        reallattackrandius = MapManager.instance.Map_Y_Judge+Mathf.Clamp(attackrandius-0.3f,0.01f,4f);
        Physics2D.OverlapCircleNonAlloc(attackpos.position,reallattackrandius,GetPlayer,1<<6);
        if(GetPlayer[0] != null)
        {
        Vector2 direction = Vector2.left;
        direction.y = 0.5f;

        GameManager.instance.player.GetAttack(direction *AttackForce,1,AttackType.NormalAttack);
        attacked = true;
        // attacked blocks further hits for one second.
        MyTimerAction.instance.AddTimingAction(1,()=>{attacked = false;});
        OnAttack?.Invoke();
        }
        }
    }
    public void run()
    {
        PlayAttackAnimation();
    }
    public override void Reset()
    {
        base.Reset();
        movetween?.Kill();
        foreach(var v in spriteRenderer)
        {
            v.enabled = false;
        }
        reset = true;
    }
    public void show()
    {
        foreach(var v in spriteRenderer)
        {
            v.enabled =true;
        enable = true;

        }
        reset = false;
        moved = false;
    }
    void Update()
    {

        // All three distance checks measure the player against SpawnPos, not against the car's
        // current position.
        if(MyTools.GetAbs(SpawnPos.x-playerpos.position.x)<JudgeDistance && !moved)
        {
            PlayAttackAnimation();
        }
        if(MyTools.GetAbs(SpawnPos.x-playerpos.position.x)<JudgeDistance && reset)
        {

        foreach(var v in spriteRenderer)
        {
            v.enabled =false;
        enable = false;

        }

        }
        else if
        (MyTools.GetAbs(SpawnPos.x-playerpos.position.x)>JudgeDistance && reset)
        {
            show();
        }
        // Hits are tested every frame while enable is set.
        if(enable)
        Attack();
    
    }
}
