/*
 * Trap that plays its attack animation whenever any collider enters its trigger. It hits once
 * through its weapon until reset, and spawns dust and water effects from animation-driven calls.
 * The weapon is linked back to the trap in Awake, and Reset hides and clears the water list after
 * the base reset.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class pipe : Trap
{
    public Weapon handweapon;
    bool attacked2;

    protected override void Awake()
    {
        base.Awake();
        // Links the weapon to this trap before any attack can run.
        handweapon.Parent = this;
    }
    public override void Attack()
    {
        // attacked is only set once the weapon reports a hit, so after a miss later calls can try
        // again.
        if (!attacked)
        {
            if (handweapon.Attack(1f, AttackType.NormalAttack))
            {
                attacked = true;
            }
        }
    }
    protected override void PlayAttackAnimation()
    {
        // attackLevel rises on every call: levels below 2 play attack_1, and from 2 on attack_2
        // restarts from time 0.
        if (attackLevel >= 2)
        {
            animator.Play("attack_2", 0, 0);
        }
        else
        {
            animator.Play("attack_1");
        }
        if (!attacked)
            MasterAudio.PlaySound3DAtVector3("铁垃圾桶", m_Transform.position);
        attackLevel++;
    }
    public void OnAttackAnimationOver()
    {
        // Three pairs at 1.5, 2.5 and 3.5 units below, 0.3 to each side, moving outward for one
        // second: six dust effects.
        for (int a = 0; a < 3; a++)
        {
            GameManager.instance._poolmanager.GetFromPool<dustfx>().SetFx(m_Transform.position + Vector3.right * 0.3f + Vector3.down * (1.5f + a), 1f, Vector2.right);
            GameManager.instance._poolmanager.GetFromPool<dustfx>().SetFx(m_Transform.position + Vector3.left * 0.3f + Vector3.down * (1.5f + a), 1f, Vector2.left);
        }
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        // No check on the collider, so anything entering the trigger plays the animation.
        PlayAttackAnimation();
    }
    public override void Reset()
    {
        base.Reset();
        attacked2 = false;
        foreach(var a in water)
        {
            a.SetActive(false);
        }
        water.Clear();
        
    }
    System.Collections.Generic.List<GameObject> water=new System.Collections.Generic.List<GameObject>();
    public void Attack_2()
    {
        MasterAudio.PlaySound3DAtVector3("水声", m_Transform.position);
        // The offset is the player's world y clamped to -4.02..0.19, so a player at y -6 gives
        // -4.02. The effect lasts 5 seconds.
        GameManager.instance._poolmanager.GetFromPool<water_fx>().SetFx(m_Transform.position + Vector3.up * Mathf.Clamp(GameManager.instance.player.m_Transform.position.y, -4.02f, 0.19f), 5, Vector2.right);
    }

}
