// The stand-in player: what Unity's player does for the game here. It registers the game's build
// list, loads scene 0 and runs the frame loop, reading the player's commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each engine-facing step of a session goes through Player, so Main only parses its options,
/// starts the player, reads commands and ends the session.
/// </summary>
static class Program
{
    /// <summary>
    /// Reads "--data DIR" and "--seed N" option pairs, starts the player, then plays each
    /// standard-input line until input ends or Command returns false; Quit runs on either exit, and
    /// the process returns 0.
    /// </summary>
    static int Main(string[] args)
    {
        string data = null;
        int? seed = null;
        // The bound i + 1 < args.Length makes a recognised option always have a following value; a
        // trailing lone "--seed" is ignored instead of reading past the array. Example: ["--seed",
        // "7", "--data", "d"] sets seed 7, then data "d".
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
        }
        Player.Start(data, seed);
        string line;
        // The loop body is empty: the condition reads a line and plays it, and reading stops at
        // end of input or on a quit command.
        while ((line = Console.ReadLine()) != null && Player.Command(line)) { }
        Player.Quit();
        return 0;
    }
}

/// <summary>Loads scene 0 of the game's build list and plays the player's commands.</summary>
public static class Player
{
    /// <summary>
    /// Every report and echo goes through this writer, so replacing it redirects all of the
    /// player's output.
    /// </summary>
    public static System.IO.TextWriter Out = Console.Out;

    /// <summary>
    /// The data directory is set first, so the directory created and all later saves use it; then
    /// the build list is registered, scene 0 is loaded through the engine loop, and one step runs
    /// before the first command is read.
    /// </summary>
    public static void Start(string data, int? seed)
    {
        if (data != null) Application.persistentDataPath = System.IO.Path.GetFullPath(data);
        // With a seed, UnityEngine.Random's draws repeat from run to run, including the wheel's
        // wedge pick.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.BuildList.Register();
        EngineLoop.Call(() => SceneManager.LoadScene(0));
        EngineLoop.Step();
    }

