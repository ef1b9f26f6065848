/*
 * A melee weapon that searches a rotated box in front of its holder for one collider on the aim
 * layer. If something is found and the holder and the player are at close enough map depth, it
 * knocks the player back with no damage and returns true. DrawArea draws the same box as red gizmo
 * lines, rotated and scaled by the weapon's transform.
 */
using DG.Tweening;
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class Baton : Weapon
{
    [SerializeField]
    protected Vector3 attackBoxRange;
    private void Start()
    {
        // One slot, so the box query keeps only the first collider it finds.
        AroundAim = new Collider2D[1];
    }
    protected override void DrawArea()
    {
        DrawOverlapBoxNonAllocArea(attackPos.position+attackPosOffset, attackBoxRange, attackScale, m_Transform);
    }
    public override bool Attack(float damage, AttackType attackType = AttackType.NormalAttack)
    {
        // The box is turned by the signed angle from the x axis to attackdirection, so a direction
        // pointing straight up gives 90 degrees; only the single layer attack_aim_layer is
        // searched.
        Physics2D.OverlapBoxNonAlloc(attackPos.position + attackPosOffset, attackBoxRange * attackScale,
            Vector2.SignedAngle(Vector2.right, attackdirection), AroundAim, 1 << attack_aim_layer);
        if (AroundAim[0] != null)
        {
            Vector3 enemyY = Parent.m_Transform.position;//手或者NPC y
            Vector3 playerY = GameManager.instance.player.m_Transform.position;//player y
            // Height on the map acts as depth. If Map_Y_Judge were 0.5, a holder at y 1.0 and the
            // player at y 1.3 would differ by 0.3, and the hit would count. The player is knocked
            // back no matter which collider filled the slot.
            if (MyTools.GetAbs(enemyY.y - playerY.y) < MapManager.instance.Map_Y_Judge)
            {
                // Knockback is (-1, 0.7) with zero damage.
                GameManager.instance.player.GetAttack(Vector2.left + Vector2.up * 0.7f, 0, AttackType.NormalAttack);
                // The slot is cleared on both paths, so the next call's null check sees only that
                // call's result.
                AroundAim[0] = null;
            }
            else
            {
                AroundAim[0] = null;
                return false;
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// Corners are built around the origin and scaled. Casting to Vector4 leaves w at 0, so the
    /// matrix applies rotation and scale but not position. attackPosition adds the position.
    /// </summary>
    private void DrawOverlapBoxNonAllocArea(Vector3 attackPosition, Vector3 attackArea, float attackScale, Transform MatrixTransform)
    {
        Gizmos.color = Color.red;

        List<Line> lines = new List<Line>();
        lines.Add(new Line()
        {
            Point1 = new Vector2(-attackArea.x / 2, -attackArea.y / 2),
            Point2 = new Vector2(-attackArea.x / 2 + attackArea.x, -attackArea.y / 2)
        });
        lines.Add(new Line()
        {
            Point1 = new Vector2(-attackArea.x / 2 + attackArea.x, -attackArea.y / 2),
            Point2 = new Vector2(-attackBoxRange.x / 2 + attackArea.x, attackArea.y - attackArea.y / 2)
        });
        lines.Add(new Line()
        {
            Point1 = new Vector2(-attackArea.x / 2 + attackArea.x, attackArea.y - attackArea.y / 2),
            Point2 = new Vector2(-attackArea.x / 2, attackArea.y - attackArea.y / 2)
        });
        lines.Add(new Line()
        {
            Point1 = new Vector2(-attackArea.x / 2, attackArea.y - attackArea.y / 2),
            Point2 = new Vector2(-attackArea.x / 2, -attackArea.y / 2)
        });
        foreach (Line line in lines)
        {
            // Each corner is scaled by attackScale, the same factor Attack applies to the box
            // size.
            Vector3 point1_2 = attackPosition + (Vector3)(MatrixTransform.localToWorldMatrix * (Vector4)((Vector3)line.Point1 * attackScale));
            Vector3 point2_2 = attackPosition + (Vector3)(MatrixTransform.localToWorldMatrix * (Vector4)((Vector3)line.Point2 * attackScale));

            Gizmos.DrawLine(point1_2, point2_2);
        }
    }
    private struct Line
    {
        public Vector2 Point1;
        public Vector2 Point2;
    }
}
