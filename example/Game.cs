// The example's stand-in for the Unity player: it sets up the device (clock, data folder, location, network), the
// stand-in servers' data, the scenes and prefabs, loads the splash scene, and then runs the player loop under
// text commands: waits, taps, holds, drags, touches, typing, the back key, a text "screen" (show) and positions (where).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Keeps one run's state. Start configures the engine host and loads the first scene. Each Run
    /// call parses one command line and drives the engine through Execute. It returns the printed
    /// text along with any engine exceptions raised during that command. Quit turns true on a quit
    /// command or when the engine asks to quit, and Program's read loop then stops.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Start sets this absolute path from --data or from FindDefaultData, and also publishes it
        /// through the FEED_DATA environment variable.
        /// </summary>
        public string DataDir { get; private set; }
        /// <summary>
        /// Becomes the engine's data path. Without --home, each Start makes a new temporary folder
        /// named with eight hex digits, so saved state does not carry from one run to the next.
        /// </summary>
        public string HomeDir { get; private set; }
        /// <summary>
        /// Set by the quit command, or after any command during which the engine reported a quit
        /// request. Start clears it again.
        /// </summary>
        public bool Quit { get; private set; }

        /// <summary>Resets the engine and starts the game with the command-line options (see README).</summary>
        public void Start(string[] options)
        {
            // A null here means "use the default later": the current time, a temporary home, the
            // first venue, or the data folder found by search. The screen defaults to 720x1280.
            string now = null, home = null, location = null, data = null, screen = "720x1280";
            bool offline = false;
            for (int i = 0; i < options.Length; i++)
            {
                string o = options[i];
                // Consumes the following argument by advancing i, so the loop skips over it. An
                // option given last with no value, such as a lone "--now", throws
                // ArgumentException.
                string Next() { if (i + 1 >= options.Length) throw new ArgumentException(o + " needs a value"); return options[++i]; }
                // Options are matched exactly and case-sensitively. Any other token throws, so a
                // typo stops Start before the engine is touched.
                if (o == "--now") now = Next();
                else if (o == "--home") home = Next();
                else if (o == "--location") location = Next();
                else if (o == "--data") data = Next();
                else if (o == "--screen") screen = Next();
                else if (o == "--offline") offline = true;
                else throw new ArgumentException("unknown option " + o);
            }

            // GetFullPath resolves a relative folder against the current directory, so the
            // environment variable holds an absolute path.
            DataDir = Path.GetFullPath(data ?? FindDefaultData());
            // The "N" format gives 32 hex digits with no dashes, and only the first 8 are kept for
            // the folder name.
            HomeDir = home ?? Path.Combine(Path.GetTempPath(), "game-home-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(HomeDir);
            Environment.SetEnvironmentVariable("FEED_DATA", DataDir);
            // The seed file is playfab.json inside the data folder.
            Environment.SetEnvironmentVariable("PLAYFAB_SEED", Path.Combine(DataDir, "playfab.json"));

            // Resets the engine first, then the scripts' static fields. A second Start in the same
            // process therefore begins like a fresh process, and Quit is cleared for the same
            // reason.
            EngineHost.Reset();
            ResetStatics();
            Quit = false;
            EngineHost.SetDataPath(HomeDir);
            // The value is "WIDTHxHEIGHT". For example, "720x1280" gives 720 and 1280, parsed with
            // the invariant culture; a non-number throws FormatException.
            string[] size = screen.Split('x');
            EngineHost.SetScreen(int.Parse(size[0], CultureInfo.InvariantCulture), int.Parse(size[1], CultureInfo.InvariantCulture));
            // --now takes an ISO-style date and time to the minute or to the second, with no time
            // zone. Without it, the clock starts from the host's local time.
            DateTime start = now == null ? DateTime.Now : DateTime.ParseExact(now, new[] { "yyyy-MM-ddTHH:mm", "yyyy-MM-ddTHH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            // start is fixed for this run. The lambda reads Time.realtimeSinceStartup on each
            // call, so engine time spent in waits moves the device clock forward by the same
            // amount.
            AppManager.deviceClock = () => start.AddSeconds(Time.realtimeSinceStartup); // the device's clock runs with the engine's
            // --location takes "lat,lon" or "off". Without it, the first venue of Locations.txt is
            // used. When that file is missing, DefaultVenue returns null and location is turned
            // off.
            SetLocation(location ?? DefaultVenue());
            // --offline maps to NotReachable; otherwise the device reports a local-area network.
            EngineHost.SetReachability(offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
            // Services are installed and the scenes and prefabs registered before the first load,
            // because LoadFirstScene("Splash") needs the builder registered under the same name.
            WebServices.Install();
            SceneBuilder.RegisterAll();
            EngineHost.LoadFirstScene("Splash");
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public string Run(string command)
        {
            // A null separator splits on any whitespace, and empty entries are dropped. The raw
            // command is still passed on so that "type" can recover the original spacing.
            string[] a = (command ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with "#" print nothing and run no frame.
            if (a.Length == 0 || a[0].StartsWith("#")) return "";
            var output = new StringBuilder();
            // Only engine exceptions added after this count, that is, during this command, are
            // reported below.
            int errors = EngineHost.Exceptions.Count;
            try
            {
                Execute(command, a, output);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                // Only parsing and argument errors become "bad command". These come from Number,
                // Enum.Parse, float.Parse and int.Parse, and any other exception reaches the
                // caller. Output already written before the error is kept.
                output.AppendLine("bad command: " + e.Message);
            }
            for (int i = errors; i < EngineHost.Exceptions.Count; i++)
                output.AppendLine("error: " + EngineHost.Exceptions[i].GetType().Name + ": " + EngineHost.Exceptions[i].Message);
            // The quit request is checked after the output has been gathered, so the last
            // command's text is still returned.
            if (EngineHost.QuitRequested) Quit = true;
            return output.ToString();
        }

        void Execute(string command, string[] a, StringBuilder output)
        {
            switch (a[0])
            {
                case "wait":
                    {
                        // Usage is "wait SECONDS [STEP]". A missing or malformed number ends as
                        // "bad command".
                        float s = Number(a, 1);
                        // The default step is 1/30 s, or 0.25 s once the wait exceeds 10 s. For
                        // example, "wait 2" steps at 1/30 s and "wait 60" at 0.25 s; a third word
                        // overrides both.
                        float dt = a.Length > 2 ? Number(a, 2) : s > 10f ? 0.25f : 1f / 30f;
                        EngineHost.Run(s, dt);
                        break;
                    }
                case "click":
                    // Target prints "missing path", "no object" or "hidden" itself. A hidden
                    // object is still returned and clicked, while a null result skips the click
                    // and the frame.
                    if (Target(a, 1, output) is GameObject go)
                    {
                        NGUIHost.Click(go);
                        // One frame is run after each input so its effects are processed before
                        // the next command.
                        EngineHost.Frame();
                    }
                    break;
                // Usage is "hold PATH SECONDS [DX DY]": press, an optional drag by DX,DY, run
                // SECONDS of engine time, release, then one more frame.
                case "hold":
                    if (Target(a, 1, output) is GameObject held)
                    {
                        NGUIHost.Press(held, true);
                        if (a.Length > 3) NGUIHost.Drag(held, new Vector2(Number(a, 3), Number(a, 4))); // a finger that moves while held
                        // Runs with EngineHost's default step, since no step is passed here.
                        EngineHost.Run(Number(a, 2));
                        NGUIHost.Press(held, false);
                        EngineHost.Frame();
                    }
                    break;
                case "drag":
                    if (Target(a, 1, output) is GameObject dragged)
                    {
                        // Usage is "drag PATH DX DY". The whole delta is applied at once, followed
                        // by one frame.
                        NGUIHost.Drag(dragged, new Vector2(Number(a, 2), Number(a, 3)));
                        EngineHost.Frame();
                    }
                    break;
                case "touch":
                    // Usage is "touch X Y [PHASE]", with screen coordinates. The phase defaults to
                    // Began, and "none" lifts the finger.
                    Touch(Number(a, 1), Number(a, 2), a.Length > 3 ? a[3] : "Began");
                    break;
                case "type":
                    if (Target(a, 1, output) is GameObject typed)
                    {
                        UIInput input = typed.GetComponent<UIInput>();
                        // rest is the command with the command word removed. For "type Form/m_name
                        // hello  world", rest begins with the path, and the text after the path is
                        // "hello  world". A path with no text gives "", which clears the field.
                        string rest = command.TrimStart().Substring(a[0].Length).TrimStart();
                        string text = rest.Length > a[1].Length ? rest.Substring(a[1].Length + 1) : ""; // the text keeps its own spaces
                        // A target without a UIInput prints a notice, but a frame still runs.
                        if (input == null) output.AppendLine("no input: " + a[1]);
                        else input.value = text;
                        EngineHost.Frame();
                    }
                    break;
                case "key":
                    // Only the escape key is known, in any letter case. Any other name prints
                    // "unknown key" and still runs a frame.
                    if (a.Length > 1 && a[1].ToLowerInvariant() == "escape") EngineHost.PressKey(KeyCode.Escape);
                    else output.AppendLine("unknown key " + (a.Length > 1 ? a[1] : ""));
                    EngineHost.Frame();
                    break;
                case "set":
                    // "set location" takes "lat,lon" or "off". For "set net", any value other than
                    // "off" turns the network on.
                    if (a.Length > 2 && a[1] == "location") SetLocation(a[2]);
                    else if (a.Length > 2 && a[1] == "net")
                        EngineHost.SetReachability(a[2] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
                    else output.AppendLine("usage: set location LAT,LON|off or set net on|off");
                    EngineHost.Frame();
                    break;
                case "show":
                    // Show only reads the scene, so no frame is run.
                    Show(output);
                    break;
                case "where":
                    // Prints the local position and scale, which are relative to the object's
                    // parent.
                    if (Target(a, 1, output) is GameObject placed)
                        output.AppendLine(PathOf(placed) + ": position " + placed.transform.localPosition + " scale " + placed.transform.localScale);
                    break;
                case "quit":
                    // Ends the session directly, without running a frame.
                    Quit = true;
                    break;
                default:
                    // Unknown words are reported, not thrown, so they never count as a bad
                    // command.
                    output.AppendLine("unknown command " + a[0]);
                    break;
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads the same on any locale. A missing
        /// index throws ArgumentException, which Run turns into "bad command".
        /// </summary>
        static float Number(string[] a, int i)
        {
            if (i >= a.Length) throw new ArgumentException("missing number");
            return float.Parse(a[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns object rather than GameObject so that callers can test "is GameObject" in one
        /// step. Problems are printed into the output instead of being thrown.
        /// </summary>
        object Target(string[] a, int i, StringBuilder output)
        {
            if (i >= a.Length) { output.AppendLine("missing path"); return null; }
            GameObject go = Find(a[i]);
            if (go == null) output.AppendLine("no object " + a[i]);
            else if (!go.activeInHierarchy) output.AppendLine("hidden: " + PathOf(go));
            return go;
        }

        void Touch(float x, float y, string phaseName)
        {
            // "none" clears all touches and moves the mouse with no button held, for pointer
            // movement without a touch.
            if (phaseName.ToLowerInvariant() == "none")
            {
                EngineHost.SetTouches();
                EngineHost.SetMouse(new Vector3(x, y, 0f), false);
                EngineHost.Frame();
                return;
            }
            // The phase name is matched case-insensitively against Unity's TouchPhase. An unknown
            // name throws ArgumentException and is reported as a bad command.
            TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), phaseName, true);
            // There is always a single finger, id 0, with a tap count of 1.
            var touch = new UnityEngine.Touch { fingerId = 0, position = new Vector2(x, y), phase = phase, tapCount = 1 };
            EngineHost.SetTouches(touch);
            // The mouse mirrors the touch: the button is held for Began, Moved and Stationary, and
            // released for Ended and Canceled.
            EngineHost.SetMouse(new Vector3(x, y, 0f), phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
            EngineHost.Frame();
            // After an end or cancel, one more frame runs with no touches, so the ended touch is
            // visible for exactly one frame.
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
            {
                EngineHost.SetTouches();
                EngineHost.Frame();
            }
        }

        static void SetLocation(string value)
        {
            // null or "off" disables location services. The zero coordinates are passed only
            // because a value is needed.
            if (value == null || value == "off")
            {
                EngineHost.SetLocation(false, 0f, 0f);
                return;
            }
            // Expects "lat,lon" with the invariant culture. For example, "10.5,-20.25" enables
            // location at 10.5, -20.25.
            string[] p = value.Split(',');
            EngineHost.SetLocation(true, float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
        }

        // the first venue of Resources/Locations.txt, "lat,lon"
        static string DefaultVenue()
        {
            // Looked up beside the executable, not in the data folder.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Locations.txt");
            if (!File.Exists(file)) return null;
            string text = File.ReadAllText(file);
            // Each Regex.Match returns the first occurrence, which is why the first venue in the
            // file wins. The keys are matched exactly as spelled here.
            Match lat = Regex.Match(text, @"lattitude:(-?[0-9.]+)");
            Match lon = Regex.Match(text, @"longitude:(-?[0-9.]+)");
            // Both coordinates must be found. Otherwise the result is null and location starts
            // off.
            return lat.Success && lon.Success ? lat.Groups[1].Value + "," + lon.Groups[1].Value : null;
        }

        static string FindDefaultData()
        {
            // The current directory is tried first, then every folder from the executable's folder
            // up to the drive root.
            if (Directory.Exists(Path.Combine("example", "data"))) return Path.Combine("example", "data");
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "example", "data");
                if (Directory.Exists(candidate)) return candidate;
            }
            // When nothing is found, the relative path is still returned, and Start's GetFullPath
            // anchors it at the current directory.
            return Path.Combine("example", "data");
        }

        // a fresh process has fresh statics; an engine reset in-process forgets the scripts' static objects,
        // events and page registry the same way
        static void ResetStatics()
        {
            // Scans every type in the assembly that contains HomePage, the scripts' assembly.
            Assembly game = typeof(HomePage).Assembly;
            foreach (Type t in game.GetTypes())
            {
                // Static fields of an open generic type cannot be set, so generic definitions are
                // skipped. Their closed forms are handled through the base-type walk below.
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Constants and readonly fields are left alone. Only fields holding Unity
                    // objects or delegates are cleared, so static numbers, strings and collections
                    // keep their values across a reset.
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(null, null);
                }
                if (!t.IsAbstract && typeof(AutoSingletonManager).IsAssignableFrom(t))
                {
                    // Each singleton type keeps its instance in its closed AutoSingletonManager<T>
                    // base. That base is found by walking up the type's ancestors, and its
                    // _instance is cleared.
                    for (Type b = t.BaseType; b != null; b = b.BaseType)
                    {
                        if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(AutoSingletonManager<>))
                        {
                            b.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
                            break;
                        }
                    }
                }
            }
            UI.UIPageHandler.GetInstance().Destroy();
        }

        // ------------------------------------------------------------------ finding objects

        static IEnumerable<GameObject> Roots()
        {
            // Objects from SceneBuilder.Roots come first, because they include inactive objects
            // the engine does not list. The set drops duplicates, and Unity's bool test skips
            // destroyed objects.
            var seen = new HashSet<GameObject>();
            foreach (GameObject go in SceneBuilder.Roots)
                if (go && go.transform.parent == null && seen.Add(go)) yield return go;
            // Adds the topmost ancestor of every Transform the engine reports. This includes
            // objects made outside SceneBuilder, such as instantiated prefabs.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>())
            {
                Transform r = t;
                while (r.parent != null) r = r.parent;
                if (seen.Add(r.gameObject)) yield return r.gameObject;
            }
        }

        static IEnumerable<GameObject> All()
        {
            // A depth-first pre-order walk. Roots and children are pushed in reverse, so they pop
            // in their own order. For example, root A with children B and C yields A, then B and
            // everything under B, then C.
            var stack = new Stack<Transform>(Roots().Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                var children = new List<Transform>();
                foreach (Transform c in t) children.Add(c);
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i]);
            }
        }

        /// <summary>The object at PATH from the scene root ("DraftingPage/m_confirmBtn"). A segment may also name an
        /// object further down (the nearest one wins), so layout holders can be left out ("DraftingPage/m_playerCards.0")
        /// and a page moved into the game-loop bar is still found by its name; a segment also matches its "(Clone)" copies.
        /// Active objects win over hidden ones.</summary>
        public static GameObject Find(string path)
        {
            // Leading and trailing slashes are ignored. The first segment is compared against the
            // roots, including "(Clone)" copies.
            string[] parts = path.Trim('/').Split('/');
            var level = new List<Transform>();
            var roots = Roots().ToList();
            level.AddRange(roots.Where(r => Same(r.name, parts[0])).Select(r => r.transform));
            // When no root has that name, the nearest matching descendants of all roots are tried
            // instead. This is how a page that was moved under another object is still found.
            if (level.Count == 0) level = Nearest(roots.Select(r => r.transform), parts[0]);
            // Each further segment narrows the candidates to the nearest matches under each one.
            // Once none are left, the loop stops and the result is null.
            for (int i = 1; i < parts.Length && level.Count > 0; i++)
            {
                var next = new List<Transform>();
                foreach (Transform t in level) next.AddRange(Nearest(new[] { t }, parts[i]));
                level = next;
            }
            // The first active candidate in walk order is preferred, then the first hidden one,
            // and null when none match.
            return level.Select(t => t.gameObject).FirstOrDefault(g => g.activeInHierarchy) ?? level.Select(t => t.gameObject).FirstOrDefault();
        }

        // the descendants named so, at the smallest depth below the given objects
        static List<Transform> Nearest(IEnumerable<Transform> from, string name)
        {
            // A breadth-first search by depth layer. It stops at the first layer that has any
            // match and returns every match at that depth. The starting objects themselves are
            // never matched, only their descendants.
            var found = new List<Transform>();
            var layer = from.ToList();
            while (layer.Count > 0 && found.Count == 0)
            {
                var next = new List<Transform>();
                foreach (Transform t in layer)
                    foreach (Transform c in t)
                    {
                        if (Same(c.name, name)) found.Add(c);
                        next.Add(c);
                    }
                layer = next;
            }
            return found;
        }

        static bool Same(string name, string part)
        {
            // Every "(Clone)" in the name is removed, so "Cell(Clone)" matches "Cell".
            return name == part || name.Replace("(Clone)", "") == part;
        }

        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            // Builds the path from the object up to its root, joined with '/'. The result can be
            // passed back to Find.
            for (Transform t = go.transform; t != null; t = t.parent) parts.Insert(0, t.name);
            return string.Join("/", parts);
        }

        // ------------------------------------------------------------------ the screen

        void Show(StringBuilder output)
        {
            UI.UIPageBase page = UI.UIPageHandler.GetInstance().GetCurrentPage();
            // The result reads "page: ID Title", or "page: none" when the page handler has no
            // current page.
            string pageText = page == null ? "none" : page.PageID + " " + page.PageTittle;
            // When the current page is the navigation bar, the title of its centred sub-page is
            // appended in upper case.
            if (page is GameLoopNavigationBar bar && bar.m_navigatePages != null && bar.m_navigatePages.Length > 0)
                pageText += " / " + bar.GetCurrentPage().PageTittle.ToUpperInvariant();
            if (page != null && !page.gameObject.activeInHierarchy) pageText += " (hidden)";
            output.AppendLine("page: " + pageText);

            // the game-loop bar shows only its centred page
            var offScreen = new HashSet<Transform>();
            // Every navigation page except the centred one counts as off-screen. It is then left
            // out of "shown" and of the widget listing.
            if (GameLoopNavigationBar.instance != null && GameLoopNavigationBar.instance.m_navigatePages != null)
                foreach (UI.UIPageBase p in GameLoopNavigationBar.instance.m_navigatePages)
                    if (p != null && p != GameLoopNavigationBar.instance.GetCurrentPage()) offScreen.Add(p.transform);
            // Lists, by name, the other active objects that carry a UIPageBase, leaving out the
            // current page. When the bar is current, pages inside it are also left out, along with
            // anything off-screen.
            var shown = All().Where(g => g.activeInHierarchy && g.GetComponent<UI.UIPageBase>() != null && g.GetComponent<UI.UIPageBase>() != page
                && !(page is GameLoopNavigationBar && Under(g.transform.parent, new HashSet<Transform> { page.transform })) && !Under(g.transform, offScreen))
                .Select(g => g.name).ToList();
            if (shown.Count > 0) output.AppendLine("shown: " + string.Join(", ", shown));

            PopupDialoguePage dialog = PopupDialoguePage.instance;
            // Reported only while the dialog says it is showing and its holder is active in the
            // hierarchy.
            if (dialog != null && dialog.isShowing && dialog.m_holderGO.activeInHierarchy)
            {
                // When the single OK button is active, its text is shown. Otherwise the yes and no
                // texts are shown as "yes/no".
                string buttons = dialog.m_okBtn.activeSelf ? dialog.m_okBtnText.text : dialog.m_yesBtnText.text + "/" + dialog.m_noBtnText.text;
                output.AppendLine("dialog: " + OneLine(dialog.m_title.text) + " | " + OneLine(dialog.m_text.text) + " | " + buttons);
            }
            else output.AppendLine("dialog: none");
            if (PopupTutorialPage.instance != null && PopupTutorialPage.instance.IsShowing())
                output.AppendLine("tutorial: " + PopupTutorialPage.instance.m_title.text);

            // Lists every enabled widget on an active, on-screen object, in walk order. Labels
            // print their text, sprites their sprite name and textures their size. A widget whose
            // combined alpha is below 0.01 counts as invisible.
            foreach (GameObject go in All())
            {
                if (!go.activeInHierarchy || Under(go.transform, offScreen)) continue;
                foreach (UIWidget w in go.GetComponents<UIWidget>())
                {
                    if (!w.enabled || Alpha(w) < 0.01f) continue;
                    if (w is UILabel label && !string.IsNullOrEmpty(label.text))
                        output.AppendLine(PathOf(go) + ": " + OneLine(label.text));
                    else if (w is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName))
                        output.AppendLine(PathOf(go) + " [sprite]: " + sprite.spriteName);
                    else if (w is UITexture texture && texture.mainTexture != null)
                        output.AppendLine(PathOf(go) + " [texture]: " + texture.mainTexture.width + "x" + texture.mainTexture.height);
                }
            }
        }

        static bool Under(Transform t, HashSet<Transform> set)
        {
            // True when t itself or any ancestor of t is in the set. A null t gives false.
            for (; t != null; t = t.parent) if (set.Contains(t)) return true;
            return false;
        }

        static float Alpha(UIWidget w)
        {
            float a = w.alpha;
            // Multiplies the widget's alpha by the alpha of every UIPanel on its object and its
            // ancestors, stopping once the value reaches zero. For example, 0.8 under two panels
            // of 0.5 gives 0.2.
            for (Transform t = w.transform; t != null && a > 0f; t = t.parent)
            {
                UIPanel panel = t.GetComponent<UIPanel>();
                if (panel != null) a *= panel.alpha;
            }
            return a;
        }

        static string OneLine(string s)
        {
            // Drops carriage returns and turns each newline into " / ", so "a\r\nb" prints as "a /
            // b". A null string prints as an empty one.
            return (s ?? "").Replace("\r", "").Replace("\n", " / ");
        }
    }
}
