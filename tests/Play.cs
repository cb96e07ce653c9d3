using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with a data folder of its own and a fixed seed, and drives it
/// with the host's commands.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "tilt-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter m_printed = new StringWriter();
    readonly TextWriter m_console = Console.Out;

    public Play(int seed = 1)
    {
        Environment.SetEnvironmentVariable("PLAYER_DATA", Data);
        Console.SetOut(m_printed);
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>The splash, then the main screen.</summary>
    public Play Start()
    {
        Scenes.Start();
        Do("wait 2.2");
        return this;
    }

    public void Do(params string[] commands)
    {
        foreach (var command in commands)
            Commands.Run(command);
    }

    public string Printed => m_printed.ToString();

    public static T Find<T>(string path) => GameObject.Find(path).GetComponent<T>();

    public static string Label(string path) => Find<UILabel>(path).text;

    public static bool Active(string path) => GameObject.Find(path) != null;

    public static int Score => UIManager.Instance.GetScore();

    /// <summary>Play pressed and the countdown over.</summary>
    public void Run() => Do("press UIManager OnClickPlay", "wait 3.1");

    public void RunUntilScore(int score)
    {
        for (int i = 0; Score < score; i++)
        {
            Assert.True(i < 3000, "the score does not reach " + score);
            Do("wait 0.02");
        }
    }

    /// <summary>The ball runs into the nearest hurdle.</summary>
    public void Crash()
    {
        var hurdle = UnityEngine.Object.FindObjectsOfType<Coin>().OrderBy(c => c.transform.position.z).First();
        Do("touch " + PathOf(hurdle.transform));
    }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    public void Dispose()
    {
        Console.SetOut(m_console);
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
