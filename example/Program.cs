// The start: plays the game's scenes on typed commands, one a line, and after each prints what the
// scripts logged and the screen in words.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Start only queues scene 0; this first Frame builds the Menu and runs its scripts' Awake and
    /// Start, so the first Show has a scene to print.
    /// </summary>
    static void Main()
    {
        Scenes.Start();
        Host.Frame();
        Show();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Splitting into at most two parts keeps everything after the first space as the
            // argument; a bare command such as "wait" gets an empty argument, which Number reads
            // as 0.
            var words = line.Trim().Split(' ', 2);
            string command = words[0], arg = words.Length > 1 ? words[1].Trim() : "";
            Console.WriteLine("> " + line.Trim());
            switch (command)
            {
                case "wait":
                    // Host.Run plays round(seconds × 60) frames, so "wait 0.5" plays 30 frames and
                    // "wait 0.001" plays none.
                    Host.Run(Number(arg));
                    break;
                case "click":
                    if (!Host.Click(arg)) Console.WriteLine(arg + " is hidden or locked: nothing happens");
                    // Each input command plays one frame afterwards, so the scripts react before
                    // Show prints.
                    Host.Frame();
                    break;
                case "hold":
                case "let":
                    if (!Scenes.Hold(arg, command == "hold")) Console.WriteLine(arg + " is hidden: nothing happens");
                    Host.Frame();
                    break;
                case "steer":
                    // The axis keeps its value across frames until the next steer, since Frame
                    // clears only pressed keys; "steer 3" is clamped to 1.
                    Host.SetAxis("Horizontal", Math.Clamp(Number(arg), -1f, 1f));
                    Host.Frame();
                    break;
                // This matches only when the argument names a KeyCode, otherwise the line falls to
                // default; the press lasts one frame, as Frame clears pressed keys at its end.
                case "key" when Enum.TryParse(arg, out KeyCode key):
                    Host.Press(key);
                    Host.Frame();
                    break;
                default:
                    Console.WriteLine("commands: click NAME, hold NAME, let NAME, steer N, key Escape, wait S");
                    // continue skips Show, so an unknown command prints only the help and plays no
                    // frame.
                    continue;
            }
            Show();
        }
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same in every locale; text that does not parse gives
    /// 0.
    /// </summary>
    static float Number(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;

    static void Show()
    {
        foreach (var line in Host.Log) Console.WriteLine("  log: " + line);
        // Clearing after printing makes each Show print only the lines logged since the one
        // before.
        Host.Log.Clear();
        var live = Host.Objects.Where(g => g.activeInHierarchy).ToList();
        var cameras = live.Where(g => g.GetComponent<Camera>() is { enabled: true }).Select(g => g.name);
        Console.WriteLine($"  [{Host.Scene}] cameras: " + string.Join(", ", cameras));
        foreach (var text in live.Select(g => g.GetComponent<Text>()).Where(t => t != null))
            Console.WriteLine($"  {text.name}: {text.text}");
        var buttons = live.Select(g => g.GetComponent<Button>()).Where(b => b != null)
            .Select(b => $"{b.name} ({b.GetComponent<Image>().sprite.name}{(b.interactable ? "" : ", locked")})");
        Console.WriteLine("  buttons: " + string.Join(", ", buttons));
        // Of the objects Scenes builds, only HippyDriver has an Animator; Left is checked before
        // Right when both are set.
        var arms = live.Select(g => g.GetComponent<Animator>()).FirstOrDefault(a => a != null);
        if (arms != null)
            Console.WriteLine("  driver's arm raised: " + (arms.GetBool("Left") ? "left" : arms.GetBool("Right") ? "right" : "none"));
    }
}
