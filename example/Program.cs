// The example host: does the engine player's part. It builds each scene's objects in code, as the
// game's scenes would hold them, with blank placeholder sprites and sounds that carry names, feeds
// typed commands into frames and shows what a player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Thirteen names: Menu first, then Cutscene 1, fight 1, Cutscene 2 and so on up to fight 6;
    /// Main accepts only these, matched exactly and with case.
    /// </summary>
    static readonly string[] sceneNames = Enumerable.Range(1, 6).SelectMany(i => new[] { "Cutscene " + i, "fight " + i }).Prepend("Menu").ToArray();

    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Menu";
        if (!sceneNames.Contains(scene))
        {
            Console.WriteLine("no scene " + scene + "; scenes: " + string.Join(", ", sceneNames));
            return;
        }
        Start(scene);
        string line;
        // Quit is checked before each read, so once a command makes the game quit no further line
        // is read; the loop also ends when input runs out.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string reply = Command(line);
            if (reply != "") Console.WriteLine(reply);
        }
        Console.WriteLine(Engine.quit ? "the game quit" : "end of input");
    }

    public static void Start(string scene)
    {
        Engine.Reset();
        Engine.sceneBuilder = Scenes.Build;
        // LoadScene only marks the scene as pending; the frame that follows builds it through
        // Scenes.Build and starts its behaviours, so the first command already finds the scene's
        // objects.
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs one typed command and returns what it answers.</summary>
    public static string Command(string line)
    {
        // Taken before the command runs so that a scene change it causes can be reported at the
        // end.
        string scene = SceneManager.GetActiveScene().name;
        // At most two parts, so a name with spaces stays whole: "button New Game" gives the
        // command "button" and the argument "New Game".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        // A wait with an unreadable number, or a toggle not ending in on or off, falls through to
        // the unknown-command answer; for "toggle Fullscreen on" the name is everything before the
        // last space, Fullscreen.
        string reply = words[0] switch
        {
            "click" => Frame(() => Input.Press(KeyCode.Mouse0)),
            "key" => WithKey(argument, key => Frame(() => Input.Press(key))),
            "hold" or "release" => WithKey(argument, key => Hold(key, words[0] == "hold")),
            "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) => Wait(seconds),
            "button" => WithShown<Button>(argument, button => button.onClick?.Invoke()),
            "toggle" when argument.EndsWith(" on") || argument.EndsWith(" off") => WithShown<Toggle>(argument[..Math.Max(0, argument.LastIndexOf(' '))], toggle => toggle.isOn = argument.EndsWith(" on")),
            "hover" => WithShown<IPointerEnterHandler>(argument, target => target.OnPointerEnter(new PointerEventData())),
            "leave" => WithShown<IPointerExitHandler>(argument, target => target.OnPointerExit(new PointerEventData())),
            "look" => Look(),
            "" => "",
            _ => "unknown command: " + line.Trim() + " (click, key K, hold K, release K, wait S, button B, toggle T on|off, hover B, leave B, look)",
        };
        string now = SceneManager.GetActiveScene().name;
        // When the reply is empty, trimming the leading newline leaves only "scene: " and the new
        // scene's name.
        return now == scene ? reply : (reply + "\nscene: " + now).TrimStart('\n');
    }

    static string Frame(Action input)
    {
        // The press is set before the frame so that the frame's scripts see it as just pressed;
        // the engine clears presses at the end of that frame.
        input();
        Engine.Frame();
        return "";
    }

    static string Hold(KeyCode key, bool down)
    {
        // No frame runs: the key counts as held in every later frame until it is released.
        Input.Hold(key, down);
        return "";
    }

    static string Wait(float seconds)
    {
        // Runs one frame per 0.02 s, rounded: "wait 1" gives 50 frames, or fewer if the game
        // quits.
        Engine.Run(seconds);
        return "";
    }

    /// <summary>
    /// IsDefined is needed because TryParse also accepts numbers, so "9" would parse to a value
    /// that names no key.
    /// </summary>
    static string WithKey(string name, Func<KeyCode, string> use) =>
        Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key) ? use(key) : "unknown key: " + name + " (" + string.Join(", ", Enum.GetNames<KeyCode>()) + ")";

    /// <summary>Acts on the shown object of that name through a component of type T, then runs a frame.</summary>
    static string WithShown<T>(string name, Action<T> act)
    {
        // Only active objects are found, the first in creation order: of the menu's three Back
        // buttons, only the one on the shown canvas matches.
        var found = GameObject.Find(name);
        T target = found == null ? default : found.GetComponent<T>();
        if (target == null) return "no " + typeof(T).Name + " shown named " + name;
        return Frame(() => act(target));
    }

    /// <summary>What a player would see: every active object with what it shows.</summary>
    public static string Look()
    {
        var seen = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        // Objects appear in creation order; a child under an inactive parent is left out.
        foreach (var shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            seen.Append("\n  " + shown.name + " at " + (Vector2)shown.transform.position);
            var sprite = shown.GetComponent<SpriteRenderer>();
            if (sprite != null)
                seen.Append(sprite.enabled ? $" sprite {sprite.sprite?.name ?? "none"} {sprite.color}{(sprite.flipX ? " flipped" : "")} order {sprite.sortingOrder}" : " sprite hidden");
            var text = shown.GetComponent<TMP_Text>();
            if (text != null) seen.Append($" text \"{text.text}\" {text.color}");
            var line = shown.GetComponent<LineRenderer>();
            // Only the first two points are shown, and only for a line with at least two.
            if (line != null && line.enabled && line.positionCount > 1)
                seen.Append($" line {(Vector2)line.GetPosition(0)} to {(Vector2)line.GetPosition(1)} {line.startColor} width {line.startWidth}");
        }
        return seen.ToString();
    }
}