    /// <summary>Plays one command line; false on quit.</summary>
    public static bool Command(string line)
    {
        // The line splits into at most three words, so the third keeps its inner spaces: "type
        // Name hello world" gives ["type", "Name", "hello world"].
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line produces no echo and keeps the session going.
        if (words.Length == 0) return true;
        // The trimmed command is echoed so the output reads as a transcript of commands and their
        // results.
        Out.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "quit": return false;
            // The seconds are parsed with the invariant culture, so "0.5" means half a second in
            // any locale; a non-number throws.
            case "wait" when words.Length > 1: EngineLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            // Joining every word after the first gives back the rest of the line, so a name with
            // spaces such as "Play Now" can be clicked.
            case "click" when words.Length > 1: Click(string.Join(" ", words.Skip(1))); break;
            // The text is the rest of the line, or empty when none is given, which empties the
            // field.
            case "type" when words.Length > 1: Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "send" when words.Length > 2: Send(words[1], words[2]); break;
            // Enum.Parse throws on an unknown key name; after the press one engine step runs so
            // scripts can react before the next command.
            case "key" when words.Length > 1: Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); EngineLoop.Step(); break;
            case "screen": Screen(); break;
            // An unknown command, or a known one missing its words such as "click" alone, prints
            // the usage and the session continues.
            default: Out.WriteLine("commands: wait S | click NAME | type NAME TEXT | send NAME METHOD [TEXT] | key CODE | screen | quit"); break;
        }
        return true;
    }

    /// <summary>Ends the session as Unity's player does on quit: scripts told, objects destroyed,
    /// prefs saved.</summary>
    public static void Quit()
    {
        // Scripts are told of the quit first, while all objects still exist; roots are destroyed
        // next and prefs saved last, so values set during quit or destruction are in the save.
        EngineLoop.Broadcast("OnApplicationQuit");
        EngineLoop.Call(() =>
        {
            // Destroying a root also destroys its children, so only parentless transforms are
            // collected.
            foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                UnityEngine.Object.DestroyImmediate(root.gameObject);
        });
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds the slash-separated path by recursing up the parents, e.g. "Canvas/Panel/Button".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>
    /// A name matches an object's own name or the end of its path, so "Panel/Button" tells apart
    /// two objects named Button.
    /// </summary>
    static GameObject Find(string name)
    {
        var found = UnityEngine.Object.FindObjectsOfType<Transform>()
            .Where(t => t.name == name || Path(t).EndsWith("/" + name)).ToList();
        // Zero or several matches print a message and return null, and every caller then does
        // nothing.
        if (found.Count == 1) return found[0].gameObject;
        Out.WriteLine(found.Count == 0 ? $"no active object named {name}"
            : $"{name} is ambiguous: " + string.Join(", ", found.Select(Path)));
        return null;
    }

    /// <summary>
    /// Walks from the object up through its parents and returns the first UIElement found that is
    /// not visible, or null if none on the way is hidden.
    /// </summary>
    static UIElement HiddenElement(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var element = t.GetComponent<UIElement>();
            if (element != null && !element.isVisible) return element;
        }
        return null;
    }

    static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // A control under a hidden DoozyUI element is refused even when its own object is active.
        UIElement hidden = HiddenElement(go.transform);
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        // The checks run in order, hidden, then not interactable, then click; an object with both
        // a Button and a Toggle is clicked as a button.
        if (hidden != null) Out.WriteLine($"{name} is not visible ({hidden.name} is hidden)");
        else if (button != null && !button.interactable || toggle != null && !toggle.interactable) Out.WriteLine($"{name} is not interactable");
        else if (button != null) EngineLoop.Call(() => button.onClick.Invoke());
        else if (toggle != null) EngineLoop.Call(() => toggle.isOn = !toggle.isOn);
        else Out.WriteLine($"{name} is not a button or a toggle");
    }

    static void Type(string name, string text)
    {
        GameObject go = Find(name);
        if (go == null) return;
        var field = go.GetComponent<InputField>();
        if (field == null) { Out.WriteLine($"{name} is not an input field"); return; }
        // The whole text is replaced at once, inside the engine loop.
        EngineLoop.Call(() => field.text = text);
    }

    /// <summary>What the page that embeds the game does: a message, with an optional text, to an object.</summary>
    static void Send(string name, string message)
    {
        GameObject go = Find(name);
        if (go == null) return;
        // The message splits into method and text: "Reload now please" calls Reload with "now
        // please"; with no text the argument is null.
        string[] parts = message.Split(' ', 2);
        EngineLoop.Call(() => go.SendMessage(parts[0], parts.Length > 1 ? parts[1] : null));
    }

    /// <summary>
    /// Prints the active scene's name, the visible tree from each root, the audio sources playing a
    /// clip, then sounds counted by name.
    /// </summary>
    static void Screen()
    {
        Out.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
        foreach (Transform root in roots) Print(root, 0);
        foreach (AudioSource audio in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null))
            Out.WriteLine($"audio: {audio.clip.name} playing on {audio.name}");
        // GroupBy keeps first-seen order, so sounds are listed in the order they were first
        // played.
        foreach (var sound in UIManager.Played.GroupBy(n => n))
            Out.WriteLine($"sound: {sound.Key} played {sound.Count()}x since the last screen");
        // Clearing the record makes the next screen count only sounds played after this one.
        UIManager.Played.Clear();
    }

    /// <summary>
    /// Prints one line per shown object, indented two spaces per depth, with its name followed by
    /// any text, sprite, texture, input, toggle and button state.
    /// </summary>
    static void Print(Transform t, int depth)
    {
        // An inactive or hidden object is skipped together with all of its children.
        if (!t.gameObject.activeInHierarchy) return;
        var element = t.GetComponent<UIElement>();
        if (element != null && !element.isVisible) return;
        var parts = new List<string> { t.name };
        var tmp = t.GetComponent<TMP_Text>();
        if (tmp != null) parts.Add($"\"{tmp.text}\"");
        var image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) parts.Add($"<{image.sprite.name}>");
        var picture = t.GetComponent<RawImage>();
        if (picture != null && picture.texture != null) parts.Add($"<{picture.texture.name}>");
        var field = t.GetComponent<InputField>();
        if (field != null) parts.Add($"[input \"{field.text}\"]");
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null) parts.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
        var button = t.GetComponent<Button>();
        if (button != null) parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
        Out.WriteLine(new string(' ', depth * 2) + string.Join(" ", parts));
        // Iterating a Transform yields its direct children in sibling order.
        foreach (Transform child in t) Print(child, depth + 1);
    }
}
