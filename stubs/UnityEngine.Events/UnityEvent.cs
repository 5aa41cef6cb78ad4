// Stand-in for UnityEngine.Events.UnityEvent and UnityEvent<T0>: the persistent calls a prefab or scene wires (copied by
// Instantiate, targets remapped to the clone), then runtime listeners, invoked in order of adding.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;

        /// <summary>
        /// Only an instance method with no parameters is looked up by name. If no such method is
        /// found, nothing runs and nothing is logged.
        /// </summary>
        internal void Invoke()
        {
            if (target == null) return;
            target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(target, null);
        }
    }

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke();
            foreach (var call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>
        /// This event holds no persistent calls, only runtime listeners.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (var call in listeners.ToArray()) call(arg0);
        }
    }
}
