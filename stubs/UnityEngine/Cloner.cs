// Stand-in for Unity's Instantiate: a live copy of a GameObject hierarchy with its serialised fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static T Clone<T>(T original, Vector3? position = null, Quaternion rotation = default(Quaternion)) where T : Object
        {
            if (original is ScriptableObject)
                return (T)Copy(original, (Object)Activator.CreateInstance(original.GetType(), true), new Dictionary<Object, Object>());
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) Copy(pair.Key, pair.Value, map);
            // The copy is set active when the source is active or isAsset holds. Unity's
            // Instantiate instead keeps the source's own active state.
            if (source.activeSelf || source.isAsset) copy.SetActive(true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            if (parent != null) t.SetParent(parent);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, t, map);
                if (child.gameObject.activeSelf) childCopy.SetActive(true);
            }
            return copy;
        }

        // Public and [SerializeField] fields are copied; references into the copied tree point into the copy.
        static Object Copy(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Value(f.GetValue(from), map));
            return to;
        }

        static object Value(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!(obj is null)) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Value(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Value(item, map));
                return copy;
            }
            // A UnityEvent field comes back here as a new empty event, while Unity's Instantiate
            // keeps the listeners set in the Inspector.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            // Other values, class instances included, are shared by reference here, whereas Unity
            // deep-copies fields of serializable classes.
            return value;
        }
    }
}
