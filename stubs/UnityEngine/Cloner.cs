// Stand-in for Unity's Instantiate copy: clones a hierarchy with every component and its serialized
// fields, pointing references inside the original at the clone's own parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            Transform t = g.transform, s = source.transform;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s) CloneTree(child.gameObject, t, map);
            return g;
        }

        /// <summary>Copies what Unity serializes of a script (its public fields); engine stand-ins copy all.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Namespace == "UnityEngine" || from.GetType().Assembly == typeof(Cloner).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsInitOnly && !engine) || f.IsLiteral) continue;
                    // This stub skips private script fields marked SerializeField, unlike Unity's
                    // Instantiate, which copies them to the clone.
                    bool serialized = f.IsPublic && !f.IsNotSerialized;
                    if (!engine && !serialized) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, engine));
                }
        }

        static object Copy(object value, Dictionary<Object, Object> map, bool deep)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mine) ? mine : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, deep), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Copy(x, map, deep));
                    return list;
                case IDictionary d when deep:
                    var dict = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in d) dict[e.Key] = Copy(e.Value, map, deep);
                    return dict;
                default:
                    // For scripts, deep is false here, so a plain serializable class held in a
                    // field is shared with the original. Unity's Instantiate gives the clone its
                    // own copy.
                    if (deep && value.GetType().IsClass && !(value is string) && !(value is Delegate) && !(value is Type))
                    {
                        var copy = Activator.CreateInstance(value.GetType(), true);
                        foreach (var f in value.GetType().GetFields(Fields))
                            f.SetValue(copy, Copy(f.GetValue(value), map, deep));
                        return copy;
                    }
                    return value;
            }
        }
    }
}
