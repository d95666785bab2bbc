// The typed commands of the host (click, type, choose, key, hold, axis, mouse, drag, scroll, file,
// wait, screen, tree, scene, quit) and the transcript of what each changed on screen or in the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public class Commands
    {
        /// <summary>Simulated seconds run after each command, so the screen settles.</summary>
        public const float Settle = 0.5f;

        readonly TextWriter output;
        readonly List<string> log = new List<string>();
        List<string> lastScreen = new List<string>();
        readonly Queue<string> fileAnswers = new Queue<string>();
        static int loadedFrame = -1;

        static Commands()
        {
            SceneManager.sceneLoaded += (scene, mode) => loadedFrame = Time.frameCount;
        }

        public Commands(TextWriter output)
        {
            this.output = output;
            Debug.output = TextWriter.Null;
            Application.logMessageReceived += (message, stack, type) =>
                log.Add((type == LogType.Log ? "log: " : "log " + type.ToString().ToLowerInvariant() + ": ") + message);
            SimpleFileBrowser.FileBrowser.requestPath = (title, save) =>
            {
                string path = fileAnswers.Count > 0 ? fileAnswers.Dequeue() : "";
                log.Add("dialog \"" + title + "\": " + (path.Length > 0 ? path : "cancelled"));
                return path;
            };
        }

        /// <summary>Runs one command line; false once the program should stop.</summary>
        public bool Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "quit":
                        return false;
                    case "screen":
                        ScreenText.Lines().ForEach(output.WriteLine);
                        return true;
                    case "tree":
                        Tree(arg);
                        return true;
                    case "scene":
                        for (int i = 0; i < SceneManager.sceneCount; i++)
                            output.WriteLine(SceneManager.GetSceneAt(i).name + (SceneManager.GetSceneAt(i) == SceneManager.GetActiveScene() ? " (active)" : ""));
                        return true;
                    case "wait":
                        PlayerLoop.Run(Number(arg));
                        break;
                    case "click":
                        Click(Find(arg));
                        break;
                    case "type":
                        var typed = arg.Split(new[] { ' ' }, 2);
                        Type(Find(typed[0]), typed.Length > 1 ? typed[1] : "");
                        break;
                    case "choose":
                        var chosen = arg.Split(' ');
                        Find(chosen[0]).GetComponent<Dropdown>().value = (int)Number(chosen[1]);
                        break;
                    case "key":
                        var pressed = arg.Split(' ');
                        WithKeys(pressed.Skip(1), () => Input.Press(Key(pressed[0])));
                        break;
                    case "hold":
                        var held = arg.Split(' ');
                        Input.Hold(Key(held[0]), Number(held[1]));
                        break;
                    case "axis":
                        var axis = arg.Split(' ');
                        Input.SetAxis(axis[0], Number(axis[1]));
                        break;
                    case "mouse":
                        var m = arg.Split(' ');
                        Input.SetMouse(Number(m[0]), Number(m[1]));
                        if (m.Length > 2)
                            WithKeys(m.Skip(3), () => Input.Press(KeyCode.Mouse0 + (int)Number(m[2])));
                        break;
                    case "drag":
                        var d = arg.Split(' ');
                        WithKeys(d.Skip(5), () => Drag(Number(d[0]), Number(d[1]), Number(d[2]), Number(d[3]), KeyCode.Mouse0 + (d.Length > 4 ? (int)Number(d[4]) : 0)));
                        break;
                    case "scroll":
                        Input.Scroll(Number(arg));
                        break;
                    case "file":
                        fileAnswers.Enqueue(arg);
                        break;
                    default:
                        output.WriteLine("unknown command: " + parts[0]);
                        return true;
                }
                if (parts[0] != "wait")
                    PlayerLoop.Run(Settle);
                // A scene loaded, or a behaviour activated, on the last frame has its first frame (its Starts) before the printout.
                while (loadedFrame == Time.frameCount || PlayerLoop.StartPending())
                    PlayerLoop.Step();
            }
            catch (CommandError e)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            PrintChanges();
            return !Application.quitRequested;
        }

        /// <summary>Prints the log since the last command and the screen lines that came or went.</summary>
        public void PrintChanges()
        {
            log.ForEach(output.WriteLine);
            log.Clear();
            var now = ScreenText.Lines();
            foreach (var gone in lastScreen.Except(now))
                output.WriteLine("- " + gone);
            foreach (var added in now.Except(lastScreen))
                output.WriteLine("+ " + added);
            lastScreen = now;
            if (Application.quitRequested)
                output.WriteLine("(the game quit)");
        }

        /// <summary>Holds the keys (LeftControl, LeftShift) around a press, as Ctrl+click does.</summary>
        static void WithKeys(IEnumerable<string> names, Action press)
        {
            var keys = names.Select(Key).ToList();
            keys.ForEach(k => Input.Hold(k, 1f));
            press();
            if (keys.Count == 0)
                return;
            PlayerLoop.Run(0.1f);
            keys.ForEach(Input.Release);
        }

        /// <summary>Presses the button at the start, moves the mouse to the end over ten frames, and
        /// lets the button go there.</summary>
        static void Drag(float x1, float y1, float x2, float y2, KeyCode button)
        {
            Input.SetMouse(x1, y1);
            Input.Hold(button, 1f);
            for (int i = 1; i <= 10; i++)
            {
                PlayerLoop.Step();
                Input.SetMouse(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
            }
            PlayerLoop.Step();
            Input.Release(button);
        }

        static float Number(string s)
        {
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                throw new CommandError("not a number: " + s);
            return v;
        }

        static KeyCode Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key))
                throw new CommandError("unknown key: " + name);
            return key;
        }

        /// <summary>A path from a root (Canvas/Panel/Button), else the end of a path (Panel/Button,
        /// Button) that is unique among active objects.</summary>
        public static GameObject Find(string path)
        {
            // PATH#N: the Nth of the objects at PATH (the clones of a list, say).
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth))
            {
                var all = PlayerLoop.ActiveObjects().Where(g => ("/" + ScreenText.PathOf(g)).EndsWith("/" + path.Substring(0, hash))).ToList();
                if (nth < 1 || nth > all.Count)
                    throw new CommandError("no active object at " + path);
                return all[nth - 1];
            }
            var found = PlayerLoop.ActiveObjects().Where(g => ("/" + ScreenText.PathOf(g)).EndsWith("/" + path)).ToList();
            var fromRoot = found.Where(g => ScreenText.PathOf(g) == path).ToList();
            if (fromRoot.Count > 0)
                return fromRoot[0];
            if (found.Count == 0)
                throw new CommandError("no active object at " + path);
            if (found.Count > 1)
                throw new CommandError(path + " is not unique: " + string.Join(", ", found.Select(ScreenText.PathOf)));
            return found[0];
        }

        /// <summary>A pointer click: the first Button or Toggle from the object up, as the event
        /// system sends it, else a touch on the game's AgentTouch (as TouchController sends it), else
        /// OnMouseUpAsButton.</summary>
        public static void Click(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var button = t.GetComponent<Button>();
                var toggle = t.GetComponent<Toggle>();
                if (button != null || toggle != null)
                {
                    if (!(button != null ? button.Press() : toggle.Press()))
                        throw new CommandError(ScreenText.PathOf(t.gameObject) + " is not interactable");
                    return;
                }
            }
            var agent = target.GetComponent<AgentTouch>();
            if (agent != null)
            {
                agent.Began();
                agent.Ended(true);
                return;
            }
            target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Types the text into an input field as typing would (onValueChanged), then ends the
        /// edit (onEndEdit).</summary>
        public static void Type(GameObject target, string text)
        {
            var input = target.GetComponent<InputField>();
            var tmp = target.GetComponent<TMPro.TMP_InputField>();
            if (input == null && tmp == null)
                throw new CommandError(ScreenText.PathOf(target) + " is no input field");
            if (!(input != null ? input.Type(text) : tmp.Type(text)))
                throw new CommandError(ScreenText.PathOf(target) + " is not interactable");
        }

        void Tree(string path)
        {
            var roots = path.Length > 0
                ? new List<GameObject> { Find(path) }
                : PlayerLoop.ActiveObjects().Where(g => g.transform.parent == null).ToList();
            foreach (var root in roots)
                Tree(root.transform, 0);
        }

        void Tree(Transform t, int depth)
        {
            var names = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
            // A turned object shows its local rotation, as a preview turned by a drag.
            var turn = t.localEulerAngles;
            output.WriteLine(new string(' ', depth * 2) + t.name + " [" + string.Join(", ", names) + "]"
                + (turn == Vector3.zero ? "" : " turned " + Mathf.Round(turn.x) + ", " + Mathf.Round(turn.y) + ", " + Mathf.Round(turn.z)));
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    Tree(child, depth + 1);
        }
    }

    public class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }
}
