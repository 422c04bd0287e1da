// The start: builds the scene, then plays it under commands read from standard input, one a line.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Engine.LoadScene(Scene.Build);
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            try
            {
                Execute(command);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// press X Y, move X Y, release (screen pixels, origin bottom left); frames N; click
    /// Type.Method [N]; show.
    /// </summary>
    public static void Execute(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "press":
                Input.Press(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                break;
            case "move":
                Input.Move(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                break;
            case "release":
                Input.Release();
                break;
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                Click(words);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    /// <summary>
    /// What a UI button's On Click does: calls the public method on the scene's component of that
    /// type (a static one without), with the whole number given.
    /// </summary>
    private static void Click(string[] words)
    {
        var name = words.Length > 1 ? words[1].Split('.') : new string[0];
        var type = name.Length == 2 ? typeof(LineManager).Assembly.GetType(name[0]) : null;
        var method = type?.GetMethod(name[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        if (method == null)
        {
            Console.WriteLine("unknown type or method: " + string.Join(" ", words));
            return;
        }
        object target = null;
        foreach (var behaviour in Engine.Behaviours)
        {
            if (type.IsInstanceOfType(behaviour))
            {
                target = behaviour;
                break;
            }
        }
        var parameters = method.GetParameters();
        var args = new object[parameters.Length];
        if (words.Length > 2 && args.Length == 1)
        {
            int number = int.Parse(words[2]);
            args[0] = parameters[0].ParameterType == typeof(bool) ? (object)(number != 0) : number;
        }
        if (!method.IsStatic && target == null)
        {
            Console.WriteLine("no " + type.Name + " in the scene");
            return;
        }
        method.Invoke(method.IsStatic ? null : target, args);
    }

    /// <summary>
    /// The screen as text: the active texts, the active panels under the canvas, how many of the
    /// moving pieces are alive, and the saved preferences.
    /// </summary>
    private static void Show()
    {
        var alive = new SortedDictionary<string, int> { { "Line", 0 }, { "Barrier", 0 }, { "Missile", 0 }, { "Fragment", 0 }, { "Leaf", 0 } };
        foreach (var behaviour in Engine.Behaviours)
        {
            if (behaviour is Text text && behaviour.isActiveAndEnabled)
            {
                Console.WriteLine("text " + text.name + ": " + text.text);
            }
            if (alive.ContainsKey(behaviour.GetType().Name) && behaviour.isActiveAndEnabled)
            {
                alive[behaviour.GetType().Name]++;
            }
        }
        var panels = new List<string>();
        for (int i = 0; i < Scene.Canvas.childCount; i++)
        {
            if (Scene.Canvas.GetChild(i).gameObject.activeSelf)
            {
                panels.Add(Scene.Canvas.GetChild(i).name);
            }
        }
        Console.WriteLine("panels: " + string.Join(", ", panels));
        var counts = new List<string>();
        foreach (var pair in alive)
        {
            counts.Add(pair.Key + " " + pair.Value);
        }
        Console.WriteLine("alive: " + string.Join(", ", counts));
        var prefs = new List<string>();
        foreach (var pair in PlayerPrefs.All)
        {
            prefs.Add(pair.Key + "=" + pair.Value);
        }
        Console.WriteLine("prefs: " + string.Join(", ", prefs));
    }
}
