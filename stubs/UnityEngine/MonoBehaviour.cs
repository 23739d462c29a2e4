// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not rebuilt): script messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds messages by reflection up the class chain below MonoBehaviour and caches each type,
    /// name and argument count, misses too. A one-argument send falls back to a parameterless
    /// method, an IEnumerator result starts a coroutine, and exceptions are logged. Activate sends
    /// Awake once, then OnEnable only when enabled and active. StartCoroutine on an inactive object
    /// logs an error and returns null.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Invoke("Awake");
            }

            if (enabled && go != null && go.activeInHierarchy && !isDestroyed)
                Invoke("OnEnable");
        }

        internal void Invoke(string message) => Send(message, null);

        internal void Send(string message, object argument)
        {
            MethodInfo method = Find(GetType(), message, argument == null ? 0 : 1) ?? (argument == null ? null : Find(GetType(), message, 0));
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo Find(Type type, string message, int parameters)
        {
            lock (Messages)
            {
                if (Messages.TryGetValue((type, message + parameters), out MethodInfo cached))
                    return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == parameters && !m.IsGenericMethod && !m.IsAbstract)
                        {
                            found = m;
                            break;
                        }
                    }

                    if (found != null)
                        break;
                }

                Messages[(type, message + parameters)] = found;
                return found;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new ArgumentNullException(nameof(routine));
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }

            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);
    }
}
