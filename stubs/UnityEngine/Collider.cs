// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, MeshCollider (Unity engine): plain .NET replacement
// so the game's scripts run off-engine. Shapes are boxes (with rotation) and spheres; a mesh collider is its mesh's box.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        PhysicMaterial m_Material;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        /// Like the engine, the first read gives this collider its own copy named "<name> (Instance)".
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this)
                {
                    m_Material = m_Material == null ? new PhysicMaterial("Default (Instance)") : m_Material.CopyAs(m_Material.name + " (Instance)");
                    m_Material.owner = this;
                }
                return m_Material;
            }
            set { m_Material = value; if (value != null) value.owner = this; }
        }

        /// The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// World-space box around the collider.
        public Bounds bounds
        {
            get
            {
                Shape s;
                if (!GetShape(out s)) return new Bounds(transform.position, Vector3.zero);
                if (s.sphere) return new Bounds(s.c, Vector3.one * (2f * s.r));
                Vector3 ax = s.q * new Vector3(s.h.x, 0f, 0f), ay = s.q * new Vector3(0f, s.h.y, 0f), az = s.q * new Vector3(0f, 0f, s.h.z);
                return new Bounds(s.c, 2f * (Abs(ax) + Abs(ay) + Abs(az)));
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float t;
            Vector3 n;
            if (!RaycastShape(ray.origin, ray.direction, maxDistance, out t, out n)) return false;
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, normal = n, distance = t, collider = this };
            return true;
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            Shape s;
            if (!GetShape(out s)) return p;
            if (s.sphere)
            {
                Vector3 d = p - s.c;
                return d.magnitude <= s.r ? p : s.c + d.normalized * s.r;
            }
            Vector3 l = Quaternion.Inverse(s.q) * (p - s.c);
            return s.c + s.q * Vector3.Max(-s.h, Vector3.Min(s.h, l));
        }

        internal struct Shape
        {
            public bool sphere;
            public Vector3 c, h;
            public Quaternion q;
            public float r;
        }

        /// <summary>
        /// A plain Collider or a CharacterController has no shape here, so it is never hit, its
        /// bounds are a zero box at its position, and ClosestPoint returns the point unchanged. In
        /// Unity, a CharacterController is a capsule.
        /// </summary>
        internal virtual bool GetShape(out Shape s) { s = default(Shape); return false; }

        internal bool Usable { get { return this != null && enabled && gameObject.activeInHierarchy; } }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }

        internal bool GetBox(Vector3 localCenter, Vector3 localSize, out Shape s)
        {
            Vector3 sc = transform.lossyScale;
            s = new Shape { c = transform.position + transform.rotation * Vector3.Scale(localCenter, sc), q = transform.rotation, h = Abs(Vector3.Scale(localSize, sc)) * 0.5f };
            return true;
        }

        /// The ray (unit direction) meets the shape from outside within maxDistance; a ray starting inside misses.
        internal bool RaycastShape(Vector3 o, Vector3 d, float maxDistance, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Shape s;
            if (!GetShape(out s) || d.sqrMagnitude < 1e-12f) return false;
            d = d.normalized;
            if (s.sphere)
            {
                Vector3 m = o - s.c;
                float b = Vector3.Dot(m, d), cc = m.sqrMagnitude - s.r * s.r;
                if (cc <= 0f) return false;
                float disc = b * b - cc;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - s.c).normalized;
                return t <= maxDistance;
            }
            Quaternion inv = Quaternion.Inverse(s.q);
            Vector3 lo = inv * (o - s.c), ld = inv * d;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (Math.Abs(lo[i]) > s.h[i]) return false;
                    continue;
                }
                float t1 = (-s.h[i] - lo[i]) / ld[i], t2 = (s.h[i] - lo[i]) / ld[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = ld[i] > 0f ? -1f : 1f; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f || tmin > maxDistance) return false;
            t = tmin;
            Vector3 ln = Vector3.zero;
            ln[axis] = sign;
            normal = s.q * ln;
            return true;
        }

        /// A sphere against this shape: the normal points from this shape to the sphere's centre;
        /// depth is how far the sphere reaches into it (negative when apart).
        internal bool SphereContact(Vector3 sc, float r, out Vector3 normal, out float depth)
        {
            normal = Vector3.up;
            depth = float.NegativeInfinity;
            Shape s;
            if (!GetShape(out s)) return false;
            if (s.sphere)
            {
                Vector3 d = sc - s.c;
                float m = d.magnitude;
                normal = m > 1e-6f ? d / m : Vector3.up;
                depth = r + s.r - m;
                return true;
            }
            Vector3 l = Quaternion.Inverse(s.q) * (sc - s.c);
            Vector3 cp = Vector3.Max(-s.h, Vector3.Min(s.h, l));
            Vector3 off = l - cp;
            float dist = off.magnitude;
            if (dist > 1e-6f)
            {
                normal = s.q * (off / dist);
                depth = r - dist;
                return true;
            }
            // The centre is inside the box: leave by the nearest face.
            int axis = 0;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float gap = s.h[i] - Math.Abs(l[i]);
                if (gap < best) { best = gap; axis = i; }
            }
            Vector3 ln = Vector3.zero;
            ln[axis] = l[axis] < 0f ? -1f : 1f;
            normal = s.q * ln;
            depth = r + best;
            return true;
        }

        /// The sphere a moving collider is treated as.
        internal bool MoverSphere(out Vector3 c, out float r)
        {
            Shape s;
            c = Vector3.zero;
            r = 0f;
            if (!GetShape(out s)) return false;
            c = s.c;
            r = s.sphere ? s.r : Math.Min(s.h.x, Math.Min(s.h.y, s.h.z));
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetShape(out Shape s) { return GetBox(center, size, out s); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool GetShape(out Shape s)
        {
            s = new Shape { sphere = true, c = transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale), r = Math.Abs(radius) * MaxAbs(transform.lossyScale) };
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        /// The box around the mesh's vertices (a flat mesh gives a flat box, that is a plane piece).
        internal override bool GetShape(out Shape s)
        {
            // Unity collides against the mesh's own triangles, so hits and contacts on a sloped or
            // curved mesh differ from this box.
            s = default(Shape);
            Vector3[] v = sharedMesh != null ? sharedMesh.vertices : null;
            if (v == null || v.Length == 0) return false;
            Vector3 lo = v[0], hi = v[0];
            for (int i = 1; i < v.Length; i++) { lo = Vector3.Min(lo, v[i]); hi = Vector3.Max(hi, v[i]); }
            return GetBox((lo + hi) * 0.5f, hi - lo, out s);
        }
    }
}
