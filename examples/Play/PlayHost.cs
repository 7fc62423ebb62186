// The host's part of Unity for a typed session: each command is a tap, a drag, a contact, an animation event, time
// passing, the app going away, a tapped notification, or a look at the state. Execute runs one command, lets a
// frame pass so its effects land, and returns what changed (lines that went "-" and came "+"), plus any script
// exception the engine caught.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands and reports each command's effect as a diff of text lines.
/// Execute splits a line into words and hands them to a command helper. The helpers find objects by
/// name, path or tag and act on the game through button clicks, reflected method calls, reported
/// contacts, pointer gestures, animation events and notification taps, then let engine time pass
/// through EngineLoop. Report compares a fresh Snapshot with the previous one held in last and
/// appends exceptions from EngineLoop.Exceptions that have not been printed yet. Show prints the
/// full snapshot grouped into sections and moves the baseline, so the next diff starts from what
/// Show printed.
/// </summary>
public class PlayHost
{
    /// <summary>
    /// Help text returned for any malformed command; "help" is accepted as well, though it is not
    /// listed here.
    /// </summary>
    public const string Usage =
        "commands: tap <object> [method [arg]] | drag <x0> <y0> <x1> <y1> [object] | touch <tag> | anim <object> <method> | " +
        "wait <seconds> | away <seconds> | notify <id> | show | quit";

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any device and keeps dots in every printed
    /// number.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    readonly GameObject root;
    /// <summary>
    /// Baseline for the next diff. Report replaces it after each diff and Show replaces it after
    /// printing.
    /// </summary>
    List<string> last;
    /// <summary>
    /// Index into EngineLoop.Exceptions of the first exception not yet printed.
    /// </summary>
    int exceptionsSeen;

    public PlayHost(GameObject sceneRoot)
    {
        root = sceneRoot;
        // Taking the baseline here means the first command reports only what it changed, not the
        // whole scene as new.
        last = Snapshot();
        // Exceptions already in the engine's list when the host is created are never reported.
        exceptionsSeen = EngineLoop.Exceptions.Count;
    }

    /// <summary>Runs one typed command and returns what it printed or changed.</summary>
    public string Execute(string line)
    {
        // Splits on spaces and tabs and drops empty entries, so "tap  Btn" and "tap Btn" are the
        // same command; a null line counts as empty.
        string[] words = (line ?? "").Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string said;
        try
        {
            // Command words ignore case. A wrong word count returns the usage text before anything
            // runs or any snapshot is taken.
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    if (words.Length < 2) return Usage;
                    // Every word after the third is joined with single spaces, so "tap Label
                    // SetText hello world" passes "hello world" as one argument.
                    said = Tap(words[1], words.Length > 2 ? words[2] : null, words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    // One frame lets listeners and any coroutine started by the call take effect
                    // before the snapshot.
                    Frame();
                    break;
                case "drag":
                    if (words.Length < 5 || words.Length > 6) return Usage;
                    // Four coordinates are required; an optional sixth word names the object to
                    // drag on.
                    said = Drag(Num(words[1]), Num(words[2]), Num(words[3]), Num(words[4]), words.Length > 5 ? words[5] : null);
                    break;
                case "touch":
                    if (words.Length != 2) return Usage;
                    said = Touch(words[1]);
                    break;
                case "anim":
                    if (words.Length != 3) return Usage;
                    said = AnimEvent(words[1], words[2]);
                    break;
                case "wait":
                    // Zero and negative waits are refused. The number is parsed twice, once for
                    // the check and once for the advance.
                    if (words.Length != 2 || Num(words[1]) <= 0) return Usage;
                    EngineLoop.Advance(Num(words[1]));
                    said = "waited " + words[1] + " s";
                    break;
                case "away":
                    // Unlike wait, an absence of zero seconds is allowed.
                    if (words.Length != 2 || Num(words[1]) < 0) return Usage;
                    EngineLoop.Away(Num(words[1]));
                    // The frame after the absence gives the game one update before the snapshot.
                    Frame();
                    said = "the app was away for " + words[1] + " s";
                    break;
                case "notify":
                    if (words.Length != 2) return Usage;
                    // A non-numeric id, or one out of int range, throws here; the catch blocks
                    // below turn that into the usage text.
                    said = Notify(int.Parse(words[1], Inv));
                    break;
                case "show":
                    if (words.Length != 1) return Usage;
                    // Show returns without going through Report because it resets the baseline
                    // itself.
                    return Show();
                case "quit":
                    // quit only answers and changes no state.
                    return "bye";
                case "help":
                    return Usage;
                default:
                    return "unknown command '" + words[0] + "'. " + Usage;
            }
        }
        catch (FormatException)
        {
            // Num and int.Parse throw FormatException for text such as "abc", and int.Parse throws
            // OverflowException for ids beyond int. Either case means the command was mistyped.
            return Usage;
        }
        catch (OverflowException)
        {
            return Usage;
        }
        // Only commands that reach the end of the switch produce a diff. Usage replies and errors
        // leave the baseline as it was.
        return Report(said);
    }

