// The host's part of the Unity stand-in, used by the start and the tests: the build's scenes,
// prefab assets, loading a scene, running frames, the device's input and what the screen shows,
// and the reader of typed commands that plays the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<Exception> errors = new List<Exception>();

        public static bool quitRequested => Application.quitRequested;

        /// <summary>
        /// The scenes in build order.
        /// </summary>
        public static void SetScenes(params (string name, Action build)[] scenes)
        {
            SceneManager.scenes.Clear();
            SceneManager.scenes.AddRange(scenes);
        }

        /// <summary>
        /// An object outside the scene, as a prefab asset is: no messages, no Find.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true };

        /// <summary>
        /// Ends every object and timer, as a new run of the player starts.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null).ToArray())
                Engine.DestroyNow(go);
            Engine.pendingStart.Clear();
            Engine.destroyQueue.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Physics2D.touching.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            Application.quitRequested = false;
            errors.Clear();
        }

        public static void Load(string sceneName) => SceneManager.Load(SceneManager.scenes.FindIndex(s => s.name == sceneName));

        public static void Frame() => Engine.Frame();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.step); i > 0 && !Application.quitRequested; i--)
                Engine.Frame();
        }

        internal static void Error(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static GameObject FindActive<T>(string name) =>
            Engine.objects.FirstOrDefault(go => go.name == name && Engine.Live(go) && go.GetComponent<T>() != null);

        /// <summary>
        /// Taps the button on the active object of that name, if it takes taps.
        /// </summary>
        public static bool Tap(string name)
        {
            Button button = FindActive<Button>(name)?.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable)
            {
                Console.WriteLine(button == null ? "no active button " + name : "button " + name + " is not interactable");
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Drags the slider on the active object of that name to the value, and lets go.
        /// </summary>
        public static bool Slide(string name, float value)
        {
            Slider slider = FindActive<Slider>(name)?.GetComponent<Slider>();
            if (slider == null)
            {
                Console.WriteLine("no active slider " + name);
                return false;
            }
            slider.value = value;
            foreach (var handler in slider.gameObject.components.OfType<EventSystems.IPointerUpHandler>().ToArray())
                handler.OnPointerUp(new EventSystems.PointerEventData());
            return true;
        }

        /// <summary>
        /// What the screen shows: the active texts, images, sliders and buttons, and the world's
        /// sprites in the main camera's view, with their positions.
        /// </summary>
        public static List<string> Describe()
        {
            var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
            Camera camera = Camera.main;
            Vector3 min = camera?.ScreenToWorldPoint(Vector3.zero) ?? Vector3.zero;
            Vector3 max = camera?.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)) ?? Vector3.zero;
            foreach (GameObject root in Engine.objects.Where(go => go.transform.parent == null && Engine.Live(go)).ToArray())
            {
                bool world = !(root.transform is RectTransform);
                foreach (Transform t in root.transform.Subtree(false))
                {
                    Vector3 p = t.position;
                    if (world && camera != null && (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y))
                        continue;
                    foreach (Component c in t.gameObject.components)
                        if (Describe(c, world) is string line)
                            lines.Add(line);
                }
            }
            return lines;
        }

        static string Describe(Component c, bool world)
        {
            string at = world ? string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", c.transform.position.x, c.transform.position.y) : "";
            switch (c)
            {
                case Behaviour b when !b.enabled:
                    return null;
                case Text text:
                    return "text " + c.name + at + ": " + text.text;
                case Image image when c.GetComponent<Button>() == null:
                    return "image " + c.name + at + ": " + Look(image);
                case Slider slider:
                    return string.Format(CultureInfo.InvariantCulture, "slider {0}: {1:0.00}", c.name, slider.value);
                case Button button:
                    Image face = c.GetComponent<Image>();
                    return "button " + c.name + (face == null ? "" : ": " + Look(face)) + (button.interactable ? "" : " (not interactable)");
                case SpriteRenderer sprite when sprite.sprite != null:
                    return "sprite " + c.name + at + ": " + sprite.sprite.name;
            }
            return null;
        }

        static string Look(Image image) => (image.sprite?.name ?? "none")
            + (image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount) : "")
            + (image.color.a < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", image.color.a) : "");

        /// <summary>
        /// Reads typed commands, one a line, until the input ends or the game quits; each input is
        /// followed by one frame, and a scene it loads by that scene's first frame.
        /// </summary>
        public static void ReadCommands(TextReader input)
        {
            void Frame()
            {
                int loads = SceneManager.loads;
                Engine.Frame();
                if (loads != SceneManager.loads)
                    Engine.Frame();
            }

            string line;
            while (!Application.quitRequested && (line = input.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                string rest = string.Join(" ", words.Skip(1));
                try
                {
                    switch (words[0])
                    {
                        case "tap":
                            Tap(rest);
                            Frame();
                            break;
                        case "slide":
                            Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Last()));
                            Frame();
                            break;
                        case "axis":
                            Input.SetAxis("Horizontal", Number(words[1]));
                            Input.SetAxis("Vertical", Number(words[2]));
                            Frame();
                            break;
                        case "key":
                            Input.PressButton(rest);
                            Frame();
                            break;
                        case "mouse":
                            string press = words.Length > 3 ? words[3] : "";
                            Input.SetMouse(Number(words[1]), Number(words[2]), press == "down", press == "up");
                            Frame();
                            break;
                        case "wait":
                            Run(Number(rest));
                            break;
                        case "screen":
                            Describe().ForEach(Console.WriteLine);
                            break;
                        default:
                            Console.WriteLine("commands: tap NAME, slide NAME VALUE, axis H V, key NAME, mouse X Y [down|up], wait SECONDS, screen");
                            break;
                    }
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("can't read: " + line);
                }
            }
        }

        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    }
}
