// Stand-in for Unity's physics (colliders, rigidbodies, character controller, joint, layers, ray and sphere casts, trigger contacts), written from the game's callers: nothing falls or collides; casts hit colliders' world bounds; triggers meet by them.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationY = 32, FreezeRotationZ = 64 }
    public enum CollisionFlags { None = 0, Sides = 1 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        // The world-space box that holds the collider.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = t.TransformPoint(center + new Vector3(((i & 1) - 0.5f) * size.x, (((i >> 1) & 1) - 0.5f) * size.y, (((i >> 2) & 1) - 0.5f) * size.z));
                min = new Vector3(Mathf.Min(min.x, corner.x), Mathf.Min(min.y, corner.y), Mathf.Min(min.z, corner.z));
                max = new Vector3(Mathf.Max(max.x, corner.x), Mathf.Max(max.y, corner.y), Mathf.Max(max.z, corner.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return WorldBox(transform, center, size); } }
    }

    // Moves as told: nothing stands in its way.
    public sealed class CharacterController : Collider
    {
        // The engine's default capsule (radius 0.5, height 2): it meets triggers as a body does.
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(1f, 2f, 1f)); } }
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    public sealed class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own, as its project settings would have named them.
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI", "Fish", "YachtPlayer", "StageObject" };
        int m_mask;
        public int value { get { return m_mask; } set { m_mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_mask = mask }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_names, layerName); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, float distance, int layerMask)
        {
            return Cast(ray, 0f, distance, layerMask).Count > 0;
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance)
        {
            List<RaycastHit> hits = Cast(ray, radius, distance, DefaultRaycastLayers);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask)
        {
            return Cast(ray, radius, distance, layerMask).ToArray();
        }

        // Every enabled collider of an active object in the mask whose bounds (grown by the radius) the ray enters
        // within the distance, nearest first; a collider that holds the ray's origin is not hit.
        static List<RaycastHit> Cast(Ray ray, float radius, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_components)
                {
                    Collider col = c as Collider;
                    if (col == null || !col.enabled || col.m_destroyed) continue;
                    Bounds b = col.bounds;
                    Vector3 grow = new Vector3(radius, radius, radius);
                    float t;
                    if (Enter(ray, b.min - grow, b.max + grow, out t) && t <= distance)
                        hits.Add(new RaycastHit { collider = col, distance = t, point = ray.origin + ray.direction * t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Run after the frame's FixedUpdate, as the engine does: a trigger collider and a collider with a rigidbody (on its object or a
        // parent) or a character controller whose world bounds begin to overlap each get OnTriggerEnter(the other), on their own object
        // and on their rigidbody's.
        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();
        internal static void Triggers()
        {
            List<Collider> colliders = new List<Collider>(), triggers = new List<Collider>();
            foreach (GameObject go in PlayerLoop.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                    {
                        Collider col = c as Collider;
                        if (col == null || !col.enabled || col.m_destroyed) continue;
                        colliders.Add(col);
                        if (col.isTrigger) triggers.Add(col);
                    }
            List<Collider> bodied = triggers.Count == 0 ? new List<Collider>() : colliders.FindAll(c => c is CharacterController || c.gameObject.GetComponentInParent<Rigidbody>() != null);
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Collider a in triggers)
                foreach (Collider b in bodied)
                {
                    if (a == b || !Overlap(a.bounds, b.bounds)) continue;
                    KeyValuePair<Collider, Collider> pair = a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a);
                    if (!touching.Add(pair) || s_touching.Contains(pair)) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            s_touching = touching;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        static void Enter(Collider self, Collider other)
        {
            if (self.m_destroyed || !self.gameObject.activeInHierarchy) return;
            other.name = other.gameObject.name;   // the engine's collider is named as its object, which the game may have renamed since
            self.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.gameObject.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) { t = 0f; return false; } continue; }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(a, b));
                tMax = Mathf.Min(tMax, Mathf.Max(a, b));
            }
            t = tMin;
            return tMax >= tMin && tMin >= 0f;
        }
    }
}
