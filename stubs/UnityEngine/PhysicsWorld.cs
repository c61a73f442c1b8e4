// The stand-in engine's physics step (placeholder until the physics stand-in lands).
namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        internal static void FixedStep() { }
        internal static void MouseEvents() { }
    }
}
