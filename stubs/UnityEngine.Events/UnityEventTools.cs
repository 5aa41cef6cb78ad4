// Stand-in for UnityEditor.Events.UnityEventTools: the editor's wiring of a persistent listener (a Button's onClick
// calling a method of an object in the prefab or scene), which Instantiate copies with the object remapped.
using System;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            if (call.Target is not UnityEngine.Object target) throw new ArgumentException("A persistent listener's target must be a Unity object.");
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }
    }
}
