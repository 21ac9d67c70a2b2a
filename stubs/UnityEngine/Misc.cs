// Stand-in for smaller UnityEngine types (Unity is not available here): Debug, Time, Application,
// Input/Touch, Camera, Collider2D, CanvasGroup, AudioSource, AudioClip, Sprite, Texture2D, Material,
// TextAsset, ScriptableObject, UnityException and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Log calls only append their text to this list, with a "Warning: " or "Error: " prefix,
        /// instead of writing to the Console; the context arguments are ignored.
        /// </summary>
        public static List<string> Messages = new List<string>();

        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Messages.Add(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Messages.Add("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Messages.Add("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)SceneLoop.clock;
        public static float unscaledTime => (float)SceneLoop.realClock;
    }

    public static class Application
    {
        static string data, persistent;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Unity's data paths are read-only player folders; here both can be set and default to the
        /// current working directory.
        /// </summary>
        public static string dataPath
        {
            get => data ?? Directory.GetCurrentDirectory();
            set => data = value;
        }

        public static string persistentDataPath
        {
            get => persistent ?? Directory.GetCurrentDirectory();
            set => persistent = value;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Touches come only from what a caller assigns, and each one carries just a position.
        /// </summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in SceneLoop.SceneObjects)
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }
        /// <summary>
        /// No audio plays and clips have no length, so unlike Unity a non-looping clip counts as
        /// playing until Stop.
        /// </summary>
        public bool isPlaying => playing && clip != null && isActiveAndEnabled;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
        }

        public void Stop() => playing = false;

        /// <summary>
        /// Only records the clip and volume scale; Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
        }
    }

    public sealed class AudioClip : Object { }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        public int width, height;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only runs the constructor; Unity also calls Awake and OnEnable on the new object.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() : this(8f) { }
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}

namespace UnityEngine.SceneManagement
{
    internal class SceneManagementNamespace { }
}

namespace UnityEngine.SocialPlatforms
{
    internal class SocialPlatformsNamespace { }
}
