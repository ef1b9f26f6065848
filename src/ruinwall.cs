/*
 * A collapsing wall trap whose attack animation plays a stone sound. When OnAttackAnimationOver is
 * called, two dust effects puff out left and right at its base and Cantmovearea is enabled. Reset
 * disables that area again, and Start sets AttackForce to 1.7.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
public class ruinwall : Trap
{
   [SerializeField]Collider2D Cantmovearea;
    private void Start() {
        AttackForce = 1.7f;
    }
    public void OnAttackAnimationOver()
    {
        GameManager.instance._poolmanager.GetFromPool<dustfx>().SetFx(m_Transform.position+Vector3.right+Vector3.down*1.5f,1,Vector2.right,0);
        GameManager.instance._poolmanager.GetFromPool<dustfx>().SetFx(m_Transform.position+Vector3.left+Vector3.down*1.5f,1,Vector2.left,0);
        Cantmovearea.enabled = true;
    }
    protected override void PlayAttackAnimation()
    {
        base.PlayAttackAnimation();
        if(!attacked)
        {
        MasterAudio.PlaySound3DAtVector3("石墙",m_Transform.position);
        }
    }
    public override void Reset()
    {
        base.Reset();
        Cantmovearea.enabled = false;
    }
}
