// Stand-in for UnityEngine.Rigidbody (Unity engine): plain .NET replacement so the game's scripts run off-engine.
// Physics.Simulate moves it; forces added here take effect at the next step, as in the engine.
namespace UnityEngine
{
    /// <summary>
    /// Unless set, this stub's inertiaTensor is that of a solid ball whose radius is the largest
    /// half-extent of the first collider found (0.5 with none), so mass 1 and extents 0.5 give
    /// 0.4·1·0.25 = 0.1 on each axis; Unity derives the tensor from the shapes of all the
    /// colliders.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 m_Velocity, m_AngularVelocity, m_Inertia;
        bool m_InertiaSet, m_Sleeping;
        internal Vector3 pendingAccel, pendingDeltaV, pendingAngAccel, pendingDeltaW;
        internal float stillTime;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// The old per-body sleep thresholds (speed and turn rate under which the body may fall asleep).
        public float sleepVelocity { get; set; } = 0.14f;
        public float sleepAngularVelocity { get; set; } = 0.14f;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; if (value.sqrMagnitude > 0f) WakeUp(); }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; if (value.sqrMagnitude > 0f) WakeUp(); }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// Set by hand, else that of a solid ball filling the colliders' bounds.
        public Vector3 inertiaTensor
        {
            get
            {
                if (m_InertiaSet) return m_Inertia;
                float r = 0.5f;
                var c = GetComponentInChildren<Collider>();
                if (c != null) r = Collider.MaxAbs(c.bounds.extents);
                return Vector3.one * (0.4f * mass * r * r);
            }
            set { m_Inertia = value; m_InertiaSet = true; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: pendingAccel += force / mass; break;
                case ForceMode.Acceleration: pendingAccel += force; break;
                case ForceMode.Impulse: pendingDeltaV += force / mass; break;
                default: pendingDeltaV += force; break;
            }
            if (force.sqrMagnitude > 0f) WakeUp();
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Vector3 i = inertiaTensor, a = new Vector3(Div(torque.x, i.x), Div(torque.y, i.y), Div(torque.z, i.z));
            switch (mode)
            {
                case ForceMode.Force: pendingAngAccel += a; break;
                case ForceMode.Acceleration: pendingAngAccel += torque; break;
                case ForceMode.Impulse: pendingDeltaW += a; break;
                default: pendingDeltaW += torque; break;
            }
            if (torque.sqrMagnitude > 0f) WakeUp();
        }

        static float Div(float a, float b) { return b > 0f ? a / b : 0f; }

        /// Stops the body until something wakes it; its speeds are cleared.
        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = m_AngularVelocity = Vector3.zero;
            pendingAccel = pendingDeltaV = pendingAngAccel = pendingDeltaW = Vector3.zero;
        }

        public void WakeUp() { m_Sleeping = false; stillTime = 0f; }

        public bool IsSleeping() { return m_Sleeping; }

        internal void SetVelocities(Vector3 v, Vector3 w) { m_Velocity = v; m_AngularVelocity = w; }
    }
}
