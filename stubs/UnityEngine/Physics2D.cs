// Stand-in for Unity's 2D physics (engine not available here): Collider2D, BoxCollider2D (axis-aligned),
// CircleCollider2D, RaycastHit2D and Physics2D.Raycast, plus the trigger step the engine calls each frame
// (a pair of colliders, at least one a trigger, that starts to overlap sends OnTriggerEnter2D to both).
// Shapes are placed at transform.position + offset, scaled by the object's world scale; rotation is ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // World scale (x, y) of the object.
        internal Vector2 WorldScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal Vector2 WorldCenter()
        {
            Vector2 s = WorldScale();
            return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
        }

        // Box shape: half extents; a circle answers with its radius on both axes.
        internal virtual Vector2 HalfExtents() => Vector2.zero;
        internal virtual bool IsCircle => false;

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 c = WorldCenter(), h = HalfExtents();
            if (IsCircle)
            {
                return Vector2.Distance(c, point) <= h.x;
            }
            return Math.Abs(point.x - c.x) <= h.x && Math.Abs(point.y - c.y) <= h.y;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.WorldCenter(), ha = a.HalfExtents(), cb = b.WorldCenter(), hb = b.HalfExtents();
            if (a.IsCircle && b.IsCircle)
            {
                return Vector2.Distance(ca, cb) < ha.x + hb.x;
            }
            if (!a.IsCircle && !b.IsCircle)
            {
                return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
            }
            if (a.IsCircle)
            {
                (ca, ha, cb, hb) = (cb, hb, ca, ha);
            }
            // ca/ha: box, cb/hb: circle — nearest point of the box to the circle's centre.
            Vector2 near = new Vector2(Mathf.Clamp(cb.x, ca.x - ha.x, ca.x + ha.x), Mathf.Clamp(cb.y, ca.y - ha.y, ca.y + ha.y));
            return Vector2.Distance(near, cb) < hb.x;
        }

        // Distance along the ray (unit direction) to the shape, 0 when the origin is inside, -1 on a miss.
        internal float RayDistance(Vector2 origin, Vector2 dir)
        {
            if (OverlapPoint(origin))
            {
                return 0f;
            }
            Vector2 c = WorldCenter(), h = HalfExtents();
            if (IsCircle)
            {
                Vector2 m = origin - c;
                float b = Vector2.Dot(m, dir), q = m.sqrMagnitude - h.x * h.x, disc = b * b - q;
                if (disc < 0f || b > 0f)
                {
                    return -1f;
                }
                return -b - (float)Math.Sqrt(disc);
            }
            float tmin = 0f, tmax = float.PositiveInfinity;
            float[] o = { origin.x, origin.y }, d = { dir.x, dir.y }, lo = { c.x - h.x, c.y - h.y }, hi = { c.x + h.x, c.y + h.y };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1f;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfExtents()
        {
            Vector2 s = WorldScale();
            return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;

        internal override Vector2 HalfExtents()
        {
            Vector2 s = WorldScale();
            float r = radius * Math.Max(s.x, s.y);
            return new Vector2(r, r);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Colliders overlapping each collider after the last trigger step.
        static Dictionary<Collider2D, HashSet<Collider2D>> touching = new Dictionary<Collider2D, HashSet<Collider2D>>(ReferenceEqualityComparer.Instance);

        static Physics2D()
        {
            Engine.OnReset += () => touching.Clear();
        }

        static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c.enabled)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        // The nearest collider the ray from origin along direction meets (triggers included); a zero
        // direction answers the collider under the origin point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestDistance = float.PositiveInfinity;
            Vector2 dir = direction.sqrMagnitude == 0f ? Vector2.zero : direction / direction.magnitude;
            foreach (Collider2D c in ActiveColliders())
            {
                float d = dir == Vector2.zero ? (c.OverlapPoint(origin) ? 0f : -1f) : c.RayDistance(origin, dir);
                if (d >= 0f && d <= distance && d < bestDistance)
                {
                    bestDistance = d;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        // Called by the engine each frame: sends OnTriggerEnter2D for pairs that started to overlap.
        // Physics does not step while time is stopped (timeScale 0).
        internal static void StepTriggers()
        {
            if (Time.timeScale == 0f)
            {
                return;
            }
            List<Collider2D> all = ActiveColliders();
            var now = new Dictionary<Collider2D, HashSet<Collider2D>>(ReferenceEqualityComparer.Instance);
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Collider2D.Overlap(a, b))
                    {
                        continue;
                    }
                    Pair(now, a).Add(b);
                    Pair(now, b).Add(a);
                    if (!touching.TryGetValue(a, out HashSet<Collider2D> was) || !was.Contains(b))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static HashSet<Collider2D> Pair(Dictionary<Collider2D, HashSet<Collider2D>> map, Collider2D c)
        {
            if (!map.TryGetValue(c, out HashSet<Collider2D> set))
            {
                set = new HashSet<Collider2D>(ReferenceEqualityComparer.Instance);
                map[c] = set;
            }
            return set;
        }

        // OnTriggerEnter2D(other) on every MonoBehaviour of self's object (disabled ones too, as Unity does).
        static void Send(Collider2D self, Collider2D other)
        {
            if (self != null && other != null)
            {
                self.gameObject.SendMessage("OnTriggerEnter2D", other);
            }
        }
    }
}
