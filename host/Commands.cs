using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The host's command language, one command a line (`#` starts a comment):
    /// wait S, click PATH, slider PATH V, toggle PATH on|off, key NAME, mouse X Y, press left|right,
    /// drag PATH X Y, show [PATH], tree [PATH], quit. PATH is object names joined by `/` from a
    /// root object, or a name found anywhere among active objects (a trailing "(Clone)" may be left
    /// out; a later name "X[n]" picks the n-th child named X). An unknown command or PATH prints one error line.
    /// </summary>
    public class Commands
    {
        readonly TextWriter output;

        public Commands(TextWriter output)
        {
            this.output = output;
            EngineDriver.LogHandler = line => output.WriteLine(line);
        }

        /// <summary>Runs every line until quit, the end of input or Application.Quit.</summary>
        public void RunAll(TextReader input)
        {
            string line;
            while (!EngineDriver.QuitRequested && (line = input.ReadLine()) != null)
                if (!Run(line))
                    break;
        }

        /// <summary>Runs one line; false once the game has quit.</summary>
        public bool Run(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0)
                line = line.Substring(0, hash);
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return !EngineDriver.QuitRequested;
            try
            {
                Execute(words);
            }
            catch (CommandError e)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message);
            }
            return !EngineDriver.QuitRequested;
        }

        class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }

        void Execute(string[] words)
        {
            switch (words[0])
            {
                case "wait":
                    Args(words, 2);
                    EngineDriver.Run(Number(words[1]));
                    break;
                case "click":
                    Args(words, 2);
                    Click(Find(words[1]));
                    EngineDriver.Step();
                    break;
                case "slider":
                    Args(words, 3);
                    Need<Slider>(Find(words[1])).value = Number(words[2]);
                    EngineDriver.Step();
                    break;
                case "toggle":
                    Args(words, 3);
                    if (words[2] != "on" && words[2] != "off")
                        throw new CommandError("toggle takes on or off, not '" + words[2] + "'");
                    Need<Toggle>(Find(words[1])).isOn = words[2] == "on";
                    EngineDriver.Step();
                    break;
                case "key":
                    Args(words, 2);
                    if (!Enum.TryParse(words[1], true, out KeyCode key))
                        throw new CommandError("unknown key '" + words[1] + "'");
                    EngineDriver.PressKey(key);
                    EngineDriver.Step();
                    break;
                case "mouse":
                    Args(words, 3);
                    MoveMouse(Number(words[1]), Number(words[2]));
                    break;
                case "press":
                    Args(words, 2);
                    if (words[1] != "left" && words[1] != "right")
                        throw new CommandError("press takes left or right, not '" + words[1] + "'");
                    EngineDriver.PressMouse(words[1] == "left" ? 0 : 1);
                    EngineDriver.Step();
                    break;
                case "drag":
                    Args(words, 4);
                    Drag(Find(words[1]), Number(words[2]), Number(words[3]));
                    break;
                case "show":
                    Show(words.Length > 1 ? Find(words[1]) : null);
                    break;
                case "tree":
                    foreach (GameObject go in words.Length > 1 ? new[] { Find(words[1]) } : Roots())
                        Tree(go, 0);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    throw new CommandError("unknown command '" + words[0] + "'");
            }
        }

        static void Args(string[] words, int count)
        {
            if (words.Length != count)
                throw new CommandError(words[0] + " takes " + (count - 1) + " argument(s)");
        }

        static float Number(string s)
        {
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                throw new CommandError("not a number: '" + s + "'");
            return v;
        }

        static T Need<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            if (c == null)
                throw new CommandError(Path(go) + " has no " + typeof(T).Name);
            return c;
        }

        /// <summary>Every IPointerClickHandler on it (a Button raises onClick when interactable).</summary>
        static void Click(GameObject go)
        {
            var handlers = go.GetComponents<Component>().OfType<IPointerClickHandler>().ToList();
            if (handlers.Count == 0)
                throw new CommandError(Path(go) + " has no Button or click handler");
            foreach (IPointerClickHandler h in handlers)
                h.OnPointerClick(Pointer());
        }

        static void MoveMouse(float x, float y)
        {
            Camera cam = Camera.main;
            if (cam == null)
                throw new CommandError("no main camera");
            EngineDriver.SetMouseScreenPosition(cam.WorldToScreenPoint(new Vector3(x, y, 0)));
        }

        /// <summary>Begin-drag on the object, drag to world (x, y), end the drag there; one frame each.</summary>
        static void Drag(GameObject go, float x, float y)
        {
            var components = go.GetComponents<Component>();
            if (!components.OfType<IBeginDragHandler>().Any() && !components.OfType<IDragHandler>().Any())
                throw new CommandError(Path(go) + " has no drag handler");
            foreach (IBeginDragHandler h in components.OfType<IBeginDragHandler>())
                h.OnBeginDrag(Pointer());
            EngineDriver.Step();
            MoveMouse(x, y);
            foreach (IDragHandler h in components.OfType<IDragHandler>())
                h.OnDrag(Pointer());
            EngineDriver.Step();
            foreach (IEndDragHandler h in components.OfType<IEndDragHandler>())
                h.OnEndDrag(Pointer());
            EngineDriver.Step();
        }

        static PointerEventData Pointer()
        {
            return new PointerEventData();
        }

        /// <summary>The active scene's name, then "path: text" for each active Text or TMP text.</summary>
        void Show(GameObject under)
        {
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (GameObject go in under != null ? Active(under) : Roots().SelectMany(Active))
                foreach (Component c in go.GetComponents<Component>())
                {
                    string text = c is Text t ? t.text : c is TMP_Text tmp ? tmp.text : null;
                    if (text != null)
                        output.WriteLine(Path(go) + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
                }
        }

        void Tree(GameObject go, int depth)
        {
            var names = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            output.WriteLine(new string(' ', depth * 2) + go.name + " [" + string.Join(", ", names) + "]");
            foreach (GameObject child in Children(go).Where(c => c.activeSelf))
                Tree(child, depth + 1);
        }

        /// <summary>The live root objects that are active, scene and DontDestroyOnLoad.</summary>
        static IEnumerable<GameObject> Roots()
        {
            return EngineDriver.AllRootObjects().Where(g => g != null && g.activeSelf).ToList();
        }

        static IEnumerable<GameObject> Children(GameObject go)
        {
            var list = new List<GameObject>();
            for (int i = 0; i < go.transform.childCount; i++)
                list.Add(go.transform.GetChild(i).gameObject);
            return list;
        }

        /// <summary>The object and its active descendants, depth first.</summary>
        static IEnumerable<GameObject> Active(GameObject go)
        {
            yield return go;
            foreach (GameObject child in Children(go).Where(c => c.activeSelf))
                foreach (GameObject g in Active(child))
                    yield return g;
        }

        static string Path(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        static bool Named(GameObject go, string name)
        {
            return go.name == name || go.name == name + "(Clone)";
        }

        /// <summary>The active child of that name; "name[n]" is the n-th (from 0) of several of that name.</summary>
        static GameObject Child(GameObject go, string name)
        {
            int index = 0, open = name.LastIndexOf('[');
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index))
                name = name.Substring(0, open);
            return Children(go).Where(c => c.activeSelf && Named(c, name)).Skip(index).FirstOrDefault();
        }

        /// <summary>
        /// The active object at path: names joined by '/' from a root object, or whose first name
        /// is found anywhere among active objects (so a single name finds the first such object).
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            IEnumerable<GameObject> starts = Roots().Where(g => Named(g, names[0]))
                .Concat(Roots().SelectMany(Active).Where(g => Named(g, names[0])));
            foreach (GameObject start in starts)
            {
                GameObject go = start;
                for (int i = 1; i < names.Length && go != null; i++)
                    go = Child(go, names[i]);
                if (go != null)
                    return go;
            }
            throw new CommandError("no active object at '" + path + "'");
        }
    }
}
