// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine, not rebuilt): the listeners of an event; a cloned
// object's event calls the clone's methods, as Unity's persistent listeners do.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate listener) => _listeners.Add(listener);

        public void RemoveAllListeners() => _listeners.Clear();

        protected void InvokeAll(params object[] args)
        {
            foreach (Delegate listener in _listeners.ToArray())
            {
                // A listener that throws is logged and the rest still run; in Unity the exception
                // leaves Invoke and the later listeners are skipped.
                try
                {
                    listener.DynamicInvoke(args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }
    }
}
