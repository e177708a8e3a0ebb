using System;
using System.IO;
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no saved state, a fixed seed and a portrait screen, builds its scene as the
/// example does, drives it through the example's commands and reads what the game printed.
/// </summary>
public abstract class Play : IDisposable {
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play() {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "bars-tests-playerprefs.txt"));
        Console.SetOut(printed);
        PlayerPrefs.DeleteAll();
        Billing.AnswerPaid = false;
        AudioOutput.sampleRate = 44100;
        SignIn.SignOut();
        Screen.orientation = ScreenOrientation.Portrait;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => printed.ToString();

    protected static void Load(string scene) => Assert.True(Scenes.Load(scene.Split(' ')));

    protected static void Do(params string[] commands) {
        foreach (string command in commands) Assert.Equal("", Commands.Run(command));
    }

    protected static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    protected static Slider Bar(string letter) => Find("Slider " + letter).GetComponent<Slider>();

    protected static float Alpha(string name) => Find(name).GetComponent<Image>().color.a;

    protected static BarManager Manager => Find("Bar Manager").GetComponent<BarManager>();

    protected static string Shown(string name) => Find(name).GetComponent<TMPro.TMP_Text>().text;

    protected static string[] ShownBars => GameObject.FindGameObjectsWithTag("Bar").Select(b => b.name).ToArray();

    /// <summary>Starts the game as a player whose saved progress is at the given level.</summary>
    protected static void StartAt(int level) {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("LevelCounter", level);
        PlayerPrefs.SetInt("HighestLevel", level);
        Load("game");
    }
}
