using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with the game's statics and PlayerPrefs cleared, and plays the start's scene
/// through the start's commands; what the stand-ins print is kept in output.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        LineManager.Speed = 3;
        LineManager.FirstFlg = LineManager.BridgeFlg = false;
        foreach (var name in new[] { "Score", "PreviousScore", "EndFlg", "DestroyFlg" })
        {
            var property = typeof(LineManager).GetProperty(name);
            property.SetValue(null, Activator.CreateInstance(property.PropertyType));
        }
        Bururun.SecondFlg = Bururun.HighScoreFlg = Bururun.DailyBestFlg = false;
        GooglePlayGamesManager.googlePlaySignIn = false;
        LoginTimer.OnePlayCount = 0;
        Social.Active = null;
        AudioListener.volume = 1;
        Console.SetOut(output);
    }

    protected LineManager Game { get { return Find<LineManager>(); } }
    protected Bururun Title { get { return Find<Bururun>(); } }

    protected void Open()
    {
        Engine.LoadScene(Scene.Build);
    }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Execute(command);
        }
    }

    /// <summary>
    /// Starts a run with the finger at screen x, and plays until the ball and the first barrier
    /// are out.
    /// </summary>
    protected void StartRun(float x = 60)
    {
        Run("click LineManager.FirstStart", "press " + x + " 200", "frames 3");
    }

    /// <summary>
    /// Lifts the finger, declines the continue and plays until the result screen is up.
    /// </summary>
    protected void EndRun()
    {
        Run("release", "frames 80", "click LineManager.NoContinueButton", "frames 60");
    }

    /// <summary>
    /// Moves the finger under the first barrier's piece.
    /// </summary>
    protected void FollowFirstBarrier()
    {
        Run("move " + (Alive<GameOverObject>()[0].transform.position.x * 100 + 270) + " 200");
    }

    protected static T Find<T>()
    {
        foreach (var behaviour in Engine.Behaviours)
        {
            if (behaviour is T found)
            {
                return found;
            }
        }
        return default(T);
    }

    protected static List<T> Alive<T>() where T : Behaviour
    {
        var list = new List<T>();
        foreach (var behaviour in Engine.Behaviours)
        {
            if (behaviour is T found && found.isActiveAndEnabled)
            {
                list.Add(found);
            }
        }
        return list;
    }

    protected static string TextOf(string name)
    {
        return Alive<Text>().Find(text => text.name == name)?.text;
    }

    protected static object Field(object target, string name)
    {
        for (var type = target.GetType(); ; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                return field.GetValue(target);
            }
        }
    }

    protected static bool Shown(object owner, string name)
    {
        var value = Field(owner, name);
        return (value as GameObject ?? ((Component)value).gameObject).activeInHierarchy;
    }

    protected int Score { get { return (int)Field(Game, "score"); } }

    protected void PlayUntilScore(int score)
    {
        while (Score < score)
        {
            Run("frames 1");
        }
    }
}
