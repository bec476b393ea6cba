using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// The game's start: does the engine's part on the stand-in. It registers the scenes, starts
    /// "Logo", runs the frames and reads one command a line until the input ends or the game quits.
    /// </summary>
    public static class Program
    {
        const string Commands = "wait S | click X Y | hold X Y S | rclick X Y | key escape | touch ID began|moved|ended X Y | button NAME | show | quit";
        static string lastTutorialText = "";

        public static int Main(string[] args)
        {
            string error = Start(args);
            if (error != null)
            {
                Console.Error.WriteLine(error);
                Console.Error.WriteLine("Options: --platform NAME, --language NAME, --prefs FILE");
                return 2;
            }
            string line;
            while ((line = Console.ReadLine()) != null && Execute(line))
            {
            }
            return 0;
        }

        /// <summary>A new run: takes the options, then loads the logo scene. Returns what is wrong with the options, if anything.</summary>
        public static string Start(params string[] args)
        {
            EngineHost.Reset();
            PlayGamesPlatform.Clear();
            lastTutorialText = "";
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                RuntimePlatform platform;
                SystemLanguage language;
                switch (args[i])
                {
                    case "--platform" when Enum.TryParse(value, true, out platform):
                        Application.platform = platform;
                        break;
                    case "--language" when Enum.TryParse(value, true, out language):
                        Application.systemLanguage = language;
                        break;
                    case "--prefs" when value != null:
                        PlayerPrefs.Open(value);
                        break;
                    default:
                        return "Unknown option or value: " + string.Join(" ", args.Skip(i).Take(2));
                }
                i++;
            }
            Scenes.Register();
            EngineHost.LoadScene("Logo");
            return null;
        }

        /// <summary>Runs one command; false once the game has quit or the command was quit.</summary>
        public static bool Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "wait":
                        Run(Number(words, 1));
                        break;
                    case "click":
                        Press(0, words, 0);
                        break;
                    case "hold":
                        Press(0, words, Number(words, 3));
                        break;
                    case "rclick":
                        Press(1, words, 0);
                        break;
                    case "key":
                        if (words.Length != 2 || words[1].ToLowerInvariant() != "escape")
                        {
                            throw new FormatException("the only key is escape");
                        }
                        Input.PressKey(KeyCode.Escape);
                        Frame();
                        break;
                    case "touch":
                        TouchPhase phase;
                        if (words.Length != 5 || !Enum.TryParse(words[2], true, out phase))
                        {
                            throw new FormatException("touch ID began|moved|ended X Y");
                        }
                        Input.SetTouch((int)Number(words, 1), phase, new Vector2(Number(words, 3), Number(words, 4)));
                        Frame();
                        break;
                    case "button":
                        Click(string.Join(" ", words.Skip(1)));
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        return false;
                    default:
                        EngineHost.Print("Unknown command: " + words[0] + " (" + Commands + ")");
                        break;
                }
            }
            catch (FormatException e)
            {
                EngineHost.Print("Cannot read \"" + line.Trim() + "\": " + e.Message);
            }
            return !EngineHost.QuitRequested;
        }

        static float Number(string[] words, int index)
        {
            if (index >= words.Length)
            {
                throw new FormatException("a number is missing");
            }
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }

        /// <summary>Presses a mouse button at X Y for one frame (or for that many seconds), then releases it.</summary>
        static void Press(int button, string[] words, float seconds)
        {
            Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
            Input.SetMouseButton(button, true);
            Frame();
            Run(seconds);
            Input.SetMouseButton(button, false);
            Frame();
        }

        /// <summary>The button of that name on an active panel, if any.</summary>
        public static Button ActiveButton(string name)
        {
            return EngineHost.Running<Button>().FirstOrDefault(b => b.gameObject.name == name);
        }

        static void Click(string name)
        {
            Button button = ActiveButton(name);
            if (button == null)
            {
                EngineHost.Print("No active button named " + name);
                return;
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                EngineHost.Print("Exception: " + e.GetType().Name + ": " + e.Message);
            }
            Frame();
        }

        /// <summary>Runs that many seconds of game time (of real time while the game is paused).</summary>
        public static void Run(float seconds)
        {
            double end = (Time.timeScale > 0 ? Time.time : Time.realtimeSinceStartup) + seconds - 1e-4;
            while (!EngineHost.QuitRequested && (Time.timeScale > 0 ? Time.time : Time.realtimeSinceStartup) < end)
            {
                Frame();
            }
        }

        static void Frame()
        {
            EngineHost.Step();
            TutorialManager tutorial = TutorialManager.Instance;
            if (tutorial == null)
            {
                return;
            }
            string shown = tutorial.tutorialText.text;
            if (shown.Length > 0 && shown == (string)Field(tutorial, "typingText") && shown != lastTutorialText)
            {
                EngineHost.Print("Tree says: " + shown);
            }
            lastTutorialText = shown;
        }

        /// <summary>The value of a field of the object, private ones included.</summary>
        public static object Field(object target, string name)
        {
            return Scenes.Member(target, name).GetValue(target);
        }

        /// <summary>The screen point of a world position, as a command's "X Y" unless another format is given.</summary>
        public static string At(Vector3 world, string format = "{0:F0} {1:F0}")
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            return string.Format(CultureInfo.InvariantCulture, format, p.x, p.y);
        }

        static string Screen(Vector3 world)
        {
            return At(world, "screen ({0:F0}, {1:F0})");
        }

        /// <summary>Prints what the screen shows.</summary>
        public static void Show()
        {
            EngineHost.Print(string.Format(CultureInfo.InvariantCulture, "Scene {0}, time {1:F1}s", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Time.time));
            foreach (string root in new[] { "Logo", "Canvas" })
            {
                GameObject canvas = GameObject.Find(root);
                for (int i = 0; canvas != null && i < canvas.transform.childCount; i++)
                {
                    GameObject panel = canvas.transform.GetChild(i).gameObject;
                    if (panel.activeInHierarchy)
                    {
                        IEnumerable<string> texts = panel.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text.Length > 0 && t.text != t.transform.parent.name && t.canvasRenderer.GetAlpha() > 0)
                            .Select(t => t.gameObject.name + ": " + t.text);
                        Image image = panel.GetComponent<Image>();
                        string fill = image != null && root == "Logo" ? string.Format(CultureInfo.InvariantCulture, " (filled {0:P0})", image.fillAmount) : "";
                        EngineHost.Print("Panel " + panel.name + fill + (texts.Any() ? " | " + string.Join(" | ", texts) : ""));
                    }
                }
            }
            if (GameManager.Instance == null)
            {
                return;
            }
            EngineHost.Print("Game state: " + GameManager.Instance.state);
            EngineHost.Print("Buttons: " + string.Join(", ", EngineHost.Running<Button>().Select(b => b.gameObject.name)));
            Player kid = UnityEngine.Object.FindObjectsOfType<Player>().FirstOrDefault();
            if (kid != null)
            {
                EngineHost.Print("Kid: " + Field(kid, "state") + ", dashes " + Field(kid, "currentDashes") + ", " + Screen(kid.transform.position));
            }
            Moon moon = UnityEngine.Object.FindObjectsOfType<Moon>().FirstOrDefault();
            if (moon != null)
            {
                Texture texture = moon.moonModel.GetComponent<Renderer>().material.mainTexture;
                EngineHost.Print("Moon: " + moon.state + ", life " + Field(moon, "currentLife") + ", texture " + (texture == null ? "none" : texture.name)
                    + (moon.immortal ? ", immortal" : "") + ", stars " + moon.StarsCollected() + ", " + Screen(moon.transform.position));
            }
            foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                EngineHost.Print((enemy.isBoss ? "Boss " : "Minion ") + enemy.name + ": " + enemy.State + ", " + Screen(enemy.GetCenterPosition()));
            }
            foreach (Star star in UnityEngine.Object.FindObjectsOfType<Star>())
            {
                EngineHost.Print("Star " + star.name + ": " + star.GetState() + ", " + Screen(star.transform.position));
            }
            foreach (SpecialStar star in UnityEngine.Object.FindObjectsOfType<SpecialStar>())
            {
                EngineHost.Print("Special star " + star.name + ": " + Screen(star.transform.position));
            }
            foreach (ConductDecorate decoration in UnityEngine.Object.FindObjectsOfType<ConductDecorate>())
            {
                EngineHost.Print("Decoration " + decoration.name + ": " + (decoration.GetComponent<Rigidbody>().isKinematic ? "landed" : "falling") + ", " + Screen(decoration.transform.position));
            }
            StarBackground[] background = UnityEngine.Object.FindObjectsOfType<StarBackground>();
            EngineHost.Print("Background stars: " + background.Length + ", " + background.Count(star => star.GetComponent<Animator>().enabled) + " twinkling");
            IEnumerable<string> sounds = EngineHost.Running<AudioSource>().Where(source => source.isPlaying)
                .Select(source => string.Format(CultureInfo.InvariantCulture, "{0} (pitch {1:F2})", source.clip.name, source.pitch));
            EngineHost.Print("Sound: " + (sounds.Any() ? string.Join(", ", sounds) : "none"));
        }
    }
}
