// Stand-in for UnityEngine's 2D physics: Rigidbody2D (velocity, AddForce, gravity), Collider2D
// as an axis-aligned box (offset, size, trigger flag; a polygon is taken as its box), Physics2D
// (overlap circle, overlap box, raycast, by layer mask) and RaycastHit2D. Box queries ignore the angle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        /// <summary>A force acts for one physics step of 0.02 s, as ForceMode2D.Force does.</summary>
        public void AddForce(Vector2 force) { velocity += force / mass * 0.02f; }
        /// <summary>
        /// Moves the body by its velocity and gravity alone, with no collision response, unlike
        /// Unity, where colliders stop a dynamic body.
        /// </summary>
        internal void Step(float dt)
        {
            if (!simulated) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;
        public bool isTrigger;
        internal Rigidbody2D Body() => gameObject.GetComponent<Rigidbody2D>();
        /// <summary>
        /// Min and Max ignore the transform's scale, unlike Unity, where a box collider's size
        /// grows with the object's scale.
        /// </summary>
        internal Vector2 Min => (Vector2)transform.position + offset - size / 2;
        internal Vector2 Max => (Vector2)transform.position + offset + size / 2;
        internal bool Overlaps(Collider2D o) => Min.x <= o.Max.x && o.Min.x <= Max.x && Min.y <= o.Max.y && o.Min.y <= Max.y;
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>The enabled, live colliders on the layer mask.</summary>
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Component c in Host.components)
                if (c is Collider2D col && col.enabled && !col.destroyed && col.gameObject.activeInHierarchy && (layerMask & (1 << col.gameObject.layer)) != 0)
                    yield return col;
        }

        static int Fill(Collider2D[] results, Func<Collider2D, bool> hits, int layerMask)
        {
            int count = 0;
            foreach (Collider2D col in Colliders(layerMask))
                if (count < results.Length && hits(col)) results[count++] = col;
            return count;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            return Fill(results, c =>
            {
                Vector2 min = c.Min, max = c.Max;
                Vector2 near = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                return Vector2.Distance(near, point) <= radius;
            }, layerMask);
        }

        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask)
        {
            Vector2 min = point - size / 2, max = point + size / 2;
            return Fill(results, c => c.Min.x <= max.x && min.x <= c.Max.x && c.Min.y <= max.y && min.y <= c.Max.y, layerMask);
        }

        /// <summary>The nearest box the ray meets within distance; a ray starting inside a box hits it at its origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (Collider2D col in Colliders(layerMask))
            {
                float enter = 0, exit = distance;
                Vector2 min = col.Min, max = col.Max;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? direction.x : direction.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (MathF.Abs(d) < 1e-7f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = MathF.Max(enter, MathF.Min(t1, t2));
                    exit = MathF.Min(exit, MathF.Max(t1, t2));
                    miss = enter > exit;
                }
                if (!miss && enter < best.distance)
                    best = new RaycastHit2D { collider = col, distance = enter, point = origin + direction * enter };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }
    }
}
