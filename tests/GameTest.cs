using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder and a fresh scene from the example's builder, and steps the
/// player loop without sleeping. The game's log is captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "slice-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    protected Host host;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        PlayerLoop.Clear();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    /// <summary>Starts the game and lets it reach the main menu.</summary>
    protected Host Start()
    {
        host = Host.Start();
        host.Run(3);
        return host;
    }

    protected void Run(float seconds) => host.Run(seconds);
    protected Scene Scene => host.scene;

    protected void Click(string name)
    {
        Assert.Equal("", host.Click(name));
    }

    /// <summary>Taps a base and lets the piece move in.</summary>
    protected void Tap(int baseId)
    {
        Assert.Equal("", host.Tap("base " + baseId));
        Run(0.5f);
    }

    protected void Play()
    {
        Start();
        Click("menu/play");
        Run(1);
    }

    protected string State => Manager.Game.CurrentState().Name;
    protected int[] Board => Scene.bases.Select(b => b.idFlag).ToArray();
    protected bool Played(AudioSource source, string clip) => source.played.Any(c => c.name == clip);
    protected bool SoundPlayed(string clip) => Played(Manager.Sound.audioSourceSound, clip);
}
