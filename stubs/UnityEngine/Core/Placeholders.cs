// Stand-in for what Unity's editor holds in a prefab or scene: a component added to a placeholder
// object gets its serialized fields wired as the editor would have wired them. A field (public or
// [SerializeField]) that holds a Component or a GameObject gets a new child object with that
// component; an asset (a texture, clip, skin) is a blank one; arrays and lists are empty;
// [Serializable] classes are new instances wired the same way.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    static class Placeholders
    {
        /// <summary>
        /// Nesting stops at 4 levels here, while Unity's serializer goes to 10.
        /// </summary>
        internal const int MaxDepth = 4;

        internal static void Wire(Component c, GameObject owner, int depth)
        {
            PlayerLoop.s_wireDepth = depth + 1;
            if (owner.m_asset) PlayerLoop.s_assetDepth++;
            try { WireFields(c, owner, depth); }
            finally { PlayerLoop.s_wireDepth = depth; if (owner.m_asset) PlayerLoop.s_assetDepth--; }
        }

        static void WireFields(object target, GameObject owner, int depth)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(target);
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) { if (value == null) f.SetValue(target, ""); continue; }
                    if (value != null && !(value is Object)) { if (ft.IsClass && IsSerializable(ft) && depth < MaxDepth) WireFields(value, owner, depth + 1); continue; }
                    if (value is Object && (Object)value) continue;
                    if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth >= MaxDepth) continue;
                    else if (ft == typeof(GameObject)) f.SetValue(target, Child(owner, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        f.SetValue(target, ft == typeof(Transform) ? Child(owner, f.Name).transform : Child(owner, f.Name).AddComponent(ft));
                    else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && IsSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object inner = Activator.CreateInstance(ft);
                        f.SetValue(target, inner);
                        WireFields(inner, owner, depth + 1);
                    }
                }
        }
        static bool IsSerializable(Type t) { return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t); }

        static GameObject Child(GameObject owner, string fieldName)
        {
            string name = fieldName.StartsWith("m_") ? fieldName.Substring(2) : fieldName;
            GameObject child = new GameObject(name) { m_placeholder = true };
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
