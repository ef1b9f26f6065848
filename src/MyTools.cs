using UnityEngine;

public static class MyTools
{
    public static float GetAbs(float value)
    {
        return value < 0 ? -value : value;
    }
    /// <summary>
    /// Casts from origin + offset; the two colours are for the debug ray.
    /// </summary>
    public static RaycastHit2D CreateOffsetRaycast2D(Vector2 origin, Vector2 offset, Vector2 direction, float distance, int layerMask, int raycolor = -16776961, int hitcolor = 16711935)
    {
        return Physics2D.Raycast(origin + offset, direction, distance, layerMask);
    }
    /// <summary>
    /// 二次贝塞尔曲线上的点
    /// </summary>
    public static Vector3 GetBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        return u * u * p0 + 2 * u * t * p1 + t * t * p2;
    }
    /// <summary>
    /// A zero vector stays zero.
    /// </summary>
    public static Vector2 normalizesafe(this Vector2 value)
    {
        return value == Vector2.zero ? Vector2.zero : value.normalized;
    }
}
