// Part of the engine stand-in: what Unity's serializer does for a component. Like a loaded scene, a new component's
// null serialized fields of an engine type get a blank placeholder, strings "", lists and arrays empty, and
// [Serializable] classes an instance; the game's own components and prefabs stay for the start to wire.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Picks the fields Unity would serialize: public or [SerializeField], not static, readonly,
    /// const or [NonSerialized], holding a primitive, enum, string, Object, serializable struct or
    /// non-System class, or an array or List of one. Engine types copy every instance field not
    /// marked [NonSerialized]. Fill sets only the game classes' null fields without [Inject]:
    /// strings and collections empty, listed-namespace engine objects a new child or asset
    /// (components skipped without an owner), curves linear 0 to 1, and other serializable classes
    /// an instance, filled at most four levels deep.
    /// </summary>
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly;

        private static bool IsPlaceholderNamespace(string ns)
        {
            return ns != null && (ns.StartsWith("UnityEngine") || ns == "TMPro" || ns == "DoozyUI");
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
                return false;
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                return false;
            return IsSerializableType(field.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return IsSerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(type.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition)
                return false;
            if (type.IsValueType)
                return IsEngineType(type) || type.IsSerializable;
            return type.IsSerializable && type.Namespace?.StartsWith("System") != true;
        }

        internal static IEnumerable<FieldInfo> CopiedFields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (IsEngineType(t) ? !field.IsNotSerialized && !field.IsStatic && !field.IsLiteral : IsSerialized(field))
                        yield return field;
                }
            }
        }

        internal static void FillPlaceholders(Component component)
        {
            Fill(component, component.gameObject, 0);
        }

        internal static void FillAsset(Object asset)
        {
            Fill(asset, null, 0);
        }

        private static void Fill(object target, GameObject owner, int depth)
        {
            for (Type t = target.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (!IsSerialized(field) || field.FieldType.IsValueType || field.GetValue(target) != null)
                        continue;
                    if (field.GetCustomAttribute<Zenject.InjectAttribute>() != null)
                        continue;
                    object value = Placeholder(field.FieldType, field.Name, owner, depth);
                    if (value != null)
                        field.SetValue(target, value);
                }
            }
        }

        private static object Placeholder(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!IsEngineType(type) || type.IsAbstract || !IsPlaceholderNamespace(type.Namespace))
                    return null;
                if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
                {
                    if (owner == null)
                        return null;
                    bool rect = typeof(RectTransform).IsAssignableFrom(type) || owner.transform is RectTransform;
                    var child = new GameObject(name, rect ? typeof(RectTransform) : typeof(Transform));
                    child.transform.SetParent(owner.transform, false);
                    if (type == typeof(GameObject))
                        return child;
                    if (typeof(Transform).IsAssignableFrom(type))
                        return child.transform;
                    return child.AddComponent(type);
                }

                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }

            if (type == typeof(AnimationCurve))
                return AnimationCurve.Linear(0f, 0f, 1f, 1f);
            if (depth < 4 && type.IsSerializable && !type.IsAbstract && !type.IsInterface && type.Namespace?.StartsWith("System") != true
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(type, true);
                if (!IsEngineType(type))
                    Fill(instance, owner, depth + 1);
                return instance;
            }

            return null;
        }
    }
}
