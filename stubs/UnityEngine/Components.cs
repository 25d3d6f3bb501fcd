// Stand-in for Unity's data-only components and assets (camera, meshes, renderers, materials,
// textures, sprites, particles, audio). Nothing is rendered or heard: they keep their values, and
// AudioSource prints one line per Play.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Color[] m_Colors = new Color[0];
        [SerializeField] Vector2[] m_UV = new Vector2[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public int vertexCount { get { return m_Vertices.Length; } }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            // Any length is kept here; Unity rejects, with an error, an array whose length differs
            // from vertexCount.
            set { m_Colors = (Color[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = (Vector2[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped, while Unity's Texture2D keeps them as width and height.
        /// </summary>
        public Texture2D(int i_Width, int i_Height)
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_SharedMaterial;

        /// <summary>
        /// A blank material until one is set.
        /// </summary>
        public Material sharedMaterial
        {
            // Unity gives null for a renderer with no material set; here a blank one is made and
            // kept.
            get { return m_SharedMaterial ?? (m_SharedMaterial = new Material()); }
            set { m_SharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D i_Texture, Rect i_Rect, Vector2 i_Pivot, float i_PixelsPerUnit)
        {
            // Texture and pivot are dropped, so this sprite has neither, unlike one made by
            // Unity's Sprite.Create.
            return new Sprite { rect = i_Rect, pixelsPerUnit = i_PixelsPerUnit };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    /// <summary>
    /// Emits nothing; main and emission write through to the system, as Unity's modules do. It is alive
    /// from when its object turns active until its duration passes (always, when looping).
    /// </summary>
    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] float m_Duration = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] MinMaxCurve m_RateOverTime = 10f;
        [NonSerialized] float m_ActivatedTime = float.NegativeInfinity;

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public bool IsAlive(bool i_WithChildren)
        {
            // i_WithChildren is ignored and no particles are counted; Unity's IsAlive looks at
            // live particles and, when asked, at child systems.
            return gameObject.activeInHierarchy && (m_Loop || Time.time - m_ActivatedTime < m_Duration);
        }

        internal override void OnActivated()
        {
            m_ActivatedTime = Time.time;
        }

        public struct MinMaxCurve
        {
            public float constant;
            public float constantMin;
            public float constantMax;

            public static implicit operator MinMaxCurve(float i_Value)
            {
                return new MinMaxCurve { constant = i_Value, constantMin = i_Value, constantMax = i_Value };
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public static implicit operator MinMaxGradient(Color i_Color)
            {
                return new MinMaxGradient { color = i_Color };
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem i_System)
            {
                m_System = i_System;
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value.color; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_System.m_StartSpeed; }
                set { m_System.m_StartSpeed = value; }
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem i_System)
            {
                m_System = i_System;
            }

            public MinMaxCurve rateOverTime
            {
                get { return m_System.m_RateOverTime; }
                set { m_System.m_RateOverTime = value; }
            }
        }
    }

    /// <summary>
    /// A placeholder clip: a name and a length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float spatialBlend;
        [NonSerialized] float m_PlayEndTime = float.NegativeInfinity;

        /// <summary>
        /// Until Stop or Pause or, when not looping, until the clip's length has passed.
        /// </summary>
        public bool isPlaying
        {
            get { return Time.realtimeSinceStartup < m_PlayEndTime; }
        }

        public void Play()
        {
            m_PlayEndTime = loop ? float.PositiveInfinity : Time.realtimeSinceStartup + (clip != null ? clip.length : 0f);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[audio] {0} volume {1:0.###}", clip != null ? clip.name : "none", volume));
        }

        public void Stop()
        {
            m_PlayEndTime = float.NegativeInfinity;
        }

        public void Pause()
        {
            // Pause ends play as Stop does; in Unity a paused source keeps its place, and UnPause
            // resumes it.
            Stop();
        }
    }
}
