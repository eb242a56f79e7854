// The start: does the Unity player's part. It puts the scenes into the build, opens the
// PlayerPrefs file in the working directory, loads the Lobby and runs its first frame, then reads
// commands from standard input, one a line, until quit or the end of input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Games;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        public static int Main()
        {
            Commands.Start("PlayerPrefs.json");
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Execute(line))
            {
            }
            Commands.Quit();
            return 0;
        }
    }

    /// <summary>What the player does for each command; the tests drive the game through it too.</summary>
    public static class Commands
    {
        private const int DragFrames = 6;

        /// <summary>Launches the game; PlayerPrefs are read from the file, or kept as they are with none.</summary>
        public static void Start(string playerPrefsFile)
        {
            Engine.Reset();
            if (playerPrefsFile != null) PlayerPrefs.Open(playerPrefsFile);
            Scenes.AddToBuild();
            SceneManager.LoadScene("Lobby");
            Engine.RunFrame();
        }

        /// <summary>OnApplicationQuit to every script, and the PlayerPrefs written.</summary>
        public static void Quit() => Engine.Quit();

        /// <summary>Runs one command; false for quit.</summary>
        public static bool Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null: break;
                    case "quit": return false;
                    case "wait": Engine.Run(Number(words[1])); break;
                    case "click": Click(words[1], words[2], words.Length > 3 ? words[3] : null); break;
                    case "tap": Tap(words[1]); break;
                    case "scroll": Scroll(words[1], Number(words[2])); break;
                    case "drag": Drag(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4]))); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
                    case "show": Console.Write(Show()); break;
                    default: Console.WriteLine("Unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("Bad command: " + line);
            }
            return true;
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>What a UI button wired to the method does, on each active object of that name that has it.</summary>
        private static void Click(string objectName, string method, string argument)
        {
            bool found = false;
            foreach (GameObject go in Engine.ActiveObjects().Where(o => o.name == objectName))
            {
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo target = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
                    if (target == null) continue;
                    found = true;
                    object[] arguments = argument == null ? null : new[] { Convert(argument, target.GetParameters()[0].ParameterType) };
                    try
                    {
                        target.Invoke(script, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                }
            }
            if (!found) Console.WriteLine("No active " + objectName + " has " + method);
            Engine.RunFrame();
        }

        private static object Convert(string text, Type type) =>
            type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

        /// <summary>A touch on the object's collider.</summary>
        private static void Tap(string objectName)
        {
            foreach (GameObject go in Engine.ActiveObjects().Where(o => o.name == objectName && o.GetComponent<Collider2D>() != null))
                go.SendMessage("OnMouseDown");
            Engine.RunFrame();
        }

        /// <summary>A swipe of the object's scroll view to that position (0 to 1): its value-changed event is raised.</summary>
        private static void Scroll(string objectName, float position)
        {
            foreach (GameObject go in Engine.ActiveObjects().Where(o => o.name == objectName && o.GetComponent<UnityEngine.UI.ScrollRect>() != null))
            {
                UnityEngine.UI.ScrollRect scroll = go.GetComponent<UnityEngine.UI.ScrollRect>();
                scroll.horizontalNormalizedPosition = position;
                scroll.onValueChanged.Invoke(new Vector2(position, scroll.verticalNormalizedPosition));
            }
            Engine.RunFrame();
        }

        /// <summary>Pressed at the first screen point, moved over a few frames to the second, released.</summary>
        private static void Drag(Vector3 from, Vector3 to)
        {
            Input.SetMouseButton(true);
            for (int i = 0; i <= DragFrames; i++)
            {
                Input.mousePosition = from + (to - from) * ((float)i / DragFrames);
                Engine.RunFrame();
            }
            Input.SetMouseButton(false);
            Engine.RunFrame();
        }

        private static void Key(KeyCode key)
        {
            Input.SetKey(key, true);
            Engine.RunFrame();
            Input.SetKey(key, false);
        }

        /// <summary>
        /// The screen as text: the active root objects, then each shown Text or TextMesh with its
        /// position. A panel whose CanvasGroup is see-through (alpha 0) shows nothing.
        /// </summary>
        public static string Show()
        {
            var shown = Engine.ActiveObjects().Where(Visible).ToList();
            var screen = new StringBuilder("active: " + string.Join(", ", shown.Where(go => go.transform.parent == null).Select(go => go.name)) + "\n");
            foreach (GameObject go in shown)
            {
                UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
                string words = text != null && text.enabled ? text.text : go.GetComponent<TextMesh>()?.text;
                if (string.IsNullOrEmpty(words)) continue;
                Vector3 p = go.transform.position;
                screen.Append(string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" at ({2}, {3})\n", go.name, words, Round(p.x), Round(p.y)));
            }
            return screen.ToString();
        }

        // Adding 0 turns a rounded -0 into 0.
        private static double Round(float value) => Math.Round(value, 2) + 0.0;

        private static bool Visible(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>()?.alpha == 0f) return false;
            return true;
        }
    }
}
