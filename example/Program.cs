// The host: boots the Title scene, then reads one key command a line from standard input and,
// after each, prints what a player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Register fills the table of scene builders that Boot and later scene loads look up by name,
    /// so it has to run first; one frame then runs before the first report.
    /// </summary>
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        Runtime.Boot("Title");
        Runtime.Frame();
        Report();
        string line;
        while (!Runtime.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            Report();
        }
        // Application.Quit saves on its own, but the loop also ends when input runs out, so prefs
        // are written here as well.
        PlayerPrefs.Save();
    }

    static readonly (string word, KeyCode key)[] keys =
    {
        ("z", KeyCode.Z), ("x", KeyCode.X), ("a", KeyCode.A), ("l", KeyCode.L), ("space", KeyCode.Space),
        ("up", KeyCode.UpArrow), ("down", KeyCode.DownArrow), ("left", KeyCode.LeftArrow), ("right", KeyCode.RightArrow),
    };

    /// <summary>`KEY [frames]` taps a key and runs the frames (1 unless given), `hold KEY frames` holds it, `wait frames` runs frames.</summary>
    public static void Run(string command)
    {
        string[] words = command.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) { return; }
        // A numeric last word is the frame count, otherwise one frame runs: "z 3" taps Z and runs
        // 3 frames, and "hold left 20" holds Left for 20 frames.
        int frames = int.TryParse(words[^1], out int n) ? n : 1;
        KeyCode key = keys.FirstOrDefault(k => k.word == words[words[0] == "hold" && words.Length > 1 ? 1 : 0]).key;
        switch (words[0])
        {
            case "wait":
                break;
            case "hold":
                Input.Hold(key);
                // Hold returns right after releasing, so the shared Frames call below does not run
                // its frames a second time.
                Runtime.Frames(frames);
                Input.Release(key);
                return;
            default:
                // An unknown word runs no frame at all.
                if (!keys.Any(k => k.word == words[0])) { Console.WriteLine("unknown command: " + command); return; }
                Input.Press(key);
                break;
        }
        Runtime.Frames(frames);
    }

    static void Report()
    {
        Console.WriteLine($"[{Runtime.SceneName}] frame {Runtime.FrameCount}");
        foreach (string entry in Runtime.Log) { Console.WriteLine("  log: " + entry); }
        // The log is cleared once printed, so each entry appears in only one report.
        Runtime.Log.Clear();
        // Only text a player could read is listed: enabled, non-empty and not fully transparent;
        // line breaks print as " / ".
        foreach (Text text in Shown<Text>().Where(t => t.enabled && t.text != "" && t.color.a > 0))
        {
            Console.WriteLine($"  text {text.name}: {text.text.Replace("\n", " / ")}");
        }
        foreach (Image fade in Shown<Image>().Where(i => i.name.StartsWith("Fade") && i.fillAmount > 0 && i.color.a > 0))
        {
            Console.WriteLine($"  fade {fade.name}: fill {fade.fillAmount:F2}, alpha {fade.color.a:F2}");
        }
        foreach (Image image in Shown<Image>().Where(i => i.enabled && i.sprite != null && i.color.a > 0))
        {
            Console.WriteLine($"  image {image.name}: {image.sprite.name}");
        }
        foreach (SpriteRenderer sprite in Shown<SpriteRenderer>().Where(s => s.enabled && s.sprite != null && s.color.a > 0))
        {
            Console.WriteLine($"  sprite {sprite.name}: {sprite.sprite.name} at {sprite.transform.position}");
        }
    }

    /// <summary>
    /// FindObjectsOfType skips objects that are inactive in the hierarchy, so inactive windows and
    /// their children stay out of the report.
    /// </summary>
    static T[] Shown<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }
}
