/*
 * Adds a sound to the base attack animation, played on every call whatever attacked holds.
 */
using UnityEngine;
using  DarkTonic.MasterAudio;
public class fridge : Trap
{
    protected override void PlayAttackAnimation()
    {
        base.PlayAttackAnimation();
        MasterAudio.PlaySound3DAtVector3("沙袋", m_Transform.position);

    }
}
