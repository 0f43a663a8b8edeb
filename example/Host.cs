/*
 * Runs the game from typed commands and prints the screen after each one. The constructor
 * registers the scene builders and boots the first scene; Run then turns each command line into
 * stepped frames, held keys, a button click or text for the focused input field. If the command
 * changed the active scene, Run steps one extra frame. It then returns Screen's text, built by
 * walking every active object of that scene and adding the sounds played since the last screen.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part as host: builds the scenes, runs the frames and passes typed commands in as
/// keys, clicks and text. After each command it prints the screen.
/// </summary>
public class Host
{
    public static void Main()
    {
        var host = new Host("LoadingScene");
        // A first "wait 1" steps one frame and prints the boot scene before any input is read.
        Console.Write(host.Run("wait 1"));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(host.Run(line));
        }
        // Unity writes PlayerPrefs out when the game ends.
        PlayerPrefs.Save();
    }

    public Host(string firstScene)
    {
        Scenes.Register();
        Engine.Boot(firstScene);
    }

    public string Run(string command)
    {
        // A limit of 2 keeps everything after the first space together, so "type hello world"
        // gives the verb "type" and the text "hello world".
        string[] words = command.Trim().Split(' ', 2);
        // The active scene's name is taken before the command runs, so a scene change can be
        // spotted afterwards.
        string rest = words.Length > 1 ? words[1] : "", scene = SceneManager.GetActiveScene().name;
        switch (words[0])
        {
            case "wait": Frames(int.Parse(rest)); break;
            case "press": Hold(rest, 1); break;
            // "hold Space 30" holds Space for 30 frames; a missing count throws
            // IndexOutOfRangeException and a non-number throws FormatException, neither caught
            // here.
            case "hold": Hold(rest.Split(' ')[0], int.Parse(rest.Split(' ')[1])); break;
            // One more frame is stepped so that what the click or text set off is on the screen.
            case "click": Click(rest); Frames(1); break;
            case "type": Type(rest); Frames(1); break;
            default: return "commands: wait N | press KEY | hold KEY N | click NAME | type TEXT\n";
        }
        // A new scene is shown once it has started.
        if (scene != SceneManager.GetActiveScene().name) Frames(1);
        return Screen();
    }

    public static void Frames(int count)
    {
        // The loop stops early once the game has asked to quit, so a long wait ends with the game.
        for (int i = 0; i < count && !Application.quitRequested; i++) Engine.Step();
    }

    // KEY may join keys held together, as in Delete+P.
    static void Hold(string keys, int frames)
    {
        // Key names match KeyCode ignoring case, so "delete+p" holds Delete and P together; an
        // unknown name makes Enum.Parse throw.
        KeyCode[] codes = keys.Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
        foreach (KeyCode key in codes) Input.SetKey(key, true);
        Frames(frames);
        foreach (KeyCode key in codes) Input.SetKey(key, false);
    }

    // NAME is the button's object name, or a text shown on it.
    public static void Click(string name)
    {
        // The first active button in walk order is taken if its object has this name or a direct
        // child Text shows exactly this text; deeper children are not searched.
        Button button = Visible().Select(g => g.GetComponent<Button>())
            .FirstOrDefault(b => b != null && (b.gameObject.name == name || b.transform.Cast<Transform>().Any(c => c.GetComponent<Text>()?.text == name)));
        // A missing button prints a note, while a button that is found but not interactable is
        // skipped without a message.
        if (button == null) Console.WriteLine("no button " + name);
        else if (button.interactable) button.onClick.Invoke();
    }

    static void Type(string text)
    {
        // Only an active field that reports focus gets the text; Run still steps its frame when
        // none is found.
        InputField field = Visible().Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null && f.isFocused);
        if (field == null)
        {
            Console.WriteLine("no input field");
            return;
        }
        field.text = text;
        // The field's text is set before onEndEdit fires, so listeners that read the field see the
        // same value as the argument.
        field.onEndEdit.Invoke(text);
    }

    static System.Collections.Generic.IEnumerable<GameObject> Visible()
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (GameObject g in Walk(root.transform)) yield return g;
        }
    }

    static System.Collections.Generic.IEnumerable<GameObject> Walk(Transform t)
    {
        // The walk stops at an inactive object, which hides its whole subtree; otherwise each
        // object comes before its children.
        if (!t.gameObject.activeSelf) yield break;
        yield return t.gameObject;
        foreach (Transform child in t)
        {
            foreach (GameObject g in Walk(child)) yield return g;
        }
    }

    public string Screen()
    {
        var screen = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
        foreach (GameObject g in Visible())
        {
            // Lines are keyed parent/name, so the two labels named Text under CoinStatus and
            // YuriStatus stay apart.
            string name = (g.transform.parent == null ? "" : g.transform.parent.gameObject.name + "/") + g.name;
            if (g.GetComponent<Text>() is Text text) screen.AppendLine(name + ": " + text.text.Replace("\n", " | "));
            if (g.GetComponent<Button>() is Button button) screen.AppendLine("[button] " + name + (button.interactable ? "" : " (disabled)"));
            if (g.GetComponent<Image>()?.sprite is Sprite sprite) screen.AppendLine("[image] " + name + ": " + sprite.name);
            if (g.GetComponent<Slider>() is Slider slider) screen.AppendLine("[slider] " + name + ": " + slider.value.ToString("0.##"));
        }
        // A looping source is listed as BGM and any other as SE; the list is then cleared so each
        // sound appears once.
        foreach (var (source, clip) in AudioSource.played)
        {
            screen.AppendLine((source.loop ? "BGM: " : "SE: ") + clip?.name);
        }
        AudioSource.played.Clear();
        return screen.ToString();
    }
}
