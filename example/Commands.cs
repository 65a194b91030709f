/*
 * Turns typed text lines into game input and frames. Boot registers the four scenes and starts
 * build index 0. Run strips a '#' comment, splits the line into words and hands them to Execute,
 * which dispatches on the first word. Most commands act on an object found by a slash-separated
 * path from a root object, then run one or more frames through Frames so the game's scripts see
 * the change. Frames paces each frame against Clock when it is set. Bad input is reported on the
 * console with a "!" prefix, and any other exception goes to Debug.LogException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ReflexVR.Example
{
    /// <summary>
    /// The engine's part: registers the scenes, loads build index 0, and turns typed lines into
    /// frames and input, as the player and its user would.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Numbers typed in commands are parsed with the invariant culture, so "0.5" reads with a
        /// dot whatever the machine's culture is.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Boot()
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "French";
            // Every scene registers its builder before Host.Start, so index 0 and the later scene
            // loads can find it.
            MenuScene.Register();
            SessionScene.Register();
            StroopScene.Register();
            BalloonsScene.Register();
            Host.Start(0);
        }

        /// <summary>Set by the start: each frame then runs no sooner than its time on this clock, as the engine's frames run in real time.</summary>
        public static System.Diagnostics.Stopwatch Clock;
        /// <summary>
        /// The Clock time, in seconds, before which the next frame may not run; it carries over
        /// between calls so pacing continues from one command to the next.
        /// </summary>
        static double due;

        /// <summary>
        /// Runs up to count frames and stops early once Host.HasQuit is set; a count of zero or
        /// less runs none.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Host.HasQuit; i++)
            {
                // Without Clock, frames run back to back. With it, and a step s, if due was 1.00
                // but the clock already reads 1.50 after waiting for input, due becomes 1.50 and
                // the frame runs at once; the next one waits until 1.50 + s.
                if (Clock != null)
                {
                    // Input that came late starts the count again from now, rather than racing to catch up.
                    due = Math.Max(due + Time.Step, Clock.Elapsed.TotalSeconds);
                    while (Clock.Elapsed.TotalSeconds < due) Thread.Sleep(1);
                }
                Host.Frame();
            }
        }

        /// <summary>Runs one line; false once the game has quit.</summary>
        public static bool Run(string line)
        {
            // Everything from the first '#' on is dropped, so "wait 1 # pause" runs "wait 1" and a
            // line holding only a comment is empty.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps left by runs of spaces, so w holds only words.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // An empty line runs nothing but still reports whether the game has quit.
            if (w.Length == 0) return !Host.HasQuit;
            try
            {
                Execute(w);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                // These come from bad input, such as "wait" with no number
                // (IndexOutOfRangeException on w[1]) or "wait x" (FormatException). The message
                // names the command.
                Console.WriteLine("! " + w[0] + ": " + e.Message);
            }
            catch (Exception e)
            {
                // Thrown by a script that the command called, as a UI event does: the engine's console shows it.
                Debug.LogException(e);
            }
            // False here makes the reading loop stop.
            return !Host.HasQuit;
        }

        static void Execute(string[] w)
        {
            // The words after the command joined with single spaces, so several spaces inside a
            // typed name become one.
            string rest = w.Length > 1 ? string.Join(" ", w.Skip(1)) : "";
            int next;
            switch (w[0])
            {
                case "load":
                    SceneManager.LoadScene(rest);
                    Frames(1);
                    break;
                case "wait":
                    // Seconds become a frame count. If Time.Step is 0.02, "wait 1" gives 1 / 0.02
                    // = 50 frames. Math.Round's default rounds an exact half to the even number.
                    Frames((int)Math.Round(float.Parse(w[1], Inv) / Time.Step));
                    break;
                case "key":
                    // Key names match case-insensitively, so "key space" gives KeyCode.Space. An
                    // unknown name throws ArgumentException, which Run reports.
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    Frames(1);
                    break;
                case "axis":
                    // No frame runs here, so the axis value is first seen by the next command that
                    // runs frames.
                    Host.SetAxis(w[1], float.Parse(w[2], Inv));
                    break;
                case "click":
                    Click(Find(rest));
                    Frames(1);
                    break;
                case "set":
                    // A minRest of 1 keeps at least one word for the value, so "set Panel_Settings
                    // Slider 5" can still resolve a two-word object name before the value.
                    Set(Path(w, 1, 1, out next), string.Join(" ", w.Skip(next)));
                    Frames(1);
                    break;
                case "field":
                    // A minRest of 3 keeps the component name, the member name and at least one
                    // value word after the object path. For "field WallManager NewWallManager x
                    // 3", next is 2.
                    GameObject owner = Path(w, 1, 3, out next);
                    SetMember(Component(owner, w[next]), w[next + 1], string.Join(" ", w.Skip(next + 2)));
                    Frames(1);
                    break;
                case "send":
                    GameObject receiver = Path(w, 1, 1, out next);
                    // With no words after the method name, the argument is null, and Send looks
                    // only for parameterless methods.
                    Send(receiver, w[next], next + 1 < w.Length ? string.Join(" ", w.Skip(next + 1)) : null);
                    Frames(1);
                    break;
                case "touch":
                    GameObject controller = Path(w, 1, 1, out next);
                    // No Frames call here, because Touch runs its own two frames.
                    Touch(controller, Find(string.Join(" ", w.Skip(next))));
                    break;
                case "print":
                    // The line counts as a member read only when the whole rest names no object
                    // and its last word has a dot. For example, "print QuitManager
                    // NewQuitManager.communicationManager" reads that member from QuitManager.
                    bool member = w.Length > 2 && w[w.Length - 1].Contains('.') && TryFind(rest) == null;
                    GameObject target = member ? Path(w, 1, 1, out next) : Find(rest);
                    // The printed label is the object path without the member word, followed by ":
                    // " and the value.
                    Console.WriteLine((member ? string.Join(" ", w.Skip(1).Take(w.Length - 2)) : rest) + ": " + (member ? Member(target, w[w.Length - 1]) : Shown(target)));
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Console.WriteLine("! unknown command: " + w[0]);
                    break;
            }
        }

        // The longest run of words from start that names an object, leaving at least minRest words.
        static GameObject Path(string[] w, int start, int minRest, out int next)
        {
            // Tries the longest candidate first and then shorter ones, but never fewer than one
            // word. For w = {"set","Panel","A","0.5"}, it tries "Panel A" (next 3) and then
            // "Panel" (next 2). The returned next is the index of the first word after the path.
            // If too few words remain for minRest, the loop does not run and the method throws.
            for (next = w.Length - minRest; next > start; next--)
            {
                GameObject go = TryFind(string.Join(" ", w.Skip(start).Take(next - start)));
                if (go != null) return go;
            }
            throw new ArgumentException("no object " + (w.Length > start ? w[start] : ""));
        }

        /// <summary>The game quits, as the player's window closing does.</summary>
        public static void Quit()
        {
            Application.Quit();
            Frames(1);
        }

        public static GameObject Find(string path)
        {
            // The ArgumentException reaches Run, which prints it with the "!" prefix.
            return TryFind(path) ?? throw new ArgumentException("no object " + path);
        }

        // A path from a root object, inactive objects included; "name[2]" is the third of that name.
        static GameObject TryFind(string path)
        {
            // The first part is compared with root names as written, without the [n] form. Every
            // root of that name is tried in turn until one resolves the full path.
            string[] parts = path.Split('/');
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null && t.name == parts[0]))
            {
                Transform t = root;
                foreach (string part in parts.Skip(1))
                {
                    // The greedy (.*) takes everything up to the last bracket, so "a[b][2]" means
                    // the child named "a[b]" at index 2.
                    Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
                    string name = m.Success ? m.Groups[1].Value : part;
                    // ElementAtOrDefault gives null when fewer children share that name. t?. then
                    // carries the null through the remaining parts, and the next root is tried.
                    t = t?.Cast<Transform>().Where(c => c.name == name).ElementAtOrDefault(m.Success ? int.Parse(m.Groups[2].Value) : 0);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static Component Component(GameObject go, string type)
        {
            // Types are matched by their short name only, and the first such component on the
            // object is used.
            Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type);
            if (c == null) throw new ArgumentException("no " + type + " on " + go.name);
            return c;
        }

        static void Click(GameObject go)
        {
            // A Toggle is checked before a Button. Setting isOn raises its onValueChanged. A click
            // on a control that is not interactable does nothing and throws no error.
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                if (toggle.interactable) toggle.isOn = !toggle.isOn;
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button == null) throw new ArgumentException(go.name + " is no button");
            if (button.interactable) button.onClick.Invoke();
        }

        static void Set(GameObject go, string value)
        {
            // The first control found in this order takes the value: Slider, Toggle, Dropdown,
            // InputField. bool.Parse accepts "true" or "false" in any case. For the InputField,
            // onEndEdit is invoked by hand because setting text alone does not raise it.
            if (go.GetComponent<Slider>() is Slider s) s.value = float.Parse(value, Inv);
            else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
            else if (go.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(value);
            else if (go.GetComponent<InputField>() is InputField f) { f.text = value; f.onEndEdit.Invoke(f.text); } // TMP forms too
            else throw new ArgumentException(go.name + " has no control");
        }

        static void Send(GameObject go, string method, string arg)
        {
            // Collects the public and non-public instance methods of every MonoBehaviour on the
            // object that have the given name and take one parameter, or none when arg is null.
            var found = go.GetComponents<MonoBehaviour>().SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).ToList();
            // Of overloads (SceneHandler.LoadScene), the one whose type the argument reads as, strings last.
            MethodInfo m = found.FirstOrDefault(x => arg != null && x.GetParameters()[0].ParameterType != typeof(string) && Reads(arg, x.GetParameters()[0].ParameterType)) ?? found.FirstOrDefault();
            ParameterInfo[] p = m?.GetParameters();
            // SendMessage calls every method of that name on the object's scripts, with arg
            // converted to the chosen overload's parameter type.
            go.SendMessage(method, arg == null || p == null || p.Length == 0 ? null : Convert(arg, p[0].ParameterType));
        }

        // Holds the controller on the target for one frame, then takes it away.
        static void Touch(GameObject controller, GameObject target)
        {
            // The controller's world position is moved onto the target. After one frame it is put
            // back, and a second frame runs so scripts see it both arrive and leave.
            Vector3 back = controller.transform.position;
            controller.transform.position = target.transform.position;
            Frames(1);
            controller.transform.position = back;
            Frames(1);
        }

        static bool Reads(string value, Type type)
        {
            // Any exception during conversion counts as not readable.
            try { Convert(value, type); return true; }
            catch (Exception) { return false; }
        }

        static object Convert(string value, Type type)
        {
            // Enum names match case-insensitively. Vector2Int reads "x,y" as integers, and Vector3
            // reads "x,y,z" as invariant floats, such as "0,1.5,2". Any other type goes through
            // ChangeType, which turns "0.5" into a float or "true" into a bool.
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(Vector2Int))
            {
                string[] xy = value.Split(',');
                return new Vector2Int(int.Parse(xy[0]), int.Parse(xy[1]));
            }
            if (type == typeof(Vector3))
            {
                float[] v = value.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
                return new Vector3(v[0], v[1], v[2]);
            }
            return System.Convert.ChangeType(value, type, Inv);
        }

        static void SetMember(object target, string name, string value)
        {
            // A field found through Kit.Field wins over a public property of the same name.
            FieldInfo f = Kit.Field(target.GetType(), name);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            PropertyInfo p = target.GetType().GetProperty(name);
            if (p == null) throw new ArgumentException("no field " + name);
            p.SetValue(target, Convert(value, p.PropertyType));
        }

        static string Member(GameObject go, string componentField)
        {
            string[] cf = componentField.Split('.');
            object target = Component(go, cf[0]);
            Type t = target.GetType();
            // The field is tried first, then a public property. If neither exists, v is null and
            // "null" is printed.
            object v = Kit.Field(t, cf[1])?.GetValue(target) ?? t.GetProperty(cf[1])?.GetValue(target);
            return Format(v);
        }

        static string Format(object v)
        {
            // Floats keep at most three decimals, so 0.15f prints "0.15" and 1f/3 prints "0.333".
            // A destroyed Unity object tests false and prints "null". Collections are joined with
            // ", " item by item, and strings are excluded because they enumerate as characters.
            if (v is float f) return f.ToString("0.###", Inv);
            if (v is UnityEngine.Object o) return o ? o.name : "null";
            if (v is System.Collections.IEnumerable list && !(v is string)) return string.Join(", ", list.Cast<object>().Select(Format));
            return v == null ? "null" : System.Convert.ToString(v, Inv);
        }

        // The text or value that the object shows.
        static string Shown(GameObject go)
        {
            // The first component found in this order decides the output. A dropdown prints its
            // index and caption, such as "1 Both hands". An object with none of these prints its
            // active state and world position.
            if (go.GetComponent<Text>() is Text text) return text.text;
            if (go.GetComponent<TMP_Text>() is TMP_Text tmp) return tmp.text;
            if (go.GetComponent<InputField>() is InputField f) return f.text;
            if (go.GetComponent<Slider>() is Slider s) return Format(s.value);
            if (go.GetComponent<Toggle>() is Toggle t) return t.isOn.ToString();
            if (go.GetComponent<Dropdown>() is Dropdown d) return d.value + (d.options.Count > d.value ? " " + d.options[d.value].text : "");
            if (go.GetComponent<Button>() is Button b) return "button " + (b.isActiveAndEnabled ? "shown" : "hidden") + (b.interactable ? "" : " greyed");
            if (go.GetComponent<Image>() is Image i) return "image " + (i.enabled ? "shown" : "hidden") + " fill " + Format(i.fillAmount);
            return (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position;
        }
    }
}
