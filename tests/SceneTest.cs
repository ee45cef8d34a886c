using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs on a scene loaded afresh, as the start loads it, with empty PlayerPrefs.</summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.path = prefs;
        Screen.width = 1080;
        Screen.height = 1920;
        Restart();
    }

    protected void Restart()
    {
        Console.SetOut(output);
        SceneBuilder.Load();
        Engine.Advance(0.1f);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>The lines printed since the last call.</summary>
    protected string[] Printed()
    {
        string[] lines = output.ToString().Split('\n').Select(l => l.Trim()).ToArray();
        output = new StringWriter();
        Console.SetOut(output);
        return lines;
    }

    /// <summary>The clips played since the last call.</summary>
    protected string[] Heard() => Printed().Where(l => l.StartsWith("[sound] ")).Select(l => l.Substring(8)).ToArray();

    protected static T Get<T>(string name, int nth = 1) => Host.Find(name, nth).GetComponent<T>();
    protected static string TextOf(string name, int nth = 1) => Host.Find(name, nth).GetComponentInChildren<Text>().text;
    protected static bool Shown(string name) => Host.Active().Any(g => g.name == name || g.name == name + "(Clone)");
    protected static int Count(string name) => Host.Active().Count(g => g.name == name || g.name == name + "(Clone)");
    protected static GameManager Game => Singleton<GameManager>.Instance;
    protected static Music Player => Singleton<Music>.Instance;
    protected static PanelComposer Composer => (PanelComposer)Singleton<PanelManager>.Instance.panelList[1];

    protected static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    /// <summary>Taps the grid cell at a column and row (row 0 the top, C4).</summary>
    protected static void TapCell(int column, int row)
    {
        Vector3 origin = Host.Find("NoteContent").transform.position;
        Host.TapAt("NoteContent", origin.x + column * 19 + 5, origin.y - row * 19 - 5);
    }

    /// <summary>Composes a tune with one note and saves it under a title, then goes home.</summary>
    protected static void SaveTune(string title, string composer = "Me")
    {
        Host.Tap("ComposerButton");
        TapCell(0, 0);
        Host.Tap("SaveMenuButton");
        Host.Type("TitleField", title);
        Host.Type("ComposerField", composer);
        Host.Tap("SaveButton");
        Host.Tap("BackButton");
    }

    protected static void SwitchOn() => Host.Drag("Switch", 0, -60);
    protected static void SwitchOff() => Host.Drag("Switch", 0, 60);
}
