// The way to run the app here: loads the scene, runs frames, and reads commands from standard input (one a
// line; after each, frames run for 2 s of engine time). See the README for the commands and object names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Engine.Run(2);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        if (!Engine.QuitRequested) Engine.Quit();
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var target = words.Length > 1 ? Scene.Find(words[1]) : null;
        if (words.Length > 1 && target == null && words[0] != "key" && words[0] != "wait")
        {
            Console.WriteLine("not found: " + words[1]);
            return;
        }
        switch (words[0])
        {
            case "show": Console.Write(Show()); break;
            case "click": Engine.Click(target); break;
            case "tap": Engine.Tap(target); break;
            case "type": Engine.Type(target, words.Length > 2 ? words[2] : string.Empty); break;
            case "submit": Engine.Submit(target); break;
            case "drag":
                var delta = words[2].Split(' ').Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Engine.Drag(target, delta[0], delta[1]);
                break;
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "quit": Engine.Quit(); return;
            default: Console.WriteLine("unknown command: " + words[0]); return;
        }
        Engine.Run(2);
    }

    /// <summary>
    /// The screen: a line per visible object that carries a Text, Image, RawImage, InputField, Button or Animator,
    /// with its path, text, sprite, colour, material colour, position, "(disabled)" and last Animator trigger.
    /// </summary>
    public static string Show()
    {
        var lines = new List<string>();
        foreach (var root in Engine.Objects.Where(g => g.transform.parent == null).ToList())
            Describe(root.transform, string.Empty, lines);
        return string.Join(string.Empty, lines.Select(l => l + Environment.NewLine));
    }

    private static void Describe(Transform t, string path, List<string> lines)
    {
        var g = t.gameObject;
        path += (path.Length > 0 ? "/" : string.Empty) + g.name;
        if (!Engine.IsVisible(g)) return;
        var graphic = g.GetComponent<Graphic>();
        if ((graphic == null || graphic.enabled)
            && (graphic != null || g.GetComponent<InputField>() != null || g.GetComponent<Button>() != null || g.GetComponent<Animator>() != null))
        {
            var parts = new List<string> { path + ":" };
            if (graphic is Text text) parts.Add("\"" + text.text.Replace("\n", " | ") + "\"");
            if (g.GetComponent<InputField>() is InputField input) parts.Add("input \"" + input.text + "\"");
            if (graphic is Image image && image.sprite != null) parts.Add("sprite " + image.sprite.name);
            if (graphic != null && graphic.color.ToString() != Color.white.ToString()) parts.Add("colour " + graphic.color);
            if (graphic != null && graphic.material.color.ToString() != Color.white.ToString()) parts.Add("material " + graphic.material.color);
            if (t.localPosition != Vector3.zero) parts.Add("at " + t.localPosition);
            if (g.GetComponent<Selectable>() is Selectable selectable && !selectable.interactable) parts.Add("(disabled)");
            if (g.GetComponent<Animator>() is Animator animator && animator.LastTrigger != null) parts.Add("trigger " + animator.LastTrigger);
            lines.Add(string.Join(" ", parts));
        }
        foreach (Transform child in t)
            Describe(child, path, lines);
    }
}
