// Test helper: a launch of the game as the start does it (examples/Play's scene and host), on a fresh engine and
// stand-ins, with the save in a folder of the test's.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Launch
{
    public PlayHost Host;
    public GameObject Root;
    public readonly string Prefs;

    public Launch(string prefs = null, Action<string> beforeStart = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        EngineLoop.Reset();
        Heyzap.HeyzapAds.ResetStandIn();
        UnityEngine.Purchasing.StoreStandIn.ResetStandIn();
        UTNotifications.Manager.ResetStandIn();
        NorvaZoUtils.Calls.Clear();
        // The game's static lists live as long as the process, as in Unity; each launch here is a new process.
        GameManager.list_skin.Clear(); GameManager.list_music.Clear(); GameManager.list_sound.Clear();
        GameManager.list_ball.Clear(); GameManager.list_sight.Clear(); GameManager.list_task.Clear();
        GameManager.loseTime = 0;
        PlayerPrefs.SetFolder(Prefs);
        if (beforeStart != null) beforeStart(Prefs);
        Root = PlayScene.Build();
        PlayScene.Activate(Root);
        EngineLoop.Advance(0.1f);
        Host = new PlayHost(Root);
    }

    /// <summary>The same save folder, launched again: a returning player.</summary>
    public Launch Again(Action<string> beforeStart = null) { return new Launch(Prefs, beforeStart); }

    public string Run(params string[] lines) { return string.Join("\n", lines.Select(Host.Execute)); }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public void NoExceptions() { Assert.Empty(EngineLoop.Exceptions); }

    /// <summary>Seeds the dice so the next roll of Random.Range(0, range) is the given one.</summary>
    public static void Roll(int roll, int range = 100)
    {
        int seed = 0;
        while (new System.Random(seed).Next(0, range) != roll) seed++;
        UnityEngine.Random.InitState(seed);
    }
}
