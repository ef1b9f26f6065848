/*
 * Pooled effect with a random sprite. It flies along a quadratic Bezier curve from its spawn point
 * toward the player's height over one second, then returns to the foodfx pool when killed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class foodfx : Fx
{
    [SerializeField]
    List<Sprite> AllSprite;
    [SerializeField]
    SpriteRenderer spriteRenderer;
    private void OnEnable()
    {
        // Picked again on each activation from the pool; an empty AllSprite list throws.
        spriteRenderer.sprite = AllSprite[Random.Range(0, AllSprite.Count)];
    }
    public override void FxOnSpawn()
    {
        base.FxOnSpawn();
        playerpos = GameManager.instance.player.m_Transform.position;
        startpos = spawn_pos;
        centerpos = spawn_pos + (Vector3)move_direction * 2;
        // y is zeroed only after the control point is computed, so it affects just the end point.
        // Example: spawn (0,0,0), direction (1,1) and player (5,-3,0) give control (2,2,0) and end
        // (4,-3,0).
        move_direction.y = 0;
        endpos = new Vector3(centerpos.x, playerpos.y, playerpos.z) + (Vector3)move_direction * 2;
        #region 贝塞尔曲线相应动画
        float time = 0;
        // Tweens time from 0 to 1 over one second, independent of surviveTime.
        DOTween.To(() => time, x => time = x, 1, 1).OnUpdate(
            () =>
            {
                m_Transform.position = MyTools.GetBezierPoint(time, startpos, centerpos, endpos);

            }
            );
        #endregion
    }

    Vector3 playerpos;
    Vector3 startpos;
    Vector3 centerpos;
    Vector3 endpos;
    public override void FxOnKill()
    {
        base.FxOnKill();
        GameManager.instance._poolmanager.TakeToPool<foodfx>(this);
    }
}
