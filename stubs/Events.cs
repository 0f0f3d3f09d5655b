// Stand-in for UnityEngine.Events: events that call the listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
    }

    public abstract class UnityEventBase<TCall> : UnityEventBase where TCall : Delegate
    {
        protected readonly List<TCall> calls = new List<TCall>();
        public void AddListener(TCall call) => calls.Add(call);
        public void RemoveListener(TCall call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => Array.ForEach(calls.ToArray(), c => c());
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => Array.ForEach(calls.ToArray(), c => c(arg0));
    }

    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) => Array.ForEach(calls.ToArray(), c => c(arg0, arg1));
    }
}
