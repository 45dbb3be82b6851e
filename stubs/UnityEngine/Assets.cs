// Stand-in for the Unity engine (no engine here): assets (blank placeholders for art), renderers, camera,
// 2D physics and the other components the game touches. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.name = type.Name;
            return o;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
        /// <summary>
        /// Here the bytes are the UTF-8 encoding of text, whereas Unity returns the asset's raw
        /// file bytes.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Keeps the image bytes it is given; encoding gives them back.</summary>
    public class Texture2D : Texture
    {
        byte[] data = new byte[0];

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Only keeps the bytes, with no decoding and no change to width or height, whereas Unity
        /// decodes PNG or JPG data and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] bytes)
        {
            if (bytes == null)
                return false;
            data = bytes;
            return true;
        }

        /// <summary>
        /// Returns the bytes last passed to LoadImage unchanged, whereas Unity encodes the
        /// texture's pixels as JPG.
        /// </summary>
        public byte[] EncodeToJPG() { return data; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, name = texture?.name };
        }
    }

    public class AudioClip : Object { }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }
        /// <summary>
        /// Copies only color, whereas Unity copies every property of the source material.
        /// </summary>
        public Material(Material source) { color = source.color; }
        public Color color { get; set; } = Color.white;
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
        public int fontSize { get; set; }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    /// <summary>The immediate-mode GUI: nothing is drawn; fields return their input and buttons are not pressed.</summary>
    public static class GUI
    {
        static string nextControl = "";
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
        public static string TextField(Rect position, string text) { return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { return text; }
        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return password; }
        public static void SetNextControlName(string name) { nextControl = name; }
        /// <summary>
        /// Always empty, even after SetNextControlName, whereas Unity gives the name of the control
        /// with keyboard focus.
        /// </summary>
        public static string GetNameOfFocusedControl() { return ""; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Renderer : Component
    {
        Material own;
        bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public Material sharedMaterial { get; set; } = new Material();
        public Material material { get { return own ?? (own = new Material(sharedMaterial)); } set { own = value; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>
        /// Centred on the transform's position and sized by its world scale, whereas Unity bounds
        /// the rendered mesh or sprite in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A text in the world (with the MeshRenderer Unity requires beside it); the screen command prints it.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; } = new Font();
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
    }

    public class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
        public Material material { get; set; } = new Material();
    }

    public class Animator : Behaviour
    {
        public string current { get; private set; }
        public void Play(string stateName) { current = stateName; }
        public void StopPlayback() { current = null; }
    }

    public class Animation : Behaviour
    {
        public void CrossFade(string animation) { }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AnimationCurve
    {
        readonly List<Vector2> keys = new List<Vector2>();

        public void AddKey(float time, float value) { keys.Add(new Vector2(time, value)); keys.Sort((a, b) => a.x.CompareTo(b.x)); }

        /// <summary>Linear between the keys.</summary>
        public float Evaluate(float time)
        {
            if (keys.Count == 0)
                return 0f;
            if (time <= keys[0].x)
                return keys[0].y;
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys[i].x)
                    return Mathf.Lerp(keys[i - 1].y, keys[i].y, (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x));
            return keys[keys.Count - 1].y;
        }
    }

    /// <summary>An orthographic view of the world on the screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>();
                // Falls back to any camera when none is tagged MainCamera, whereas Unity returns
                // null then.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Setting aspect is ignored, whereas in Unity it overrides the camera's aspect ratio.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        internal virtual bool Contains(Vector2 p) { return false; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool Contains(Vector2 p)
        {
            var c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            return ((Vector2)(p - (Vector2)c)).magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider on an active object that holds the ray's origin point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var hit = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && c.Contains(origin));
            return new RaycastHit2D { collider = hit, point = origin };
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 480 by 800 pixels and 160 dpi, whereas Unity reports the actual
        /// display.
        /// </summary>
        public static int width { get { return 480; } }
        public static int height { get { return 800; } }
        public static float dpi { get { return 160f; } }
    }
}
