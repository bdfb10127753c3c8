using System;
using System.IO;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine, the singletons and the scripts' static events are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from nothing, with its own PlayerPrefs file, and drives the scenes through the
/// host's commands. Every test fails when a script threw on the way.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json"));
    }

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UnityPurchasing.testPays = false;
        GoogleMobileADS.testVideoAvailable = false;
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    /// <summary>Opens the scene, past the tutorial unless firstLaunch.</summary>
    protected void Start(string scene = "Menu", bool firstLaunch = false)
    {
        if (!firstLaunch) SecurePlayerPrefs.SetInt("firstLaunch", 1);
        Host.Start(scene);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (var command in commands) Host.Execute(command);
        return output.ToString().Substring(mark);
    }

    /// <summary>All that was printed since the test began.</summary>
    protected string Printed => output.ToString();

    protected static T Find<T>(string name) where T : Behaviour => Host.Find<T>(name);

    protected static GameManager Game => GameManager.Instance;

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("error:", output.ToString());
    }
}
