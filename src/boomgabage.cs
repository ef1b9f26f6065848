/*
 * A trap that adds an explosion sound to the base attack animation, played only when attacked is
 * still false after the base call.
 */
using UnityEngine;
using  DarkTonic.MasterAudio;
public class boomgabage : Trap
{

    protected override void PlayAttackAnimation()
    {
        base.PlayAttackAnimation();
        if(!attacked)
        MasterAudio.PlaySound3DAtVector3("boom", m_Transform.position);
    }
}
