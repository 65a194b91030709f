// Stand-in for the engine's runtime services: Time, Input, Application, Debug, Resources and the
// small surface through which a host (the example, the tests) drives the engine: Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // What the host may do: register scenes, start, run frames, press keys, hold axes.
    public static class Host
    {
        public static void RegisterScene(int buildIndex, string name, Action builder) { SceneManagement.SceneManager.Register(buildIndex, name, builder); }

        // Forgets every object and loads the scene with this build index.
        public static void Start(int buildIndex)
        {
            foreach (GameObject g in Engine.objects.ToList()) Engine.DestroyNow(g);
            Engine.coroutines.Clear();
            Time.Reset();
            Random.InitState(0);
            Input.down.Clear();
            Input.axes.Clear();
            Application.quitting = Application.hasQuit = false;
            SceneManagement.SceneManager.LoadScene(buildIndex);
            Engine.EndOfFrame();
        }

        public static void Frame() { Engine.Frame(); }
        public static void PressKey(KeyCode key) { Input.down.Add(key); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        // True once the game has quit and no script cancelled it.
        public static bool HasQuit { get { return Application.hasQuit; } }
    }

    public static class Time
    {
        public const float Step = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        internal static void Advance() { deltaTime = Step; time += deltaTime; unscaledTime += Step; }
        internal static void Reset() { deltaTime = time = unscaledTime = 0f; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static void EndFrame() { down.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        // Key names as the engine spells them: "c", "return", "escape", "joystick button 7"...
        public static bool GetKeyDown(string name) { return down.Any(k => KeyName(k) == name.ToLowerInvariant()); }
        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        static string KeyName(KeyCode k)
        {
            string s = k.ToString();
            if (s.StartsWith("JoystickButton")) return "joystick button " + s.Substring(14);
            if (s.StartsWith("Joystick") && s.Contains("Button")) return "joystick " + s.Substring(8, 1) + " button " + s.Substring(s.IndexOf("Button") + 6);
            if (s.StartsWith("Alpha")) return s.Substring(5);
            if (s.StartsWith("Keypad") && s.Length == 7) return "[" + s.Substring(6) + "]";
            if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
            return s.ToLowerInvariant();
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7
    }

    public static class Application
    {
        internal static bool quitting, hasQuit;
        static bool cancelled;
        // A folder named Data in the current directory, as the player's data folder beside its executable.
        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data").Replace('\\', '/'); } }
        public static void Quit() { quitting = true; }
        public static void CancelQuit() { cancelled = true; }

        // At the end of the frame every live script hears OnApplicationQuit; the game stops unless one cancelled.
        internal static void QuitPending()
        {
            if (!quitting) return;
            quitting = false;
            cancelled = false;
            foreach (MonoBehaviour b in Engine.Live().ToList()) Engine.Call(b, "OnApplicationQuit");
            if (!cancelled) hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace); }
    }

    public static class Resources
    {
        // A blank placeholder asset named after its path.
        public static T Load<T>(string path) where T : Object
        {
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
