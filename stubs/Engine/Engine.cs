// Stand-in for the engine's player loop: script callbacks found by name, the frame order
// (Start, FixedUpdate, physics, Update, coroutines, end of frame), Instantiate's deep
// copy, destruction and scene loading. The host drives it through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;

        // The live scripts now; a caller going through them checks each again before calling it,
        // as an earlier call may have disabled, deactivated or destroyed it.
        internal static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(IsLive).ToList();
        }
        internal static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.isActiveAndEnabled; }

        static void Each(string method, bool startedOnly)
        {
            foreach (MonoBehaviour b in Live()) if (IsLive(b) && (b.started || !startedOnly)) Call(b, method);
        }

        internal static MethodInfo FindMethod(Type t, string name, object arg = null)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 0 || (p.Length == 1 && (arg == null || p[0].ParameterType.IsInstanceOfType(arg)))) return m;
                }
            }
            return null;
        }

        // Calls a script method; an exception is printed as the engine's console does and the frame goes on.
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (b.destroyed) return;
            MethodInfo m = FindMethod(b.GetType(), name, arg);
            if (m != null) Call(b, m, new[] { arg });
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.enabledCalled && b.go.activeInHierarchy) Enable(b);
        }
        internal static void Enable(MonoBehaviour b) { b.enabledCalled = true; Call(b, "OnEnable"); }
        internal static void Disable(MonoBehaviour b) { b.enabledCalled = false; Call(b, "OnDisable"); }

        internal static void Activate(GameObject g)
        {
            if (building) return;
            foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) Wake(c);
            foreach (Transform t in g.transform.children.ToList()) if (t.gameObject.activeSelf) Activate(t.gameObject);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabledCalled) Disable(b);
                foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true;
            }
            foreach (Transform t in g.transform.children.ToList()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
                if (g.activeInHierarchy) Deactivate(g);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (b.awoken) Call(b, "OnDestroy");
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    if (b.enabledCalled) Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    foreach (Coroutine co in coroutines) if (co.owner == b) co.done = true;
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Instantiate: copies the hierarchy, then points every reference to an object or component
        // inside the original at its copy, then wakes the copy.
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject root = CopyTree(src, map);
            foreach (KeyValuePair<object, object> pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.SetParent(parent, false);
            building = wasBuilding;
            if (root.activeInHierarchy) Activate(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[src] = g;
            map[src.transform] = g.transform;
            g.tag = src.tag; g.layer = src.layer; g.activeSelfValue = src.activeSelfValue;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        // Copies what the engine serializes: public or [SerializeField] fields of scripts and every
        // field of the engine's own components, skipping [NonSerialized] ones.
        static object CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || t == typeof(MonoBehaviour)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, depth));
                }
            }
            return to;
        }

        // References inside the copied tree go to the copies; lists, arrays and serializable classes are copied.
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map != null && map.TryGetValue(v, out object copy)) return copy;
            Type t = v.GetType();
            if (v is Object || v is string || t.IsValueType || v is Delegate || depth > 8) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object o in l) n.Add(Copy(o, map, depth + 1));
                return n;
            }
            if (t.IsSerializable && !(v is IDictionary) || t.Assembly == typeof(Engine).Assembly)
            {
                return CopyFields(v, Activator.CreateInstance(t, true), map, depth + 1);
            }
            // A value of any other type, such as a dictionary or an instance of a class without
            // [Serializable], is shared by reference between the original and the clone here.
            // Unity does not serialize such fields, so its clone keeps the field's initial value.
            return v;
        }

        // One frame of the player loop.
        internal static void Frame()
        {
            Time.Advance();
            // A script that another Start enables gets its Start too before any Update.
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour b in Live()) if (!b.started && b.awoken && IsLive(b)) { b.started = more = true; Call(b, "Start"); }
            }
            // FixedUpdate and the physics step run exactly once per frame here. In Unity they run
            // on a fixed timestep, so they can run zero, one or several times in a frame,
            // depending on how much time has passed.
            Each("FixedUpdate", false);
            Physics.Step();
            Each("Update", true);
            foreach (Coroutine c in coroutines.ToList()) if (c.Ready && c.owner && c.owner.go.activeInHierarchy) c.Step();
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            SceneManagement.SceneManager.LoadPending();
            Application.QuitPending();
        }

        // Runs a scene's builder: its objects wake once all of them are made.
        internal static void Build(Action builder)
        {
            int first = objects.Count;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject g in objects.Skip(first).ToList()) if (g.transform.parent == null && g.activeInHierarchy) Activate(g);
        }
    }
}
