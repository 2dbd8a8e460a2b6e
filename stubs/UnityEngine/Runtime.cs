// Stand-in for the engine's runtime services: application info, logging, time, screen, touch
// input, resources, attributes and the yield instructions that coroutines wait on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Only these languages exist here, so any other culture reads as Unknown. Unity's enum lists
    /// many more languages.
    /// </summary>
    public enum SystemLanguage { English, German, Japanese, Korean, ChineseSimplified, ChineseTraditional, Russian, Unknown }

    public static class Application
    {
        // The host points this at a folder of its choice.
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

        /// <summary>
        /// These are fixed values here. Unity reports the identifier and version set for the build.
        /// </summary>
        public static string identifier { get { return "com.example.game"; } }
        public static string version { get { return "1.5.9"; } }

        // Read from this machine's culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "ru": return SystemLanguage.Russian;
                    case "zh":
                        return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                            ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "en":
                    case "iv":
                        return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static readonly List<string> openedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // The URL is only recorded and logged. Unity opens it in the device's browser.
            openedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { output("Warning: " + message); }
        public static void LogError(object message) { output("Error: " + message); }
    }

    public static class Time
    {
        public static float time { get { return (float)PlayerLoop.time; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This is read-only and always equals the frame step, 1/60 by default. In Unity it is
        /// settable and defaults to 0.02.
        /// </summary>
        public static float fixedDeltaTime { get { return PlayerLoop.frameStep; } }
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;

        /// <summary>
        /// The safe area is computed once from the starting size, so it does not follow later
        /// changes to width or height.
        /// </summary>
        public static Rect safeArea = new Rect(0, 0, width, height);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The host sets the touches of each frame; touch 0 is mirrored to the mouse.
    public static class Input
    {
        static Touch[] _touches = new Touch[0];
        static Vector3 _mousePosition;

        public static Touch[] touches
        {
            get { return _touches; }
            set
            {
                _touches = value;
                if (value.Length > 0) _mousePosition = value[0].position;
            }
        }

        public static int touchCount { get { return _touches.Length; } }

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _touches.Length > 0 && _touches[0].phase != TouchPhase.Ended && _touches[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _touches.Length > 0 && _touches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _touches.Length > 0 && _touches[0].phase == TouchPhase.Ended;
        }

        // No scroll wheel on a phone.
        public static float GetAxis(string axisName)
        {
            // Any axis name gives 0, even one that is not set up. Unity throws for an axis that is
            // not set up.
            return 0f;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads data files from the Resources folder beside the program.
    public static class Resources
    {
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            foreach (string extension in new[] { ".csv", ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(folder, path + extension);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    // Blank placeholder art: one world unit square.
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// This stays true until Stop is called. In Unity it turns false once the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // Waits while the condition holds (used by tweens' WaitForCompletion).
    internal sealed class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> condition;

        internal WaitWhile(Func<bool> condition)
        {
            this.condition = condition;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object waiting;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }
}
