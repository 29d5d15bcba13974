// Stand-in for Unity's Camera, written from the game's callers: draws nothing, keeps its settings, maps points between world, viewport and screen as a perspective or orthographic camera does.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Depth = 3 }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
        /// <summary>
        /// Unity also lets aspect be set by hand; in this stub it always follows the camera's pixel
        /// rect on the screen, and a rect of zero height gives 1.
        /// </summary>
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.AllObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                        foreach (Component c in go.m_components)
                            if (c is Camera && ((Camera)c).enabled && !c.m_destroyed) return (Camera)c;
                return null;
            }
        }

        // Half the view's height and width at distance 1 (perspective) or at any distance (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight, scale = orthographic ? 1f : (p.z != 0f ? 1f / p.z : 0f);
            return new Vector3(0.5f + 0.5f * p.x * scale / (h * aspect), 0.5f + 0.5f * p.y * scale / h, p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight, scale = orthographic ? 1f : position.z;
            Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * aspect * scale, (position.y - 0.5f) * 2f * h * scale, position.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewport(position)); }
        Vector3 ScreenToViewport(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width > 0f ? (position.x - p.x) / p.width : 0f, p.height > 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }
        // The ray starts on the near plane and goes through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewport(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            return new Ray(near, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
        }
    }
}
