// Stand-in for UnityEngine.Events.UnityEvent (Unity engine, not rebuilt).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity's UnityEvent, no RemoveListener is offered here.
        /// </summary>
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}
