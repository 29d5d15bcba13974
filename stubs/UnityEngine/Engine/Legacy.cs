// Stand-in for Unity's legacy shortcuts on GameObject and Component (animation, camera, collider, renderer), written from the game's callers: each is GetComponent of its type.
namespace UnityEngine
{
    public sealed partial class GameObject
    {
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public partial class Component
    {
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }
}
