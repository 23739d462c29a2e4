// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): Unity's null semantics after Destroy, Instantiate
// (clones a hierarchy and its components' serialized fields), Destroy at the end of the frame, FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool isDestroyed;
        internal bool dontDestroyOnLoad;
        private string _name;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            return ReferenceEquals(this, other) && !isDestroyed;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// This stub writes the short type name, as in "Player (GameObject)", where Unity writes
        /// the full name, "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloning.Instantiate(original, parent, instantiateInWorldSpace, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Cloning.Instantiate(original, parent, true, go =>
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
            return clone;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
                return;
            EngineLoop.QueueDestroy(obj, Time.time + t);
        }

        /// <summary>
        /// Here any GameObject or component marks its root, whereas Unity applies DontDestroyOnLoad
        /// only to root GameObjects and to components on them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
                return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            else
                target.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T), false).Cast<T>().ToArray();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindAll(typeof(T), false).Cast<T>().FirstOrDefault();
        }

        private static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components.ToArray())
                {
                    if (IsNull(c) || !type.IsInstanceOfType(c))
                        continue;
                    if (!includeInactive && c is Behaviour b && !b.enabled)
                        continue;
                    yield return c;
                }
            }
        }

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.isDestroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }
    }
}
