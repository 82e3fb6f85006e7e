// Runs the player's Game in-process, as a fresh start of the app with its own data folder, and keeps
// what it prints. A script exception fails the test when the play is disposed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Culture
{
    // The same culture on every machine; the tests that try a language set it themselves.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Invariant() =>
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
}

sealed class Play : IDisposable
{
    public readonly List<string> Out = new List<string>();
    public readonly string Data;
    readonly Game game;
    readonly bool keepData;

    public Play(bool editor = false, string data = null)
    {
        keepData = data != null;
        Data = data ?? Directory.CreateTempSubdirectory("blocks").FullName;
        // The game's statics as a new process has them.
        PlayData.NowSceneNo = 0;
        PlayData.ShowShareFunc = PlayData.NoAds = PlayData.Infinity = PlayData.ShowAdsOnStart = false;
        PlayData.UnlockSceneNo = 1;
        PlayData.NowGameMode = GameMode.Ball;
        PlayData.BowlingCount = 77;
        PlayData.LightningCount = 30;
        PlayData.PlayBGM = PlayData.PlaySE = true;
        PlayData.LangMode = LanguageMode.Jp;
        UnityAds.PlayCounts = 0;
        Host.Output = Out.Add;
        game = new Game(Data, editor);
        UnityEngine.Random.InitState(7);
    }

    public Play Do(params string[] commands)
    {
        foreach (var c in commands) game.Do(c);
        return this;
    }

    public Play Frames(int n) => Do("frames " + n);

    public Play Title() => Frames(50);

    public Play Tap(float x, float y) => Do($"down {x} {y}", $"up {x} {y}");

    /// <summary>Title, a tap, stage select (in Ball mode), then stage no, with its blocks built.</summary>
    public Play Stage(int no, int frames = 180)
    {
        PlayerPrefs.SetInt("UnlockSceneNo", Math.Max(no, 2));
        Title().Tap(360, 1200).Frames(120);
        return Do("click StageSelectController OnButtonStage " + no).Frames(30 + frames);
    }

    public static GameObject Find(string path) => Game.Find(path);

    public static T Get<T>(string path) => Find(path).GetComponent<T>();

    /// <summary>Destroys the stage's blocks, all but the first keep.</summary>
    public Play Knock(int keep = 0)
    {
        var blocks = Find("Blocks").transform;
        for (int i = keep; i < blocks.childCount; i++) UnityEngine.Object.Destroy(blocks.GetChild(i).gameObject);
        return Frames(1);
    }

    public bool Printed(string line) => Out.Contains(line);

    public string Text(string path) => Get<UnityEngine.UI.Text>(path).text;

    public static Vector3 OnScreen(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

    public void Dispose()
    {
        Host.Output = Console.WriteLine;
        if (!keepData) Directory.Delete(Data, true);
        Assert.Empty(Host.Errors);
    }
}
