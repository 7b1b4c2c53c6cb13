// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour with coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool m_Awoken;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Awoken && gameObject.activeInHierarchy && this is MonoBehaviour behaviour)
                {
                    EngineLoop.Send(behaviour, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine coroutine = new Coroutine(_routine, this);
            m_Coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_Coroutines)
            {
                coroutine.m_Done = true;
            }
            m_Coroutines.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float _seconds)
        {
            m_Seconds = _seconds;
        }
    }

    /// <summary>
    /// A running routine: resumed once a frame after Update, or when its wait is over.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private IEnumerator m_Routine;
        private MonoBehaviour m_Owner;
        private float m_WaitUntil;
        private WWW m_WaitFor;
        private int m_ResumedFrame;
        internal bool m_Done;

        internal Coroutine(IEnumerator _routine, MonoBehaviour _owner)
        {
            m_Routine = _routine;
            m_Owner = _owner;
            EngineLoop.Coroutines.Add(this);
        }

        internal void Tick()
        {
            if (!m_Done && m_ResumedFrame != Time.frameCount && Time.time >= m_WaitUntil && (m_WaitFor == null || m_WaitFor.isDone))
            {
                Resume();
            }
        }

        internal void Resume()
        {
            m_ResumedFrame = Time.frameCount;
            m_WaitFor = null;
            bool running = false;
            EngineLoop.Guard(() => running = m_Routine.MoveNext());
            if (!running || !m_Owner)
            {
                m_Done = true;
                m_Owner.m_Coroutines.Remove(this);
                return;
            }
            if (m_Routine.Current is WaitForSeconds wait)
            {
                m_WaitUntil = Time.time + wait.m_Seconds;
            }
            m_WaitFor = m_Routine.Current as WWW;
        }
    }
}
