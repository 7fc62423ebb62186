// Stand-in for the Unity engine (UnityEngine): Instantiate's deep clone. The whole hierarchy is copied, the clone
// is named "<name>(Clone)", components are copied field by field (a game script's public and [SerializeField]
// fields; every field of the engine's own components), and references that point inside the copied hierarchy are
// pointed at the copies. The clone then wakes as a loaded object does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // An original that is neither a GameObject nor a Component, such as a ScriptableObject
            // or a Material, fails this cast with an InvalidCastException in this stub, while
            // Unity clones it.
            GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.transform.SetParentRaw(parent);
            if (place != null) place(copy.transform);
            foreach (var pair in map) if (pair.Value is MonoBehaviour) EngineLoop.Register((MonoBehaviour)pair.Value);
            if (copy.activeInHierarchy) EngineLoop.HierarchyActivationChanged(copy, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform t = src.transform is RectTransform ? new RectTransform() : new Transform();
            var go = new GameObject(src.name, t);
            go.tag = src.tag;
            go.layer = src.layer;
            if (!src.activeSelf) go.SetActiveRaw(false);
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                CopyTree(child.gameObject, map).transform.SetParentRaw(t);
            }
            return go;
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engineType = type.Assembly == s_Engine;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Convert(f.GetValue(src), map));
                }
            }
        }

        static object Convert(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var arr = v as Array;
            if (arr != null)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(Convert(arr.GetValue(i), map), i);
                return n;
            }
            var list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(Convert(e, map));
                return n;
            }
            var ev = v as Events.UnityEventBase;
            if (ev != null) return ev.CloneEvent();
            // Any other reference value, such as a plain [Serializable] class, comes back
            // unchanged, so the clone shares it with the original; Unity copies such fields by
            // value.
            return v;
        }
    }
}
