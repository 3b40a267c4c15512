// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component model, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        internal override string GetName() { return (object)m_GameObject == null ? m_Name : m_GameObject.m_Name; }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject == null) m_Name = value;
            else m_GameObject.m_Name = value;
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        [NonSerialized] internal bool m_EnabledCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if ((object)m_GameObject == null || !m_GameObject.IsLive || m_Destroyed) return;
                if (value) Engine.ActivateComponent(this);
                else Engine.DisableComponent(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;

        // Runs up to the first yield now; stops when the object is destroyed or deactivated.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Only the IEnumerator form exists here; Unity also starts and stops coroutines by
            // method name.
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.m_Owner, this)) routine.m_Done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.m_Owner, this) && c.m_Root == routine) c.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        // Calls the parameterless method of that name after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.InvokeEntry { target = this, method = methodName, due = Time.time + time });
        }

        /// <summary>
        /// Unity also has a parameterless CancelInvoke and InvokeRepeating; neither exists here.
        /// </summary>
        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(e => ReferenceEquals(e.target, this) && e.method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_YieldFrame;
        internal int m_YieldTick;
        internal float m_Until;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    // Waits while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until;

        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone exists here; Unity's AsyncOperation also has progress, allowSceneActivation
        /// and a completed event.
        /// </summary>
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class MissingComponentException : SystemException
    {
        public MissingComponentException(string message) : base(message) { }
    }
}
