// Stand-in for Unity's collider components and physics queries: bounds, Physics.Raycast against 3D
// colliders and Physics2D.RaycastAll through box, polygon and edge colliders. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>When added, fits the sprite on the same object, depth 0.2, as Unity does for a flat sprite.</summary>
    public class BoxCollider : Collider
    {
        Vector3? m_Size;
        Vector3 m_Center;
        void Fit()
        {
            if (m_Size.HasValue) return;
            var sprite = GetComponent<SpriteRenderer>()?.sprite;
            m_Size = sprite == null ? Vector3.one : new Vector3(sprite.localBounds.size.x, sprite.localBounds.size.y, 0.2f);
            if (sprite != null) m_Center = sprite.localBounds.center;
        }
        public Vector3 size { get { Fit(); return m_Size.Value; } set { Fit(); m_Size = value; } }
        public Vector3 center { get { Fit(); return m_Center; } set { Fit(); m_Center = value; } }
        public override Bounds bounds
        {
            get
            {
                Vector3 a = center - size / 2, b = center + size / 2;
                var corners = new List<Vector3>();
                foreach (var x in new[] { a.x, b.x }) foreach (var y in new[] { a.y, b.y }) foreach (var z in new[] { a.z, b.z })
                            corners.Add(transform.TransformPoint(new Vector3(x, y, z)));
                return Bounds.FromPoints(corners);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        /// <summary>The shape's outline in world space.</summary>
        internal abstract List<Vector2> WorldPoints();
        internal virtual bool Closed => true;
        public Bounds bounds
        {
            get
            {
                var b = Bounds.FromPoints(WorldPoints().Select(p => (Vector3)p));
                return new Bounds(new Vector3(b.center.x, b.center.y, transform.position.z), new Vector3(b.size.x, b.size.y, 0));
            }
        }
        internal List<Vector2> Transformed(IEnumerable<Vector2> local) => local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToList();
        internal bool ContainsPoint(Vector2 p)
        {
            if (!Closed) return false;
            var pts = WorldPoints();
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
                if ((pts[i].y > p.y) != (pts[j].y > p.y) && p.x < (pts[j].x - pts[i].x) * (p.y - pts[i].y) / (pts[j].y - pts[i].y) + pts[i].x)
                    inside = !inside;
            if (inside) return true;
            var bb = bounds;
            return pts.Count == 4 && p.x >= bb.min.x && p.x <= bb.max.x && p.y >= bb.min.y && p.y <= bb.max.y && IsAxisBox(pts);
        }
        static bool IsAxisBox(List<Vector2> pts) => pts.Select(q => q.x).Distinct().Count() <= 2 && pts.Select(q => q.y).Distinct().Count() <= 2;
        internal Vector2 SpriteSize(out Vector2 center)
        {
            var sprite = GetComponent<SpriteRenderer>()?.sprite;
            center = sprite == null ? Vector2.zero : (Vector2)sprite.localBounds.center;
            return sprite == null ? Vector2.one : (Vector2)sprite.localBounds.size;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2? m_Size;
        public Vector2 size
        {
            // Unity fits the size when the component is added. Here fitting waits for the first
            // read of size, and that read replaces any offset set before it with the sprite's
            // centre. Setting size first skips fitting and leaves offset alone.
            get { if (!m_Size.HasValue) { m_Size = SpriteSize(out var c); offset = c; } return m_Size.Value; }
            set => m_Size = value;
        }
        internal override List<Vector2> WorldPoints()
        {
            Vector2 h = size / 2;
            return Transformed(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) });
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Points;
        public Vector2[] points
        {
            get
            {
                if (m_Points == null)
                {
                    // Unity builds a default polygon from the sprite's outline or physics shape.
                    // This stub always uses the four corners of the sprite's rectangle, or a unit
                    // square when there is no sprite.
                    Vector2 s = SpriteSize(out var c) / 2;
                    m_Points = new[] { c + new Vector2(-s.x, -s.y), c + new Vector2(s.x, -s.y), c + new Vector2(s.x, s.y), c + new Vector2(-s.x, s.y) };
                }
                return m_Points;
            }
            set => m_Points = value;
        }
        internal override List<Vector2> WorldPoints() => Transformed(points);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override bool Closed => false;
        internal override List<Vector2> WorldPoints() => Transformed(points);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        /// <summary>
        /// Unity's RaycastHit2D also carries point, normal and fraction. Here only the collider and
        /// the distance are set.
        /// </summary>
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled 3D collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.gameObject.layer == 2) continue;
                // Unity's Physics.Raycast skips colliders whose volume contains the ray's origin,
                // but here the slab test starts at tmin = 0, so such a collider is hit at distance
                // 0. The test also runs against the world-space bounds box, so a rotated
                // BoxCollider is hit wherever its enclosing box is, not only where the rotated box
                // lies.
                if (Slab(ray, c.bounds, out float d) && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider != null;
        }
        static bool Slab(Ray r, Bounds b, out float dist)
        {
            float tmin = 0, tmax = float.MaxValue;
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders() =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.gameObject.layer != 2);

        /// <summary>All 2D colliders along the ray, nearest first; a ray that starts inside one hits it at distance 0.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            Vector2 dir = ((Vector3)direction).normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders())
            {
                if (c.ContainsPoint(origin)) { hits.Add(new RaycastHit2D { collider = c, distance = 0 }); continue; }
                var pts = c.WorldPoints();
                float best = float.MaxValue;
                int n = c.Closed ? pts.Count : pts.Count - 1;
                for (int i = 0; i < n; i++)
                {
                    Vector2 a = pts[i], b = pts[(i + 1) % pts.Count], e = b - a;
                    float den = dir.x * e.y - dir.y * e.x;
                    if (Math.Abs(den) < 1e-9f) continue;
                    Vector2 w = a - origin;
                    float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * dir.y - w.y * dir.x) / den;
                    if (t >= 0 && u >= 0 && u <= 1 && t < best) best = t;
                }
                if (best < float.MaxValue) hits.Add(new RaycastHit2D { collider = c, distance = best });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>The 2D collider that a 3D ray meets first, each lying in the plane z of its object.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray)
        {
            if (Math.Abs(ray.direction.z) < 1e-9f) return default;
            var hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (var c in Colliders())
            {
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                if (t >= 0 && t < hit.distance && c.ContainsPoint(ray.origin + ray.direction * t))
                    hit = new RaycastHit2D { collider = c, distance = t };
            }
            return hit.collider != null ? hit : default;
        }
    }
}
