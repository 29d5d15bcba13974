// Stand-in for Unity's GameObject, written from the game's callers: the object tree, active state,
// components (added, found, and added on demand on a placeholder), messages by name, Find by name or path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_placeholder;
        internal bool m_asset;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_asset = PlayerLoop.s_assetDepth > 0;
            m_transform = new Transform();
            Attach(m_transform);
            if (!m_asset) PlayerLoop.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        // A blank object standing in for a prefab or a scene root that the project holds no file for.
        public static GameObject Placeholder(string name, bool asset)
        {
            if (asset) PlayerLoop.s_assetDepth++;
            try
            {
                GameObject go = new GameObject(name) { m_placeholder = true };
                if (asset && PlayerLoop.PrefabBuilder != null) PlayerLoop.PrefabBuilder(go);
                return go;
            }
            finally { if (asset) PlayerLoop.s_assetDepth--; }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        /// <summary>
        /// An undefined tag just gives false here, where Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !m_destroyed && !m_asset && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            PlayerLoop.ActiveChanged(this, was);
        }
        public void SetActiveRecursively(bool value)
        {
            foreach (Transform t in m_transform) t.gameObject.SetActiveRecursively(value);
            SetActive(value);
        }

        void Attach(Component c)
        {
            c.m_gameObject = this;
            c.name = name;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = PlayerLoop.FindType(className);
            return t == null ? null : AddComponent(t);
        }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            foreach (object attr in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in ((RequireComponent)attr).Types)
                    if (need != null && GetComponent(need) == null && !need.IsAbstract) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (m_placeholder) Placeholders.Wire(c, this, PlayerLoop.s_wireDepth);
            PlayerLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            Type t = PlayerLoop.FindType(type);
            return t == null ? null : GetComponent(t);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            // On a placeholder object, a missing concrete component is added on demand and
            // returned; Unity's GetComponent never adds a component.
            if (m_placeholder && !m_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && PlayerLoop.s_wireDepth < Placeholders.MaxDepth)
                return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>() { return Collect<T>(false, true, false).ToArray(); }
        public Component[] GetComponents(Type type) { return Array.ConvertAll(Collect<Component>(false, true, false).FindAll(type.IsInstanceOfType).ToArray(), c => c); }
        public T GetComponentInChildren<T>() { List<T> l = Collect<T>(true, false, false); return l.Count > 0 ? l[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false).ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false).ToArray(); }
        public Component GetComponentInChildren(Type type) { return Collect<Component>(true, false, false).Find(type.IsInstanceOfType); }
        public Component[] GetComponentsInChildren(Type type) { return Collect<Component>(true, false, false).FindAll(type.IsInstanceOfType).ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect<Component>(true, includeInactive, false).FindAll(type.IsInstanceOfType).ToArray(); }
        /// <summary>
        /// Parents are searched here even when inactive, because the upward walk passes
        /// includeInactive as true. Unity skips inactive objects unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>() { List<T> l = Collect<T>(false, false, true); return l.Count > 0 ? l[0] : default(T); }

        List<T> Collect<T>(bool children, bool includeInactive, bool parents)
        {
            List<T> result = new List<T>();
            Collect(result, children, includeInactive, parents, true);
            return result;
        }
        void Collect<T>(List<T> result, bool children, bool includeInactive, bool parents, bool self)
        {
            if (!includeInactive && !self && !activeInHierarchy && !m_asset) return;
            if (!includeInactive && self && children && !activeInHierarchy && !m_asset) return;
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) result.Add((T)(object)c);
            if (children)
                foreach (Transform t in m_transform) t.gameObject.Collect(result, true, includeInactive, false, false);
            if (parents && m_transform.parent != null) m_transform.parent.gameObject.Collect(result, false, true, true, true);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour) received |= PlayerLoop.Call(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here and every object is sent DontRequireReceiver,
            // so nothing is logged. Unity logs an error under RequireReceiver when no receiver is
            // found.
            for (Transform t = m_transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are only passed down and never checked, so a broadcast with no receiver
            // logs nothing. Unity logs an error for it under RequireReceiver.
            if (!activeInHierarchy) return;
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in m_transform) t.gameObject.BroadcastMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                string rootName = path.Split('/')[0];
                foreach (GameObject go in PlayerLoop.AllObjects())
                    if (go.m_transform.parent == null && go.name == rootName && go.activeInHierarchy)
                    {
                        Transform found = path.Length == rootName.Length ? go.m_transform : go.m_transform.Find(path.Substring(rootName.Length + 1));
                        if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                    }
                return null;
            }
            foreach (GameObject go in PlayerLoop.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.AllObjects().FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
        /// <summary>
        /// Only an empty object named after the type is made here; Unity's primitive also gets a
        /// mesh, a renderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }

        internal GameObject Clone(Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            int assetDepth = PlayerLoop.s_assetDepth;
            PlayerLoop.s_assetDepth = 0;
            GameObject copy;
            try { copy = CopyTree(map); } finally { PlayerLoop.s_assetDepth = assetDepth; }
            copy.name = name + "(Clone)";
            foreach (object o in new List<object>(map.Values))   // a [Serializable] field's copy joins the map
                if (o is Component) Object.RemapFields(o, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (object o in new List<object>(map.Values))
                if (o is Component) PlayerLoop.Added((Component)o);
            return copy;
        }
        GameObject CopyTree(Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name) { m_activeSelf = m_activeSelf, layer = layer, tag = tag, m_placeholder = m_placeholder };
            map[this] = copy;
            map[m_transform] = copy.m_transform;
            copy.m_transform.CopyLocal(m_transform);
            foreach (Component c in m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = CopyComponent(c);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform t in m_transform)
                t.gameObject.CopyTree(map).m_transform.SetParent(copy.m_transform, false);
            return copy;
        }
        static readonly System.Reflection.MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        // An engine component keeps its whole state; a script is made anew and gets the serialized
        // fields (public or [SerializeField], no delegates) of the original, as Unity copies a prefab.
        static Component CopyComponent(Component c)
        {
            Component cc;
            if (c.GetType().Assembly == typeof(Object).Assembly) cc = (Component)s_clone.Invoke(c, null);
            else
            {
                cc = (Component)Activator.CreateInstance(c.GetType());
                for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(cc, f.GetValue(c));
                if (c is Behaviour) ((Behaviour)cc).enabled = ((Behaviour)c).enabled;
            }
            cc.ResetForCopy();
            return cc;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) PlayerLoop.ActiveChanged(this, true, false);
            foreach (Transform t in new List<Transform>(m_transform.Children)) t.gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            m_transform.SetParent(null, false);
            base.DestroyNow();
            m_transform.m_destroyed = true;
            PlayerLoop.Unregister(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
