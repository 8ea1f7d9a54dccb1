// Stand-in for UnityEngine.PhysicMaterial (Unity engine): plain .NET replacement so the game's scripts run off-engine.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
        internal Collider owner;

        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }

        internal PhysicMaterial CopyAs(string newName)
        {
            return new PhysicMaterial(newName) { dynamicFriction = dynamicFriction, staticFriction = staticFriction, bounciness = bounciness };
        }
    }
}
