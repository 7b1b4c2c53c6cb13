// Stand-in for the Unity engine's drawing and sound components: they keep their state; nothing is
// drawn or heard.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Matrix4x4 projectionMatrix;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public int renderQueue = 2000;

        public Material(string _name)
        {
            name = _name;
        }

        public Material(Material _source)
        {
            name = _source.name;
            color = _source.color;
            shader = _source.shader;
            renderQueue = _source.renderQueue;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_SharedMaterials = new Material[0];
        private bool m_Instanced;

        /// <summary>
        /// The first read gives this renderer its own copies, as the engine does.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_SharedMaterials = System.Array.ConvertAll(m_SharedMaterials, m => new Material(m));
                    m_Instanced = true;
                }
                return m_SharedMaterials;
            }
            set { m_SharedMaterials = value; }
        }

        public Material material
        {
            get { return materials[0]; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterials[0]; }
        }

        public Material[] sharedMaterials
        {
            get { return m_SharedMaterials; }
        }

        public Bounds bounds
        {
            get
            {
                BoxCollider box = GetComponent<BoxCollider>();
                // Unity takes a renderer's bounds from its mesh, not from a collider.
                return box != null ? box.bounds : new Bounds(transform.position, transform.lossyScale);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public Color m_StartColor = Color.white;

        public MainModule main
        {
            get { return new MainModule { m_System = this }; }
        }

        public struct MainModule
        {
            internal ParticleSystem m_System;

            public Color startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;
        public float pitch = 1;

        /// <summary>
        /// Nothing plays here, and time never advances. Unity starts playback and moves time
        /// forward.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
