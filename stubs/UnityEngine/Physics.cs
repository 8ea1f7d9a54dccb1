// Stand-in for UnityEngine.Physics (Unity engine): plain .NET replacement so the game's scripts run off-engine.
// Raycasts test the colliders that exist; Simulate is the fixed physics step the frame loop calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every Raycast overload goes through Cast, which tests each usable collider whose layer is in
    /// the mask and keeps the nearest hit. Simulate first gathers the usable colliders and their
    /// rigidbodies, then goes over the active bodies. Each awake non-kinematic body is integrated,
    /// its collider spheres are pushed out of other colliders, and bounce and friction are applied.
    /// The contacts are kept in the shared pairs list, stamped with stepCount, and queue Enter or
    /// Stay events. Sleeping bodies restamp their pairs without moving, pairs left unstamped become
    /// Exit, and all queued events are sent only after every body has moved.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        /// Contacts slower than this along the normal do not bounce.
        public static float bounceThreshold { get; set; } = 2f;

        const float ContactOffset = 0.01f, SleepDelay = 0.4f;

        class Pair
        {
            public Collider a, b;   // a belongs to the moving body rb
            public Rigidbody rb;
            public bool trigger;
            public int seen;
        }

        static readonly List<Pair> pairs = new List<Pair>();
        static int stepCount;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(origin, direction, maxDistance, layerMask, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hit);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                Vector3 n;
                if (c.RaycastShape(origin, d, maxDistance, out t, out n) && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                    found = true;
                }
            }
            return found;
        }

        /// One fixed step: moves the awake, non-kinematic bodies, resolves their contacts, then sends
        /// OnCollision*/OnTrigger* messages to both sides.
        public static void Simulate(float step)
        {
            if (step <= 0f) return;
            stepCount++;
            var colliders = new List<Collider>();
            var owner = new Dictionary<Collider, Rigidbody>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Usable) continue;
                colliders.Add(c);
                owner[c] = c.attachedRigidbody;
            }
            var events = new List<KeyValuePair<Pair, string>>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb == null || !rb.gameObject.activeInHierarchy) continue;
                var mine = colliders.FindAll(c => owner[c] == rb);
                if (rb.IsSleeping() && !rb.isKinematic)
                {
                    foreach (var p in pairs) if (p.rb == rb) p.seen = stepCount;
                    continue;
                }
                if (rb.isKinematic)
                {
                    rb.pendingAccel = rb.pendingDeltaV = rb.pendingAngAccel = rb.pendingDeltaW = Vector3.zero;
                }
                else
                {
                    Integrate(rb, step);
                }
                foreach (var mc in mine)
                {
                    Vector3 sc;
                    float r;
                    if (!mc.MoverSphere(out sc, out r)) continue;
                    foreach (var oc in colliders)
                    {
                        if (owner[oc] == rb) continue;
                        bool trigger = mc.isTrigger || oc.isTrigger;
                        if (rb.isKinematic && !trigger) continue;
                        Vector3 n;
                        float depth;
                        if (!oc.SphereContact(sc, r, out n, out depth)) continue;
                        if (trigger ? depth <= 0f : depth <= -ContactOffset) continue;
                        if (!trigger && depth > 0f)
                        {
                            rb.transform.position += n * depth;
                            sc += n * depth;
                            Respond(rb, mc, oc, n, r);
                        }
                        Touch(rb, mc, oc, trigger, events);
                    }
                }
                if (!rb.isKinematic)
                {
                    if (rb.velocity.magnitude < rb.sleepVelocity && rb.angularVelocity.magnitude < rb.sleepAngularVelocity)
                    {
                        rb.stillTime += step;
                        if (rb.stillTime >= SleepDelay) rb.Sleep();
                    }
                    else rb.stillTime = 0f;
                }
            }
            for (int i = pairs.Count - 1; i >= 0; i--)
            {
                var p = pairs[i];
                if (p.seen == stepCount) continue;
                pairs.RemoveAt(i);
                if (p.a.Usable && p.b.Usable) events.Add(new KeyValuePair<Pair, string>(p, "Exit"));
            }
            foreach (var e in events) Send(e.Key, e.Value);
        }

        static void Integrate(Rigidbody rb, float dt)
        {
            Vector3 v = rb.velocity + rb.pendingDeltaV + (rb.pendingAccel + (rb.useGravity ? gravity : Vector3.zero)) * dt;
            Vector3 w = rb.angularVelocity + rb.pendingDeltaW + rb.pendingAngAccel * dt;
            rb.pendingAccel = rb.pendingDeltaV = rb.pendingAngAccel = rb.pendingDeltaW = Vector3.zero;
            v *= Mathf.Clamp01(1f - rb.drag * dt);
            w *= Mathf.Clamp01(1f - rb.angularDrag * dt);
            if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
            rb.SetVelocities(v, w);
            Transform t = rb.transform;
            t.position += v * dt;
            if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
        }

        /// Bounce along the normal by the materials' bounciness, and friction on the sliding of the
        /// contact point (which can turn sliding into rolling), as if the other side stood still.
        static void Respond(Rigidbody rb, Collider mc, Collider oc, Vector3 n, float r)
        {
            Vector3 v = rb.velocity, w = rb.angularVelocity;
            float vn = Vector3.Dot(v, n);
            if (vn >= 0f) return;
            PhysicMaterial ma = mc.sharedMaterial, mb = oc.sharedMaterial;
            // Bounce and both frictions are always averaged, because this stub's PhysicMaterial
            // has no combine modes, while Unity's PhysicMaterial can choose Average, Minimum,
            // Multiply or Maximum through bounceCombine and frictionCombine.
            float bounce = ((ma != null ? ma.bounciness : 0f) + (mb != null ? mb.bounciness : 0f)) * 0.5f;
            float muS = ((ma != null ? ma.staticFriction : 0.6f) + (mb != null ? mb.staticFriction : 0.6f)) * 0.5f;
            float muD = ((ma != null ? ma.dynamicFriction : 0.6f) + (mb != null ? mb.dynamicFriction : 0.6f)) * 0.5f;
            if (-vn < bounceThreshold) bounce = 0f;
            float jn = -(1f + bounce) * vn;
            v += n * jn;

            Vector3 inertia = rb.inertiaTensor;
            // Unlike Unity, whose physics turns a body with its full inertia tensor, this stub
            // averages the tensor's three values into one scalar, so a body with unequal axes
            // spins as if it were uniform.
            float I = (inertia.x + inertia.y + inertia.z) / 3f;
            float invI = I > 0f ? 1f / I : 0f, invM = rb.mass > 0f ? 1f / rb.mass : 0f;
            Vector3 rc = -n * r;
            Vector3 u = v + Vector3.Cross(w, rc);
            Vector3 ut = u - n * Vector3.Dot(u, n);
            float k = invM + r * r * invI;
            if (k > 0f && ut.sqrMagnitude > 0f)
            {
                Vector3 j = -ut / k;
                float jnImpulse = jn * rb.mass;
                if (j.magnitude > muS * jnImpulse) j = j.normalized * (muD * jnImpulse);
                v += j * invM;
                w += Vector3.Cross(rc, j) * invI;
                if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
            }
            rb.SetVelocities(v, w);
        }

        static void Touch(Rigidbody rb, Collider mc, Collider oc, bool trigger, List<KeyValuePair<Pair, string>> events)
        {
            foreach (var p in pairs)
            {
                if ((p.a == mc && p.b == oc) || (p.a == oc && p.b == mc))
                {
                    if (p.seen == stepCount) return;
                    p.seen = stepCount;
                    events.Add(new KeyValuePair<Pair, string>(p, "Stay"));
                    return;
                }
            }
            var np = new Pair { a = mc, b = oc, rb = rb, trigger = trigger, seen = stepCount };
            pairs.Add(np);
            events.Add(new KeyValuePair<Pair, string>(np, "Enter"));
        }

        static void Send(Pair p, string phase)
        {
            if (p.trigger)
            {
                SendBoth(p.a, "OnTrigger" + phase, p.b);
                SendBoth(p.b, "OnTrigger" + phase, p.a);
                return;
            }
            Rigidbody ob = p.b.attachedRigidbody;
            Vector3 rel = (p.rb != null ? p.rb.velocity : Vector3.zero) - (ob != null ? ob.velocity : Vector3.zero);
            SendBoth(p.a, "OnCollision" + phase, new Collision(p.b, rel));
            SendBoth(p.b, "OnCollision" + phase, new Collision(p.a, -rel));
        }

        /// To the collider's object, and to its Rigidbody's object when that is another one.
        static void SendBoth(Collider c, string message, object arg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            Rigidbody rb = c.attachedRigidbody;
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
