// Stand-in for UnityEngine.CharacterController (Unity engine): plain .NET replacement so the game's scripts run off-engine.
namespace UnityEngine
{
    /// Grounded only by its own Move, as in the engine; nothing here calls Move, so it stays false.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
    }
}
