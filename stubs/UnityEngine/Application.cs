// Stand-in for the Unity engine (UnityEngine): Application (a desktop player), Debug, Input (state
// set by the host), and the Java bridge classes that nothing reaches off Android.
using System;
using System.Collections.Generic;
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

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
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

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName) => default(T);
        public T Call<T>(string methodName, params object[] args) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
