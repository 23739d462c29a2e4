// Part of the engine stand-in: Object.Instantiate. A GameObject is cloned with its children and components;
// serialized fields are copied, references inside the cloned hierarchy point at the clones, and the clones wake
// (Awake, OnEnable) only once the whole copy is in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloning
    {
        private static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Action<GameObject> place, Action<GameObject> beforeAwake = null)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.activeSelfFlag = false;
            if (parent == null || worldSpace)
            {
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
                clone.transform.localScale = source.transform.lossyScale;
            }

            clone.transform.SetParent(parent, worldSpace);
            place?.Invoke(clone);

            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, typeof(Component), map);
            }

            beforeAwake?.Invoke(clone);
            clone.activeSelfFlag = source.activeSelf;
            if (clone.activeInHierarchy)
                EngineLoop.HierarchyActiveChanged(clone, true);
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, source.transform.GetType());
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            CopyFields(source.transform, clone.transform, typeof(Component), map);
            foreach (Component c in source.components)
            {
                if (c is Transform || Object.IsNull(c))
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }

            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.activeSelfFlag = child.gameObject.activeSelf;
                childClone.transform.SetParent(clone.transform, false);
            }

            return clone;
        }

        private static void CopyFields(object from, object to, Type stopAt, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in Serialization.CopiedFields(from.GetType(), stopAt))
            {
                object value = CloneValue(field.GetValue(from), Serialization.IsEngineType(field.DeclaringType), map);
                if (value != Skip)
                    field.SetValue(to, value);
            }
        }

        private static object CloneValue(object value, bool engineField, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    // A null stays null here, while Unity's serializer keeps no null in a field of
                    // a [Serializable] class type and gives the clone a new instance there.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _:
                    return value;
                case Delegate d:
                    // Delegates in engine types, such as listeners added with
                    // UnityEvent.AddListener, are copied and retargeted at the clones, whereas
                    // Unity's Instantiate copies only persistent listeners and drops runtime ones.
                    return engineField ? Remap(d, map) : Skip;
                case Array array:
                {
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(Unskip(CloneValue(array.GetValue(i), engineField, map)), i);
                    return copy;
                }
            }

            Type type = value.GetType();
            // A struct is copied as a whole, so a list, array or class object inside it stays
            // shared with the original, whereas Unity copies a serializable struct field by field.
            if (type.IsValueType)
                return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(Unskip(CloneValue(item, engineField, map)));
                return copy;
            }

            if (type.IsSerializable && type.Namespace?.StartsWith("System") != true)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null)
                    copy = ctor.Invoke(null);
                CopyFields(value, copy, typeof(object), map);
                return copy;
            }

            return engineField ? value : Skip;
        }

        private static object Unskip(object value) => value == Skip ? null : value;

        private static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate copy = single;
                if (single.Target != null && map.TryGetValue(single.Target, out object target))
                    copy = Delegate.CreateDelegate(single.GetType(), target, single.Method);
                result = Delegate.Combine(result, copy);
            }

            return result;
        }
    }
}
