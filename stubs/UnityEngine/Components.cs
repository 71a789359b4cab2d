// Stand-in for the Unity engine (UnityEngine): rendering, physics, animation and audio types; inert, keeping what is set.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float depth;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
        public float far { get { return farClipPlane; } set { farClipPlane = value; } }

        public static Camera main
        {
            get
            {
                // This stub takes the first enabled camera on an active object, whatever its tag,
                // unlike Unity, which looks only at cameras tagged MainCamera.
                foreach (GameObject go in GameObject.s_All)
                {
                    Camera c = go.activeInHierarchy ? (Camera)go.Peek(typeof(Camera)) : null;
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // Orthographic mapping around the camera position.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // This stub ignores camera rotation and whether the camera is orthographic, unlike
            // Unity, which maps through the camera's full view and projection.
            Vector3 d = position - transform.position;
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            return new Vector3(d.x / w + 0.5f, d.y / h + 0.5f, d.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize * 2f, w = h * Screen.width / Screen.height;
            Vector3 d = new Vector3((position.x / Screen.width - 0.5f) * w, (position.y / Screen.height - 0.5f) * h, position.z);
            return transform.position + d;
        }
    }

    public class Renderer : Component
    {
        Material[] m_Materials;

        public Material material
        {
            // This stub gives back the stored material itself, unlike Unity, where reading
            // material gives this renderer its own copy.
            get { return materials[0]; }
            set { m_Materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                if (m_Materials == null || m_Materials.Length == 0)
                {
                    m_Materials = new[] { new Material((Shader)null) };
                }
                return m_Materials;
            }
            set { m_Materials = value; }
        }

        internal override void OnCloned()
        {
            m_Materials = m_Materials == null ? null : (Material[])m_Materials.Clone();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Mesh m_Mesh;

        public SkinQuality quality { get; set; }
        public Mesh sharedMesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        Color m_Start, m_End;
        float m_StartWidth, m_EndWidth;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref m_Positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            m_Start = start;
            m_End = end;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            m_Positions = (Vector3[])m_Positions.Clone();
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color
        {
            get { object c; return m_Properties.TryGetValue("_Color", out c) ? (Color)c : Color.white; }
            set { m_Properties["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Texture GetTexture(string propertyName)
        {
            object t;
            return m_Properties.TryGetValue(propertyName, out t) ? t as Texture : null;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Properties[propertyName] = texture;
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Properties[propertyName] = color;
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            m_Properties[propertyName] = vector;
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> p in mat.m_Properties)
            {
                m_Properties[p.Key] = p.Value;
            }
        }

        internal override Object CloneAsset()
        {
            return new Material(this) { name = name, renderQueue = renderQueue };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            // In this stub, an unknown name makes a new shader, unlike Unity, where Find gives
            // null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                s_Shaders[name] = s;
            }
            return s;
        }

        public static void WarmupAllShaders()
        {
        }
    }

    public class Texture : Object
    {
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture2D : Texture
    {
        readonly int m_Width, m_Height;
        readonly Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        // Nothing is rendered, so the screen reads back blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
    }

    public enum SkinQuality
    {
        Bone4 = 4,
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
    }

    public class TrackedReference
    {
        internal bool m_Valid = true;

        static bool IsNull(TrackedReference r)
        {
            return ReferenceEquals(r, null) || !r.m_Valid;
        }

        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y)
        {
            return !(x == y);
        }

        public static implicit operator bool(TrackedReference r)
        {
            return !IsNull(r);
        }

        public override bool Equals(object o)
        {
            return o is TrackedReference ? this == (TrackedReference)o : o == null && !m_Valid;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class AnimationClip : Object
    {
    }

    // No clip data is present, so every clip has length 0 and playing ends at once.
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            speed = 1f;
        }

        public string name { get; private set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return 0f; } }
        public float speed { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> m_States = new List<AnimationState>();

        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                // In this stub, a name with no state adds a new one, unlike Unity, whose indexer
                // gives null for a clip that is not there.
                var added = new AnimationState(name, new AnimationClip { name = name });
                m_States.Add(added);
                return added;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(newName, clip));
        }

        public void RemoveClip(AnimationClip clip)
        {
            foreach (AnimationState s in m_States.ToArray())
            {
                if (s.clip == clip)
                {
                    s.m_Valid = false;
                    m_States.Remove(s);
                }
            }
        }

        public bool Play()
        {
            return m_States.Count > 0;
        }

        public bool Play(string animation)
        {
            // This stub always returns true, even for a name with no clip, unlike Unity, whose
            // Play returns false when it cannot play.
            this[animation].time = 0f;
            return true;
        }

        public bool IsPlaying(string name)
        {
            // This stub always returns false, unlike Unity, which reports whether the named
            // animation is running.
            return false;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Blend(string animation)
        {
            Play(animation);
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return this[animation];
        }

        public AnimationState PlayQueued(string animation)
        {
            return this[animation];
        }

        public void Rewind(string name)
        {
            this[name].time = 0f;
        }

        public void Sample()
        {
        }

        public void Stop()
        {
        }

        internal override void OnCloned()
        {
            var states = new List<AnimationState>();
            foreach (AnimationState s in m_States)
            {
                states.Add(new AnimationState(s.name, s.clip) { speed = s.speed, time = s.time, wrapMode = s.wrapMode });
            }
            m_States = states;
        }
    }

    public class AudioClip : Object
    {
    }

    // No sound is produced; a clip has no length, so playback is over as soon as it starts.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get { return false; } }

        public void Play()
        {
            time = 0f;
        }

        public void Pause()
        {
        }

        public void Stop()
        {
            time = 0f;
        }
    }
}
