using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host and drives it as a player does, through its commands.</summary>
public abstract class GameTest
{
    /// <summary>A new run with those host options, left in the main menu.</summary>
    protected static void Launch(bool tutorialDone = false, params string[] options)
    {
        Assert.Null(Program.Start(options));
        UnityEngine.Random.InitState(7);
        if (tutorialDone)
        {
            PlayerPrefs.SetInt("TutorialDone", 1);
        }
        Do("wait 5");
    }

    /// <summary>A new run, tutorial done, past the intro and into the game.</summary>
    protected static void LaunchGame(params string[] options)
    {
        Launch(true, options);
        Do("button Play", "wait 11");
        Assert.Equal(GameState.InGame, State);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Execute(command), command);
        }
    }

    protected static GameState State { get { return GameManager.Instance.state; } }

    protected static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().FirstOrDefault(); }

    protected static T Field<T>(object target, string name) { return (T)Program.Field(target, name); }

    protected static void SetField(object target, string name, object value) { Scenes.Member(target, name).SetValue(target, value); }

    /// <summary>The screen point of a world position, as a command's "X Y".</summary>
    protected static string At(Vector3 world) { return Program.At(world); }

    protected static bool Printed(string text) { return EngineHost.Lines.Any(l => l.Contains(text)); }

    protected static int Dashes { get { return Field<int>(Find<Player>(), "currentDashes"); } }

    protected static PlayerState KidState { get { return Field<PlayerState>(Find<Player>(), "state"); } }

    protected static float MoonLife { get { return Field<float>(Find<Moon>(), "currentLife"); } }

    /// <summary>The pooled or placed enemies that are active, minions and bosses.</summary>
    protected static Enemy[] Enemies { get { return Object.FindObjectsOfType<Enemy>(); } }
}
