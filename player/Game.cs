// The player: does the Unity player's part and no more. It starts the game with the scene "Loading",
// runs the frames, and turns commands into touches or mouse input, physics contacts, button presses and
// the store's answers, printing what happens. The tests drive the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Scenes.Register must run before the first LoadScene, because it binds each scene name,
    /// "Loading" included, to the code that builds it.
    /// </summary>
    public Game(string dataPath, bool editor)
    {
        Host.Reset(dataPath, editor);
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Host.Frame();
    }

    /// <summary>Runs one command line; false once the player quits.</summary>
    public bool Do(string line)
    {
        // Empty entries are dropped, so repeated spaces still give clean words: "frames   3"
        // becomes ["frames", "3"].
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or a first word starting with # is a comment and keeps the player running.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        try
        {
            switch (words[0])
            {
                case "scene":
                    // The first name replaces the loaded scenes and an optional second is added on
                    // top, as FadeManager does for a stage: "scene DestScene0 DestScene3".
                    SceneManager.LoadScene(words[1]);
                    if (words.Length > 2) SceneManager.LoadScene(words[2], LoadSceneMode.Additive);
                    Host.Frame();
                    break;
                case "frames":
                    // A count of zero or less runs no frames, and a word that is not an integer
                    // throws FormatException, which is reported below.
                    for (int i = int.Parse(words[1]); i > 0; i--) Host.Frame();
                    break;
                // The pointer commands take x and y, then an optional finger index.
                case "down": Press(words, TouchPhase.Began); break;
                case "move": Press(words, TouchPhase.Moved); break;
                case "up": Press(words, TouchPhase.Ended); break;
                // Every word after the method name is joined back with single spaces into one
                // argument, or null when there are none.
                case "click": Click(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
                case "type": Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2)); break;
                case "hit": Host.Contact(Find(words[1]), Find(words[2]), Number(words[3])); break;
                case "buy": Buy(words[1]); break;
                // Any word other than "on" turns the network off.
                case "net": Host.Online = words[1] == "on"; break;
                case "ads": Host.AdOutcome = words[1] == "ready" ? "finished" : words[1]; break;
                case "show":
                    // With a path, the objects Host.Walk yields from that object are printed;
                    // without one, those of Host.Objects. Each gets one Describe line.
                    foreach (var go in words.Length > 1 ? Host.Walk(Find(words[1])) : Host.Objects()) Host.Output(Describe(go));
                    break;
                case "prefs":
                    foreach (var pref in Host.Prefs()) Host.Output(pref);
                    break;
                case "quit":
                    Host.Quit();
                    // Returning false ends Program's input loop.
                    return false;
                default:
                    Host.Output("? unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Only these four exception types are reported as a line starting with "?". They cover
            // a missing word (index), a bad number (format), null lookups, and the
            // ArgumentException that Find, Click and Buy throw on a bad request. Any other
            // exception propagates.
            Host.Output("? " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on every machine, whatever its locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Press(string[] words, TouchPhase phase)
    {
        // The finger index is 0 when the optional fourth word is absent.
        Host.Pointer(words.Length > 3 ? int.Parse(words[3]) : 0, Number(words[1]), Number(words[2]), phase);
        Host.Frame();
    }

    /// <summary>A path as GameObject.Find takes it, where a segment "#N" is the N-th child.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        // The first segment is looked up with GameObject.Find, and each later one is looked up
        // under the object before it.
        var go = GameObject.Find(parts[0]);
        for (int i = 1; go != null && i < parts.Length; i++)
        {
            var t = go.transform;
            // "Canvas/#2/Text" takes Canvas, then its child at index 2, then that child's child
            // named Text. A "#" segment that is not a number, or whose index is too large, gives
            // null.
            var child = !parts[i].StartsWith("#") ? t.Find(parts[i])
                : int.TryParse(parts[i].Substring(1), out var n) && n < t.childCount ? t.GetChild(n) : null;
            // A null ends the loop at once, so the remaining segments are not looked up.
            go = child == null ? null : child.gameObject;
        }
        return go ?? throw new ArgumentException("no object " + path);
    }

    // The store's answers to a purchase: only `buy` gives them.
    static readonly string[] StoreAnswers = { "OnNoAdsComplete", "OnNoAdsFailed", "OnInfinityComplete", "OnInfinityFailed" };

    // What a UI button does: the public method of the object's script that has it.
    static void Click(GameObject go, string method, string arg)
    {
        // The scripts are tried in the order GetComponents returns them, and the first one with a
        // public instance method of that name takes the click.
        foreach (var script in go.GetComponents<MonoBehaviour>())
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null) continue;
            // The store's answers are refused here so that only the buy command, which clicks
            // first, can deliver them.
            if (script is PurchaseManager && StoreAnswers.Contains(method)) throw new ArgumentException(method + " is the store's answer: use buy");
            var ps = m.GetParameters();
            if (ps.Length > 1) throw new ArgumentException(method + " takes " + ps.Length + " arguments, not a button's one");
            // An int parameter gets the argument parsed. A missing argument then makes
            // int.Parse(null) throw ArgumentNullException, an ArgumentException that Do reports.
            // Any other parameter type gets the string as it is.
            var args = ps.Length == 0 ? new object[0] : new[] { ps[0].ParameterType == typeof(int) ? int.Parse(arg) : (object)arg };
            try { m.Invoke(script, args); }
            catch (TargetInvocationException e) { Host.Fail(e.InnerException); }
            return;
        }
        throw new ArgumentException(go.name + " has no " + method);
    }

    // Unity IAP's purchase button and the store: the store stand-in always answers unpaid.
    static void Buy(string item)
    {
        // Of the built scenes, only _StageSelect has a PurchaseManager.
        var store = UnityEngine.Object.FindObjectOfType<PurchaseManager>() ?? throw new ArgumentException("no store in this scene");
        // The order is the button's click, then the printed store line, then the failed answer.
        if (item == "NoAds") store.OnNoAdsClick();
        else if (item == "Infinity") store.OnInfinityClick();
        else throw new ArgumentException("buy NoAds|Infinity");
        Host.Output("[store] " + item + ": not paid");
        if (item == "NoAds") store.OnNoAdsFailed();
        else store.OnInfinityFailed();
    }

    /// <summary>
    /// The name is built up from the root: a Panel under AdsPanel under Canvas gives
    /// "Canvas/AdsPanel/Panel".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static string Describe(GameObject go)
    {
        var parts = new List<string> { PathOf(go.transform) };
        var screen = go.transform.position;
        var onCanvas = false;
        // The loop starts at the object itself, so a Canvas on it or on any ancestor counts.
        for (var t = go.transform; t != null; t = t.parent) onCanvas |= t.GetComponent<Canvas>() != null;
        // Canvas objects already hold screen pixels, because Scenes.Ui places them that way. Only
        // other objects are projected through the main camera.
        if (!onCanvas && Camera.main != null) screen = Camera.main.WorldToScreenPoint(screen);
        // Camera objects get no position. Others are rounded to whole numbers: (359.6, 640.2)
        // prints "@(360,640)".
        if (go.GetComponent<Camera>() == null) parts.Add(string.Format(CultureInfo.InvariantCulture, "@({0:0},{1:0})", screen.x, screen.y));
        // Each component adds at most one part, and a component of a type not listed adds nothing.
        foreach (var c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case Text x: parts.Add("text=" + Quote(x.text) + (x.enabled ? "" : " off")); break;
                case TextMeshPro x: parts.Add("text=" + Quote(x.text) + (x.enabled ? "" : " off")); break;
                case InputField x: parts.Add("input=" + Quote(x.text)); break;
                // "0.##" prints alpha 1 as "1" and alpha 0.5 as "0.5".
                case CanvasGroup x: parts.Add(string.Format(CultureInfo.InvariantCulture, "group(alpha {0:0.##}{1})", x.alpha, x.interactable ? ", interactable" : "")); break;
                case Image x: parts.Add(string.Format(CultureInfo.InvariantCulture, "image({0}, fill {1:0.##}, alpha {2:0.##})", x.enabled ? "on" : "off", x.fillAmount, x.color.a)); break;
                case Button x: parts.Add(x.interactable ? "button(on)" : "button(off)"); break;
                case ParticleSystem x:
                    parts.Add("particles(" + (x.isPlaying ? "playing" : x.isPaused ? "paused" : "stopped") + ", " + x.particleCount + ", " + x.main.startColor.color + ")");
                    break;
            }
        }
        // Parts are separated by two spaces.
        return string.Join("  ", parts);
    }

    /// <summary>
    /// Carriage returns are dropped and line feeds are written as \n, so a text of several lines
    /// still prints on one output line.
    /// </summary>
    static string Quote(string text) => "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
}
