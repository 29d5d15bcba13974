// Stand-in for Unity's UnityEngine.Object, written from the game's callers: names, instance ids,
// Instantiate (copies the object tree and its components' fields), Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        int m_id = s_nextId++;
        internal bool m_destroyed;
        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        /// <summary>
        /// Unity prints the type's full name with its namespace, for example "Cube
        /// (UnityEngine.GameObject)"; here only the short type name is used.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!IsAlive(a)) return !IsAlive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) obj.DestroyNow(); }
        /// <summary>
        /// The flag is ignored here; Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        internal virtual void DestroyNow() { m_destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its root here. Unity logs a warning for a non-root object
            // instead.
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (go != null) return go.Clone(null);
            Component c = original as Component;
            if (c != null) return c.gameObject.Clone(null).GetComponent(c.GetType());
            return (Object)CloneFields(original, new Dictionary<object, object>());
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindObjectsOfType(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Copies a plain object's fields; references to Unity objects in the map are pointed at their copies.
        internal static object CloneFields(object source, Dictionary<object, object> map)
        {
            object copy = s_memberwiseClone.Invoke(source, null);
            if (copy is Object) ((Object)copy).m_id = s_nextId++;
            RemapFields(copy, map);
            return copy;
        }
        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                    object value = f.GetValue(target);
                    if (value == null) continue;
                    object mapped;
                    if (map.TryGetValue(value, out mapped)) f.SetValue(target, mapped);
                    else if (!(value is Object) && !(value is Delegate) && f.FieldType.IsClass && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.Assembly != typeof(object).Assembly)
                    {   // a [Serializable] class is copied by value, as Unity's serializer does, its references pointed at the copies
                        object copy = s_memberwiseClone.Invoke(value, null);
                        map[value] = copy;
                        RemapFields(copy, map);
                        f.SetValue(target, copy);
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array src = (Array)value, dst = (Array)src.Clone();
                        for (int i = 0; i < dst.Length; i++)
                            if (src.GetValue(i) != null && map.TryGetValue(src.GetValue(i), out mapped)) dst.SetValue(mapped, i);
                        f.SetValue(target, dst);
                    }
                    else if (value is IList && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList list = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in (IList)value)
                            list.Add(item != null && map.TryGetValue(item, out mapped) ? mapped : item);
                        f.SetValue(target, list);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These values differ from Unity's, where DontSave is 52, HideAndDontSave is 61 and further
    /// flags exist.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
}
