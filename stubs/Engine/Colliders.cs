// Stand-in for UnityEngine's Camera and colliders: components that only hold their flags.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }
}
