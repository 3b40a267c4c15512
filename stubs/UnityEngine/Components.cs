// Stand-in for UnityEngine's rendering, audio and animation components (Canvas, CanvasGroup, Renderer, Animator,
// AudioSource, ParticleSystem, Cloth, SphereCollider): plain state that the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        internal int m_SortingOrder;
        internal bool m_OverrideSorting;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }
    }

    // Player.Click honours blocksRaycasts and interactable of the groups above a button.
    public sealed class CanvasGroup : Behaviour
    {
        internal bool m_Interactable = true;
        internal bool m_BlocksRaycasts = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }

    public class Renderer : Component
    {
        internal int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    // Keeps the triggers and bools it is given; a trigger stays set (nothing consumes it here).
    public class Animator : Behaviour
    {
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) { m_Triggers.Add(name); }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }

        // For tests: whether SetTrigger(name) was called.
        public bool HasTrigger(string name) { return m_Triggers.Contains(name); }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    // Plays nothing: isPlaying is true after Play.
    public sealed class AudioSource : AudioBehaviour
    {
        internal AudioClip m_Clip;
        internal bool m_Loop;
        internal float m_Pitch = 1;
        internal float m_Volume = 1;
        [NonSerialized] bool m_Playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0, 1); }
        }

        public bool isPlaying { get { return m_Playing; } }

        // No sound here: a play or a stop is one log line.
        public void Play()
        {
            m_Playing = true;
            Debug.Log("AudioSource " + name + " plays " + (m_Clip != null ? m_Clip.name : "nothing") + (m_Loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (m_Playing) Debug.Log("AudioSource " + name + " stops");
            m_Playing = false;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            internal float m_Constant;

            public MinMaxCurve(float constant) { m_Constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // A view onto its system: setting through a copy changes the system.
        public struct EmissionModule
        {
            internal ParticleSystem m_System;

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }
        }

        internal MinMaxCurve m_RateOverTime = new MinMaxCurve(10);
        [NonSerialized] internal bool m_Playing;
        [NonSerialized] internal float m_Time;

        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }

        /// <summary>
        /// Only sets a flag: no particles are emitted or counted, unlike Unity.
        /// </summary>
        public void Play() { m_Playing = true; }

        /// <summary>
        /// Adds t to the stored time, or sets the time to t on restart, and ignores withChildren;
        /// the playing flag stays as it was, whereas Unity pauses the system after simulating.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            m_Time = restart ? t : m_Time + t;
        }
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
    }

    [Serializable]
    public struct ClothSphereColliderPair
    {
        public SphereCollider first { get; set; }
    }

    public sealed class Cloth : Component
    {
        internal ClothSphereColliderPair[] m_SphereColliders = new ClothSphereColliderPair[0];

        public ClothSphereColliderPair[] sphereColliders
        {
            get { return m_SphereColliders; }
            set { m_SphereColliders = value; }
        }
    }
}
