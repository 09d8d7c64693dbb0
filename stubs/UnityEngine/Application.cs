// Stand-in for the Unity engine (UnityEngine): Application (the platform from GAME_PLATFORM, the
// desktop player when unset; the system language from the machine's UI culture), Debug, Input (state
// set by the host), and the Java bridge classes, which hand out the current activity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        // GAME_DATA_PATH, else ~/.local/share/game-save; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share/game-save");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // GAME_PLATFORM: Android, IPhonePlayer or OSXPlayer; else LinuxPlayer.
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform platform;
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), true, out platform) ? platform : RuntimePlatform.LinuxPlayer;
            }
        }

        // The language of the UI culture (from LANG), e.g. fr_FR.UTF-8 gives French; Unknown if none.
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent != culture && !string.IsNullOrEmpty(culture.Parent.Name))
                {
                    culture = culture.Parent;
                }
                SystemLanguage language;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }
        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Error.WriteLine("[Error] " + message);
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static bool s_touch;
        private static HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_keysReleased = new HashSet<KeyCode>();

        // Host: a finger down or up; GetMouseButton(0) and touchCount follow it.
        public static void SetTouch(bool down) => s_touch = down;

        // Host: GetKeyUp(key) is true during the next frame's Updates only.
        public static void ReleaseKey(KeyCode key) => s_keysReleased.Add(key);

        public static bool GetMouseButton(int button) => button == 0 && s_touch;
        public static int touchCount => s_touch ? 1 : 0;
        public static bool GetKeyUp(KeyCode key) => s_keysUp.Contains(key);

        internal static void BeginFrame()
        {
            s_keysUp = s_keysReleased;
            s_keysReleased = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            s_keysUp.Clear();
        }

        internal static void Clear()
        {
            s_touch = false;
            s_keysUp.Clear();
            s_keysReleased.Clear();
        }
    }

    // UnityPlayer.currentActivity is the game's activity; its moveTaskToBack sends the app to the
    // background. Other fields and methods give the type's default.
    public class AndroidJavaObject
    {
        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = _className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
                ? new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity") : null;
            return value is T ? (T)value : default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object value = null;
            if (_className == "com.unity3d.player.UnityPlayerActivity" && methodName == "moveTaskToBack")
            {
                Engine.SetPaused(true);
                value = true;
            }
            return value is T ? (T)value : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
