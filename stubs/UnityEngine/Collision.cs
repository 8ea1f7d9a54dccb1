// Stand-in for UnityEngine.Collision (Unity engine): plain .NET replacement so the game's scripts run off-engine.
namespace UnityEngine
{
    /// What one side of a contact is told about the other side.
    public class Collision
    {
        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        /// The other body's object when it has a Rigidbody, else the other collider's object.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }
}
