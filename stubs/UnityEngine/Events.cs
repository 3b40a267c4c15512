// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A call set up in the editor (a prefab's `Button.onClick = ./Path:Component.Method`): kept through
    // RemoveAllListeners, as Unity keeps it, and invoked before the listeners added by code.
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
    }

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        internal void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null) continue;
                System.Reflection.MethodInfo m = call.m_Target.GetType().GetMethod(call.m_MethodName,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                // Only the target's instance method of that name is looked up, and it gets the
                // event's arguments only when its parameter count matches, whereas Unity keeps
                // each persistent call's argument mode and stored arguments.
                m.Invoke(call.m_Target, m.GetParameters().Length == args.Length ? args : null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }

        // Listeners added or removed meanwhile count from the next Invoke.
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (Delegate d in m_Listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_Listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate d in m_Listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
