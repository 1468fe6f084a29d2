// Stand-in for the Unity player: starts on the Menu scene and runs the frame loop on typed commands,
// one a line: click NAME, slide NAME VALUE, key KEY, axis NAME VALUE, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        Console.WriteLine("Type click NAME, slide NAME VALUE, key KEY, axis NAME VALUE, wait SECONDS, show or quit.");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line, Console.Out);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
            }
        }
        if (!Engine.QuitRequested)
            Application.Quit();
    }

    /// <summary>
    /// Lays out the Menu scene as the player does at launch.
    /// </summary>
    public static void Start()
    {
        Engine.SceneLoader = name => { Scenes.Lay(name); loaded = true; };
        Engine.LoadScene("Menu");
        Frame();
    }

    static bool loaded;

    /// <summary>
    /// One frame; a scene laid out in it gets its first frame too, so its Start has run.
    /// </summary>
    static void Frame()
    {
        loaded = false;
        Engine.Frame();
        if (loaded)
            Engine.Frame();
    }

    public static void Run(string line, TextWriter output)
    {
        // The last word of slide and axis is the value; a name may hold spaces ("Mouse X").
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        int last = rest.LastIndexOf(' ');
        string[] args = words[0] == "slide" || words[0] == "axis" ? new[] { rest.Substring(0, Math.Max(last, 0)), rest.Substring(last + 1) } : new[] { rest };
        switch (words[0])
        {
            case "click":
                var target = Find(args[0], output);
                // A graphic that lets raycasts through hands the click on to the button under it.
                while (target != null && target.GetComponent<Button>() == null && target.GetComponent<ICanvasRaycastFilter>() is ICanvasRaycastFilter filter && !filter.IsRaycastLocationValid(Vector2.zero, null))
                    target = target.transform.parent.gameObject;
                var button = target == null ? null : target.GetComponent<Button>();
                if (target != null && (button == null || !button.interactable))
                    output.WriteLine(args[0] + " can't be clicked.");
                else if (button != null)
                    button.onClick.Invoke();
                Frame();
                break;
            case "slide":
                var slider = Find(args[0], output)?.GetComponent<Slider>();
                if (slider != null)
                    slider.value = Number(args[1]);
                Frame();
                break;
            case "key":
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                Frame();
                break;
            case "axis":
                Input.SetAxis(args[0], Number(args[1]));
                break;
            case "wait":
                for (int frames = (int)Math.Round(Number(args[0]) / 0.02f); frames > 0 && !Engine.QuitRequested; frames--)
                    Frame();
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                Application.Quit();
                break;
            case "":
                break;
            default:
                output.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The active object of that name, the deepest match last laid out winning ties.
    /// </summary>
    public static GameObject Find(string name, TextWriter output)
    {
        var found = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).LastOrDefault(g => g.name == name);
        if (found == null)
            output.WriteLine("No active object named " + name + ".");
        return found;
    }

    /// <summary>
    /// Prints the active panels and what they show: texts, buttons, sliders, gauges, pictures.
    /// </summary>
    static void Show(TextWriter output)
    {
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == "Canvas"))
            Show(root, 0, output);
        var main = MainController.Instance;
        if (main != null && main.node != null)
        {
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Train: {0:0} km/h on {1}, at {2}{3}, lights {4}, camera at {5}", main.kmh, main.node.name,
                main.player.transform.position, main.player.in_tunnel ? " in the tunnel" : "", main.lights[0].enabled ? "on" : "off", main.cam.transform.parent?.name));
            output.WriteLine("Sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.volume > 0).Select(a => a.name)));
            if (main.fpsController.activeSelf)
                output.WriteLine("Walker at " + main.fpsController.transform.position);
        }
    }

    static void Show(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf)
            return;
        string what = "";
        var text = t.GetComponent<Text>();
        if (text != null)
            what += " \"" + text.text + "\"";
        var button = t.GetComponent<Button>();
        if (button != null)
            what += button.interactable ? " [button]" : " [locked]";
        var slider = t.GetComponent<Slider>();
        if (slider != null)
            what += " = " + slider.value.ToString(CultureInfo.InvariantCulture);
        var gauge = t.GetComponent<Mesurer>();
        if (gauge != null)
            what += " = " + gauge.Value.ToString("0.#", CultureInfo.InvariantCulture);
        var image = t.GetComponent<Image>();
        if (image != null && image.enabled && (image.overrideSprite ?? image.sprite) != null)
            what += " <" + (image.overrideSprite ?? image.sprite).name + ">";
        if (image != null && image.color.a == 0)
            what += " (clear)";
        // Plain placeholders with nothing to show are left out.
        if (what != "" || t.childCount > 0)
            output.WriteLine(new string(' ', depth * 2) + t.name + what);
        foreach (Transform child in t)
            Show(child, depth + 1, output);
    }
}
