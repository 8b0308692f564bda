// Stand-in for the Unity engine: rendering, audio, animation, camera and 2D physics components; they keep their state, nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

    public class Texture : Object
    {
        [SerializeField] protected int w, h;
        public int width => w;
        public int height => h;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    /// <summary>Keeps real pixels; y counts from the bottom row.</summary>
    public class Texture2D : Texture
    {
        [SerializeField] Color[] pixels = new Color[0];
        Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = width; h = height;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || x + bw > w || y + bh > h) throw new ArgumentException("Texture rectangle is out of bounds");
            var r = new Color[bw * bh];
            for (int j = 0; j < bh; j++) Array.Copy(pixels, (y + j) * w + x, r, j * bw, bw);
            return r;
        }
        public void SetPixels(Color[] c) => SetPixels(0, 0, w, h, c);
        public void SetPixels(int x, int y, int bw, int bh, Color[] c)
        {
            if (x < 0 || y < 0 || x + bw > w || y + bh > h || c.Length < bw * bh) throw new ArgumentException("Texture rectangle is out of bounds");
            for (int j = 0; j < bh; j++) Array.Copy(c, j * bw, pixels, (y + j) * w + x, bw);
        }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Font : Object { public static event Action<Font> textureRebuilt; }
    public class AudioClip : Object { public float length; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Keeps the clip and whether it plays; with playOnAwake it starts when its object becomes active.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = clip != null;
        public void Pause() => playing = false;

        /// <summary>Plays the clip on a new "One shot audio" object at p, destroyed when the clip has played.</summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 p)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = p;
            var source = g.AddComponent<AudioSource>();
            source.clip = c;
            source.Play();
            Destroy(g, c.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>A blank clip: what the editor's animation asset holds, less the art. It plays while the bool named by
    /// <see cref="condition"/> is true (none: whenever its Animator is enabled); its name is then the current state.</summary>
    public class AnimationClip : Object
    {
        public string condition;
        public float length;
        public bool isLooping;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>At its time in the clip, functionName is sent to the scripts of the Animator's object, with the
    /// parameter that fits the method's one argument, if it takes one.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
        public int intParameter;
        public string stringParameter;
    }

    /// <summary>Keeps parameter values and plays its clips: the first whose bool is true, else the one with none.
    /// The host may set a state by hand where no bool leads to it.</summary>
    public class Animator : Behaviour
    {
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] internal string state = "";
        [NonSerialized] AnimationClip playing;
        [NonSerialized] float clipTime;
        [NonSerialized] readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetBool(string n, bool v) => values[n] = v;
        public bool GetBool(string n) => values.TryGetValue(n, out var v) && v is bool b && b;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };

        /// <summary>One frame of play: switches clip when the bools say so, advances it and fires the events it passes.</summary>
        internal void Tick(float dt)
        {
            if (!isActiveAndEnabled) { playing = null; return; }
            AnimationClip next = playing != null && playing.condition != null && GetBool(playing.condition) ? playing
                : clips.FirstOrDefault(c => c.condition != null && GetBool(c.condition)) ?? clips.FirstOrDefault(c => c.condition == null);
            if (next != playing)
            {
                playing = next;
                clipTime = 0;
                if (next == null) { state = ""; return; }
                state = next.name;
                Fire(-1, 0);
            }
            if (playing == null) return;
            float from = clipTime;
            clipTime += dt;
            if (!playing.isLooping) { Fire(from, Math.Min(clipTime, playing.length)); clipTime = Math.Min(clipTime, playing.length); return; }
            while (playing.length > 0 && clipTime >= playing.length && isActiveAndEnabled)
            {
                Fire(from, playing.length);
                from = -1;
                clipTime -= playing.length;
            }
            Fire(from, clipTime);
        }

        /// <summary>Sends the events whose time lies in (from, to].</summary>
        void Fire(float from, float to)
        {
            AnimationClip clip = playing;
            if (from >= to) return;
            foreach (AnimationEvent e in clip.events)
                if (e.time > from && e.time <= to && playing == clip && !destroyed) Engine.SendEvent(gameObject, e);
        }
    }

    /// <summary>Orthographic: the screen maps onto 2*orthographicSize world units of height round the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => Engine.SceneGameObjects().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float UnitsPerPixel => 2 * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z + c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        /// <summary>Linear drag: each fixed step the velocity shrinks by 1 / (1 + step * drag).</summary>
        public float drag;
        /// <summary>Changes the velocity by force / mass over one fixed step.</summary>
        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    /// <summary>Plain shapes: box, circle, and a polygon as the bounds of its points.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual Rect WorldBounds()
        {
            Vector3 s = transform.lossyScale; Vector2 c = Center;
            return new Rect(c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, Math.Abs(s.x), Math.Abs(s.y));
        }
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return Vector2.Distance(ca.Center, cb.Center) <= ca.WorldRadius + cb.WorldRadius;
            if (a is CircleCollider2D c1) return CircleBox(c1, b.WorldBounds());
            if (b is CircleCollider2D c2) return CircleBox(c2, a.WorldBounds());
            return a.WorldBounds().Overlaps(b.WorldBounds());
        }
        static bool CircleBox(CircleCollider2D c, Rect r)
        {
            Vector2 p = c.Center;
            Vector2 q = new Vector2(Mathf.Clamp(p.x, r.xMin, r.xMax), Mathf.Clamp(p.y, r.yMin, r.yMax));
            return Vector2.Distance(p, q) <= c.WorldRadius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Rect WorldBounds()
        {
            Vector3 s = transform.lossyScale; Vector2 c = Center;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(c.x - w / 2, c.y - h / 2, w, h);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Rect WorldBounds() { Vector2 c = Center; float r = WorldRadius; return new Rect(c.x - r, c.y - r, 2 * r, 2 * r); }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Rect WorldBounds()
        {
            Vector2[] w = points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
            float x0 = w.Min(p => p.x), y0 = w.Min(p => p.y);
            return new Rect(x0, y0, w.Max(p => p.x) - x0, w.Max(p => p.y) - y0);
        }
    }

    /// <summary>OnGUI is never called: there is no renderer.</summary>
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect r, string text, GUIStyle style) { }
    }
    public class GUISkin : Object { public GUIStyle label = new GUIStyle(); public Font font; }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public Font font;
        public Vector2 CalcSize(GUIContent c) => new Vector2(c.text.Length * (fontSize > 0 ? fontSize : 12) * 0.6f, fontSize > 0 ? fontSize : 12);
    }
    public class GUIContent { public string text; public GUIContent(string text) { this.text = text; } }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