    // ---------------------------------------------------------------- commands

    string Tap(string objectName, string method, string arg)
    {
        // Matches come in drawing order, topmost first, so a name shared by several objects picks
        // the one drawn on top.
        List<GameObject> found = FindActive(objectName);
        if (found.Count == 0) return "no active object '" + objectName + "'";
        if (method == null)
        {
            // A real tap on a button: nothing happens unless it is enabled and interactable.
            Button[] buttons = found.Select(g => g.GetComponent<Button>()).Where(b => b != null).ToArray();
            // Prefers a button that would respond. Failing that it keeps the first button, so a
            // disabled one is reported as disabled rather than as "not a button".
            Button button = buttons.FirstOrDefault(b => b.isActiveAndEnabled && b.interactable) ?? buttons.FirstOrDefault();
            if (button == null) return objectName + " is not a button; say which method: tap " + objectName + " <method> [arg]";
            if (!button.isActiveAndEnabled || !button.interactable) return "button " + objectName + " does not respond (disabled)";
            // Runs the listeners wired to the button's click event, as a press of it would.
            button.onClick.Invoke();
            return "clicked " + objectName;
        }
        // At most one argument can be given. It always fills the first parameter, and any later
        // parameters take their defaults.
        int given = arg == null ? 0 : 1;
        foreach (GameObject go in found)
        {
            // On each matching object, topmost first, the components are searched in order and
            // then the GameObject itself. The first method found is called, and the command ends
            // there.
            foreach (object target in go.GetComponents<Component>().Cast<object>().Concat(new object[] { go }))
            {
                MethodInfo m = FindMethod(target.GetType(), method, given);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    if (i < given)
                    {
                        // Convert returns null when the text does not fit the parameter type. The
                        // command then stops with a message instead of invoking with a wrong
                        // value.
                        object value = Convert(arg, ps[i].ParameterType);
                        if (value == null) return "cannot use '" + arg + "' as " + ps[i].ParameterType.Name + " for " + method;
                        args[i] = value;
                    }
                    else
                    {
                        // FindMethod only accepts methods whose parameters beyond the given count
                        // are optional, so a default value exists here.
                        args[i] = ps[i].DefaultValue;
                    }
                }
                try
                {
                    object result = m.Invoke(target, args);
                    // A method that returns IEnumerator does nothing until it is iterated.
                    // Starting it as a coroutine on its own behaviour makes it run over the
                    // following frames. On a target that is not a MonoBehaviour, the enumerator is
                    // dropped.
                    if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
                }
                catch (TargetInvocationException e)
                {
                    // The method's own exception is unwrapped and added to the engine's list, so
                    // Report prints it with "!" like one the engine caught. If the inner exception
                    // is null, Describe prints just "exception".
                    EngineLoop.Exceptions.Add(e.InnerException);
                }
                // The reply shows the argument as it was typed, not as it was converted.
                return "called " + target.GetType().Name + "." + m.Name + (arg == null ? "()" : "(" + arg + ")") + " on " + go.name;
            }
        }
        // Reached only when no component and no object among all matches has a method that fits
        // the argument count.
        return "no method " + method + " taking " + given + " argument(s) on " + objectName;
    }

    /// <summary>The method of that name taking the given number of arguments (optional ones may be left out):
    /// an exact parameter count first, then a public one.</summary>
    static MethodInfo FindMethod(Type type, string name, int given)
    {
        // Public and non-public instance methods qualify when the argument count lies between the
        // required and total parameter counts. For one argument, Play(int) and Play(int, bool =
        // false) both qualify, and Play(int) wins on the exact count. Among methods with equal
        // standing, a public one beats a non-public one.
        return type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == name && !m.IsGenericMethod)
            .Where(m => given >= m.GetParameters().Count(p => !p.IsOptional) && given <= m.GetParameters().Length)
            .OrderByDescending(m => m.GetParameters().Length == given)
            .ThenByDescending(m => m.IsPublic)
            .FirstOrDefault();
    }

    object Convert(string arg, Type type)
    {
        try
        {
            // A string parameter takes the text unchanged, including any spaces kept by Execute.
            if (type == typeof(string)) return arg;
            if (type == typeof(int)) return int.Parse(arg, Inv);
            if (type == typeof(long)) return long.Parse(arg, Inv);
            if (type == typeof(float)) return float.Parse(arg, Inv);
            if (type == typeof(double)) return double.Parse(arg, Inv);
            // bool.Parse accepts "true" or "false" in any letter case, and enum names are matched
            // ignoring case too.
            if (type == typeof(bool)) return bool.Parse(arg);
            if (type.IsEnum) return Enum.Parse(type, arg, true);
        }
        catch (Exception)
        {
            // Any parse failure, whether bad format or overflow, becomes null so the caller can
            // name the argument and type.
            return null;
        }
        // An object named by the argument: the active one first, else any in the scene.
        List<GameObject> named = FindActive(arg);
        // When nothing active matches, inactive objects under the scene root are searched, so a
        // hidden panel can still be passed as an argument.
        if (named.Count == 0) named = FindAny(arg);
        if (type == typeof(GameObject)) return named.FirstOrDefault();
        if (typeof(Component).IsAssignableFrom(type))
        {
            // The first matching object that carries a component of the wanted type supplies it.
            // Any other parameter type ends as null.
            return named.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        }
        return null;
    }

    string Drag(float x0, float y0, float x1, float y1, string objectName)
    {
        GameObject target;
        // A named target must be active, and the first one in drawing order is used.
        if (objectName != null)
        {
            target = FindActive(objectName).FirstOrDefault();
            if (target == null) return "no active object '" + objectName + "'";
        }
        else
        {
            // The play area (AreaController hands the touch to the launcher); in the level select, its page strip.
            AreaController area = UnityEngine.Object.FindObjectOfType<AreaController>();
            LevelPanelController pages = UnityEngine.Object.FindObjectOfType<LevelPanelController>();
            // The play area wins when both exist. Unity's bool conversion treats destroyed objects
            // as absent.
            target = area ? area.gameObject : pages ? pages.gameObject : null;
            if (target == null) return "nothing to drag on here (no play area or level page is shown)";
        }
        // The points are passed through as given; the scene's canvas spans 0..1080 by 0..1920 with
        // its centre at (540, 960).
        PointerHost.Gesture(target, new Vector2(x0, y0), new Vector2(x1, y1), 5);
        return "dragged on " + target.name + " from (" + x0 + ", " + y0 + ") to (" + x1 + ", " + y1 + ")";
    }

    string Touch(string tag)
    {
        // FindGameObjectWithTag sees only active objects, so the ball template kept under the
        // inactive prefab holder is never picked.
        GameObject ball = GameObject.FindGameObjectWithTag("PlayerTrigger");
        if (ball == null) return "no shot ball in play (an active object tagged PlayerTrigger)";
        // The ball is left out in case the tag asked for is its own.
        GameObject[] all = GameObject.FindGameObjectsWithTag(tag).Where(g => g != ball).ToArray();
        // A tagged object with a 2D collider is preferred; otherwise the first tagged object is
        // used.
        GameObject target = all.FirstOrDefault(g => g.GetComponent<Collider2D>() != null) ?? all.FirstOrDefault();
        if (target == null) return "no active object tagged " + tag;
        Physics2D.ReportContact(ball, target);
        // The frame after the reported contact lets its handlers run before the snapshot.
        Frame();
        return ball.name + " met " + target.name + " (" + tag + ")";
    }

    string AnimEvent(string objectName, string method)
    {
        List<GameObject> found = FindActive(objectName);
        if (found.Count == 0) return "no active object '" + objectName + "'";
        // Picks the first match with a behaviour that has a method of that name callable without
        // arguments. SendMessage then calls that method on every behaviour of the chosen object
        // that has it.
        GameObject go = found.FirstOrDefault(g => g.GetComponents<MonoBehaviour>().Any(b => FindMethod(b.GetType(), method, 0) != null));
        if (go == null) return "no receiver for " + method + " on " + objectName;
        go.SendMessage(method);
        Frame();
        return "animation event " + method + " on " + go.name;
    }

    string Notify(int id)
    {
        // Tap returns false when no scheduled notification has this id; the reply then lists the
        // ids that are scheduled.
        if (!UTNotifications.Manager.Instance.Tap(id))
        {
            string ids = string.Join(", ", UTNotifications.Manager.Instance.Scheduled.Select(n => "#" + n.id));
            return "no notification #" + id + " (scheduled: " + (ids.Length > 0 ? ids : "none") + ")";
        }
        Frame();
        return "tapped notification #" + id;
    }

    static void Frame()
    {
        // Advances the engine by one standard frame time.
        EngineLoop.Frame(EngineLoop.FrameTime);
    }

    static float Num(string s)
    {
        // Accepts a sign, decimals and an exponent, with a dot as the decimal separator whatever
        // the device culture.
        return float.Parse(s, NumberStyles.Float, Inv);
    }

    // ---------------------------------------------------------------- finding objects

    /// <summary>Active objects with this name, the one drawn on top (the latest in the hierarchy) first;
    /// "a/b" names b under an ancestor named a.</summary>
    List<GameObject> FindActive(string path)
    {
        // FindObjectsOfType returns only active objects. Every GameObject has a Transform, so
        // matching on Transform covers every active object, whatever its other components.
        List<GameObject> list = Match(UnityEngine.Object.FindObjectsOfType<Transform>(), path);
        // Descending order of the Order key; the minus reverses CompareTo, so the object drawn
        // last comes first.
        list.Sort((a, b) => -Order(a.transform).CompareTo(Order(b.transform)));
        return list;
    }

    /// <summary>Sibling indices from the top of the hierarchy down, comparable in drawing order.</summary>
    static string Order(Transform t)
    {
        string key = "";
        // Each step up puts the object's four-digit sibling index in front. A child at index 5
        // under a root at index 2 gives "0002.0005.". Comparing these keys as strings follows
        // hierarchy order, and a child's key sorts after its parent's.
        for (; t != null; t = t.parent) key = t.GetSiblingIndex().ToString("D4") + "." + key;
        return key;
    }

    List<GameObject> FindAny(string path)
    {
        // The true flag includes inactive descendants, but only objects under the scene root are
        // searched.
        return Match(root.GetComponentsInChildren<Transform>(true), path);
    }

    static List<GameObject> Match(IEnumerable<Transform> all, string path)
    {
        // The last part names the object itself. Earlier parts must appear among its ancestors in
        // the same order going upward, though not necessarily as direct parents.
        string[] parts = path.Split('/');
        var list = new List<GameObject>();
        foreach (Transform t in all)
        {
            if (t.name != parts[parts.Length - 1]) continue;
            Transform up = t.parent;
            int i = parts.Length - 2;
            for (; i >= 0 && up != null; up = up.parent)
            {
                // For "Page2/LevelBtn4", walking up from LevelBtn4 past any other ancestors to
                // Page2 moves i from 0 to -1, which is a match. With no ancestor named Page2, i
                // stays 0 and the object is skipped.
                if (up.name == parts[i]) i--;
            }
            if (i < 0) list.Add(t.gameObject);
        }
        return list;
    }

    // ---------------------------------------------------------------- what is on screen and saved

    string Report(string said)
    {
        var sb = new StringBuilder(said);
        List<string> now = Snapshot();
        // Lines are compared as multisets: order does not matter, and two equal lines count as
        // two.
        List<string> gone = Minus(last, now), came = Minus(now, last);
        foreach (string l in gone) sb.Append("\n  - ").Append(l);
        foreach (string l in came) sb.Append("\n  + ").Append(l);
        // A command that changed nothing still gets an explicit line, so an empty reply never
        // looks like a missing one.
        if (gone.Count == 0 && came.Count == 0) sb.Append("\n  (nothing changed)");
        // The baseline moves only after the diff, so each report is relative to the previous
        // report or show.
        last = now;
        AppendExceptions(sb);
        return sb.ToString();
    }

    void AppendExceptions(StringBuilder sb)
    {
        // Moves exceptionsSeen past each exception it prints, so every exception is printed once,
        // by whichever of Report or Show runs next.
        for (; exceptionsSeen < EngineLoop.Exceptions.Count; exceptionsSeen++)
        {
            sb.Append("\n  ! ").Append(Describe(EngineLoop.Exceptions[exceptionsSeen]));
        }
    }

    /// <summary>An exception in one line: its type, message and the script method it came from.</summary>
    public static string Describe(Exception e)
    {
        if (e == null) return "exception";
        // Frame 0 of the exception's own trace is the method it was thrown in. An exception that
        // was never thrown has no frames and gets no location.
        var trace = new System.Diagnostics.StackTrace(e);
        MethodBase where = trace.FrameCount > 0 ? trace.GetFrame(0).GetMethod() : null;
        return e.GetType().Name + ": " + e.Message + (where != null ? " (in " + where.DeclaringType?.Name + "." + where.Name + ")" : "");
    }

    static List<string> Minus(List<string> a, List<string> b)
    {
        // Each line of a removes one equal copy from a copy of b, and lines of a left without a
        // partner are returned. For a = [x, x, y] and b = [x], the result is [x, y].
        var rest = new List<string>(b);
        var list = new List<string>();
        foreach (string l in a)
        {
            if (!rest.Remove(l)) list.Add(l);
        }
        return list;
    }

    /// <summary>The whole state: panels and their texts, gold, the level in play, the save, notifications and
    /// what the stand-ins recorded (sounds: the last few).</summary>
    public string Show()
    {
        // The full snapshot adds the gold counter line for display. The baseline is taken without
        // it because Report compares against snapshots without that line; otherwise the line would
        // show as gone on the next command.
        List<string> now = Snapshot(true);
        last = Snapshot();
        var sb = new StringBuilder();
        // Panel lines are gathered into one comma-separated list with the "panel " prefix cut off,
        // and the loop below skips them.
        sb.Append("panels: ").Append(string.Join(", ", now.Where(l => l.StartsWith("panel ")).Select(l => l.Substring(6))));
        string section = null;
        List<string> sounds = now.Where(l => l.StartsWith("rec sound ")).ToList();
        foreach (string l in now)
        {
            if (l.StartsWith("panel ")) continue;
            // Each sound line carries its own "#n", so IndexOf finds its own position. All but the
            // last five are skipped here and counted at the end.
            if (l.StartsWith("rec sound ") && sounds.IndexOf(l) < sounds.Count - 5) continue;
            string head = l.Split(' ')[0];
            // The first word of a line picks its section. A line with any other first word is
            // printed as it is and ends the current section, so a later text line opens a new
            // "texts:" heading.
            string title = head == "text" ? "texts" : head == "save" ? "save" : head == "notification" ? "notifications" : head == "rec" ? "recorded" : null;
            if (title != null && title != section) sb.Append('\n').Append(title).Append(':');
            section = title;
            // A sectioned line loses its first word and is indented: "save Gold = 10" prints as "
            // Gold = 10" under "save:".
            sb.Append('\n').Append(title != null ? "  " + l.Substring(head.Length + 1) : l);
        }
        // Notifications always get a line, even when none are scheduled.
        if (!now.Any(l => l.StartsWith("notification "))) sb.Append("\nnotifications: none");
        if (sounds.Count > 5) sb.Append("\n  (").Append(sounds.Count).Append(" sounds in all)");
        AppendExceptions(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Describes the state as one fact per line. Report diffs these lines, so each fact must fit on
    /// one line and read the same in every frame where nothing changed.
    /// </summary>
    List<string> Snapshot(bool full = false)
    {
        var lines = new List<string>();
        TSUIController ui = TSUIController.Instance;
        GameManager gm = GameManager.Instance;
        if (ui != null)
        {
            // Every public GameObject field of TSUIController is treated as a panel and named
            // after its field. The grid and obj_GoldGroup fields are GameObjects that are not
            // panels, so they are skipped.
            foreach (FieldInfo f in typeof(TSUIController).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                GameObject panel = f.FieldType == typeof(GameObject) ? (GameObject)f.GetValue(ui) : null;
                if (panel == null || !panel.activeInHierarchy || f.Name == "grid" || f.Name == "obj_GoldGroup") continue;
                lines.Add("panel " + f.Name);
                foreach (Text t in panel.GetComponentsInChildren<Text>())
                {
                    if (!Visible(t)) continue;
                    // A text nested deeper than a direct child gets its parent's name in front, so
                    // texts with equal names in different groups stay apart.
                    string where = t.transform.parent != panel.transform ? t.transform.parent.name + "/" : "";
                    // Line breaks become " / " so one text never splits into several diff lines.
                    lines.Add("text " + f.Name + "/" + where + t.name + ": " + t.text.Replace("\n", " / "));
                }
            }
        }
        if (gm != null)
        {
            lines.Add("gold " + gm.GoldCount + ", hints " + gm.HintCount);
            // The counter counts up or down for about 3 s after a change; only show prints it.
            if (full && gm.txt_GoldText != null) lines.Add("gold counter shows " + gm.txt_GoldText.text);
            GameObject bg = GameObject.FindGameObjectWithTag("Theme_Bg");
            lines.Add("theme " + GameManager.THEME_TYPE + (bg != null && bg.GetComponent<Image>() != null ? ", background " + Hex(bg.GetComponent<Image>().color) : "") +
                ", language " + MonoSingleton<LocalizationService>.Instance.Localization);
            if (Camera.main != null) lines.Add("camera background " + Hex(Camera.main.backgroundColor));
            // A time scale of 1 adds no line; any other value is listed.
            if (Time.timeScale != 1) lines.Add("time scale " + Time.timeScale.ToString(Inv));
            LevelLines(lines, gm);
        }
        foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
        {
            // Animators on the launcher, and any animator inside a level, are left out; the rest
            // belong to menus and panels.
            if (a.GetComponent<BallController>() != null || a.GetComponentInParent<LevelInfoController>() != null) continue;
            foreach (string p in AnimatorFlags(a)) lines.Add("animator " + a.name + " " + p);
        }
        foreach (WinPanelController win in UnityEngine.Object.FindObjectsOfType<WinPanelController>())
        {
            // Stars earned are the star images that are active. The pass icon is the index of the
            // first icon scaled above 1 and is left out when there is none.
            int stars = win.img_Stars.Count(i => i.gameObject.activeInHierarchy);
            int icon = Array.FindIndex(win.PassIcon, i => i.transform.localScale.x > 1);
            lines.Add("win stars " + stars + (icon >= 0 ? ", pass icon " + icon : ""));
        }
        foreach (LevelBtnController b in UnityEngine.Object.FindObjectsOfType<LevelBtnController>())
        {
            // Each level button is named by the number shown on it.
            lines.Add("level button " + b.txt_Level.text + ": " + ButtonState(b));
        }
        // Keys are sorted ordinally so show lists the saves in the same order every time.
        foreach (string key in PlayerPrefs.Keys.OrderBy(k => k, StringComparer.Ordinal))
        {
            lines.Add("save " + key + " = " + Pref(key));
        }
        foreach (UTNotifications.ScheduledNotification n in UTNotifications.Manager.Instance.Scheduled)
        {
            lines.Add("notification " + n);
        }
        // Each recorder lists its calls in order, numbered from 1; a null list adds nothing.
        Rec(lines, "phone", NorvaZoUtils.Calls);
        Rec(lines, "ads", Heyzap.HeyzapAds.Shown);
        Rec(lines, "store", UnityEngine.Purchasing.StoreStandIn.Calls);
        Rec(lines, "sign-in", GooglePlayGames.PlayGamesPlatform.Calls);
        Rec(lines, "analytics", Firebase.FirebaseApp.Calls);
        Rec(lines, "attribution", AppsFlyer.Calls);
        Rec(lines, "transition", Transitioner.Instance != null ? Transitioner.Instance.Transitions : null);
        Rec(lines, "url", Application.OpenedUrls);
        Rec(lines, "scene", UnityEngine.SceneManagement.SceneManager.Loaded);
        if (Application.QuitRequested) lines.Add("rec app quit requested");
        TSSoundController sound = TSSoundController.Instance;
        // Played sounds come from the second audio source. The main source is reported only by its
        // volume and mute state.
        Rec(lines, "sound", sound != null && sound.secondAudioSource != null ? sound.secondAudioSource.Played : null);
        if (sound != null && sound.secondAudioSource != null && sound.secondAudioSource.mute) lines.Add("sound muted");
        if (sound != null && sound.mainAudioSource != null) lines.Add("music volume " + sound.mainAudioSource.volume.ToString("0.0", Inv) + (sound.mainAudioSource.mute ? ", muted" : ""));
        return lines;
    }

    static void LevelLines(List<string> lines, GameManager gm)
    {
        // Only the active object tagged Level is described; without one, no level lines are added.
        GameObject level = GameObject.FindGameObjectWithTag("Level");
        if (level == null) return;
        LevelInfoController info = level.GetComponent<LevelInfoController>();
        // currentLevel counts from 0 and the printed number counts from 1.
        lines.Add("level " + (gm.currentLevel + 1) + " (" + level.name + ")");
        BallController bc = level.GetComponentInChildren<BallController>();
        if (bc != null)
        {
            // The launcher's z rotation is folded into -180..180 and printed next to its allowed
            // range. The arrow, an unfinished entry animation and a fired shot are appended only
            // when present.
            lines.Add("launcher at " + Pos(bc.transform.position) + ", angle " + Angle(bc.transform.eulerAngles.z) +
                " (range " + bc.fArrowRotateRangeMin.ToString(Inv) + ".." + bc.fArrowRotateRangeMax.ToString(Inv) + ")" +
                (gm.arrow != null && gm.arrow.activeInHierarchy ? ", arrow shown " + Hex(gm.arrow.GetComponent<Image>().color) : "") +
                (gm.isCanShowArrow ? "" : ", entry animation not ended (anim Launcher showMsg)") +
                (bc.canDragAndRelease ? "" : ", shot fired"));
        }
        // The aim window is listed only while its min marker is not scaled to zero.
        if (info.obj_SightareaMin != null && info.obj_SightareaMin.transform.localScale != Vector3.zero)
        {
            lines.Add("aim window " + Angle(info.obj_SightareaMin.transform.eulerAngles.z) + ".." + Angle(info.obj_SightareaMax.transform.eulerAngles.z));
        }
        if (gm.dottedLine != null && gm.dottedLine.activeInHierarchy) lines.Add("aim line shown at " + Angle(gm.dottedLine.transform.eulerAngles.z) + ", " + Hex(gm.dottedLine.GetComponent<Image>().color));
        if (info.obj_Coins != null)
        {
            for (int i = 0; i < info.obj_Coins.Length; i++)
            {
                // A coin slot with no children counts as collected, and one with children as
                // waiting.
                if (info.obj_Coins[i] != null) lines.Add("coin " + (i + 1) + (info.obj_Coins[i].transform.childCount == 0 ? " collected" : " waiting"));
            }
        }
        foreach (SawToothSharpController saw in level.GetComponentsInChildren<SawToothSharpController>())
        {
            Image body = saw.m_normalArea != null ? saw.m_normalArea.GetComponent<Image>() : null;
            Collider2D solid = saw.m_normalArea != null ? saw.m_normalArea.GetComponent<Collider2D>() : null;
            lines.Add("saw block " + saw.name + ": teeth " + (saw.isShowSaw ? "shown" : "hidden") +
                (body != null ? ", body alpha " + body.color.a.ToString("0.0", Inv) : "") + (solid != null && !solid.enabled ? ", passable" : ""));
        }
        foreach (SwitchProperty sw in level.GetComponentsInChildren<SwitchProperty>())
        {
            Collider2D c = sw.GetComponent<Collider2D>();
            lines.Add("switch " + sw.name + " (" + sw.str_SwitchName + ")" + (c != null && !c.enabled ? " used" : " ready"));
        }
        foreach (MoveBlockController mb in level.GetComponentsInChildren<MoveBlockController>())
        {
            lines.Add("movable block " + mb.BlockArea.name + " at " + Pos(mb.BlockArea.transform.position));
        }
        foreach (AutoMoveBlockController amb in level.GetComponentsInChildren<AutoMoveBlockController>())
        {
            lines.Add("moving block " + amb.BlockArea.name + " at " + Pos(amb.BlockArea.transform.position));
        }
        foreach (BlockReflectFading fade in level.GetComponentsInChildren<BlockReflectFading>())
        {
            Collider2D c = fade.obj_BlockReflect.GetComponent<Collider2D>();
            lines.Add("fading block " + fade.obj_BlockReflect.name + ": alpha " + fade.obj_BlockReflect.GetComponent<Image>().color.a.ToString("0.0", Inv) + (c != null && !c.enabled ? ", passable" : ""));
        }
        // Unity names a copy of the ShootBall template "ShootBall(Clone)". Only a copy under this
        // level counts as in play.
        GameObject ball = GameObject.Find("ShootBall(Clone)");
        if (ball != null && ball.transform.IsChildOf(level.transform))
        {
            lines.Add("shot ball in play" + (ball.GetComponent<Magnet>() != null && ball.GetComponent<Magnet>().isMagnet ? ", magnet on" : ""));
        }
    }

    static string ButtonState(LevelBtnController b)
    {
        // Same order as the state panels built for a level button: Curr, Cannot, Pass0, Pass1,
        // Pass2, Skip. The first active panel decides, and none active gives "blank".
        string[] names = { "current", "locked", "passed", "passed, 1 coin", "passed, 2 coins", "skipped" };
        for (int i = 0; i < b.obj_Panels.Length && i < names.Length; i++)
        {
            if (b.obj_Panels[i].activeSelf) return names[i];
        }
        return "blank";
    }

    static IEnumerable<string> AnimatorFlags(Animator a)
    {
        // The stand-in Animator only remembers what the game set; its parameters are read here.
        FieldInfo f = typeof(Animator).GetField("m_Params", BindingFlags.Instance | BindingFlags.NonPublic);
        // The parameters are read by reflection from a non-public field. If there is no such
        // field, or it does not hold a string-keyed dictionary, no lines are produced.
        var values = f != null ? f.GetValue(a) as Dictionary<string, object> : null;
        if (values == null) yield break;
        // Sorted by parameter name so the lines keep a fixed order.
        foreach (var kv in values.OrderBy(kv => kv.Key, StringComparer.Ordinal)) yield return kv.Key + "=" + kv.Value;
    }

    static void Rec(List<string> lines, string what, IList<string> calls)
    {
        if (calls == null) return;
        // Numbering starts at 1 and follows list order, which also keeps equal calls apart as
        // separate lines.
        for (int i = 0; i < calls.Count; i++) lines.Add("rec " + what + " #" + (i + 1) + " " + calls[i]);
    }

    static bool Visible(Text t)
    {
        // Empty text, a fully transparent colour and a cross-fade at zero all count as not
        // visible.
        if (string.IsNullOrEmpty(t.text) || t.color.a <= 0 || t.crossFadeAlpha <= 0) return false;
        Vector3 s = t.transform.lossyScale;
        // Zero scale on either axis, set on the text or on any ancestor, hides it as well.
        return s.x != 0 && s.y != 0;
    }

    static string Pref(string key)
    {
        const string none = "\u0001";
        // Unity stores each pref as one type. Asking for a string with a sentinel default tells
        // whether the key holds a string.
        string s = PlayerPrefs.GetString(key, none);
        // Line breaks and the whitespace around them are removed so a multi-line value stays on
        // one diff line.
        if (s != none) return Regex.Replace(s, @"\s*[\r\n]+\s*", "");
        // Next the key is tried as an int with int.MinValue as the sentinel; otherwise it is read
        // as a float.
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        if (i != int.MinValue) return i.ToString(Inv);
        return PlayerPrefs.GetFloat(key, 0).ToString(Inv);
    }

    static string Pos(Vector3 p)
    {
        // Rounded to whole units, so differences under half a unit do not change the line.
        return "(" + p.x.ToString("0", Inv) + ", " + p.y.ToString("0", Inv) + ")";
    }

    static string Angle(float z)
    {
        // Folds any angle into -180..180. 350 becomes -10.0; -370 gives -10 % 360 = -10, then 350,
        // then -10.0.
        z = ((z % 360) + 360) % 360;
        if (z > 180) z -= 360;
        return z.ToString("0.0", Inv);
    }

    static string Hex(Color c)
    {
        // Each channel is scaled to 0..255 and rounded half to even, so (1, 0.5, 0) gives
        // "#FF8000". Alpha is added only when it is not 1, as in " alpha 0.5".
        return "#" + ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2") +
            (c.a != 1 ? " alpha " + c.a.ToString("0.0#", Inv) : "");
    }
}
