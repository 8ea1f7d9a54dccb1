// Stand-in for UnityEngine.ForceMode (Unity engine): plain .NET replacement so the game's scripts run off-engine.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
}
