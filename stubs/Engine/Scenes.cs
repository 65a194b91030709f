// Stand-in for the engine's scene manager (UnityEngine.SceneManagement): scenes are builders that
// the host registers with a build index; a load happens at the end of the frame, removing every
// object not kept by DontDestroyOnLoad before the new scene's builder runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static Scene active;
        static int? pending;

        internal static void Register(int index, string name, Action builder) { scenes[index] = new KeyValuePair<string, Action>(name, builder); }

        public static Scene GetActiveScene() { return active; }
        // A scene is found by name only while it is loaded.
        public static Scene GetSceneByName(string name) { return active.name == name ? active : new Scene(); }

        public static void LoadScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex)) { Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded"); return; }
            pending = buildIndex;
        }
        public static void LoadScene(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) { pending = s.Key; return; }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            foreach (GameObject g in Engine.objects.ToList()) if (g.transform.parent == null && !g.keptOnLoad) Engine.DestroyNow(g);
            active = new Scene { name = scenes[index].Key };
            Engine.Build(scenes[index].Value);
        }
    }
}
