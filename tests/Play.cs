using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host on a fresh engine and its own PlayerPrefs file, and drives it by typed commands
/// as a player would, returning what it wrote.
/// </summary>
public class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    public Play(int seed = 1)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        UnityEngine.Random.InitState(seed);
        Console.SetOut(output);
        Game.Start();
    }

    /// <summary>Runs the commands, one a line, and returns what they wrote.</summary>
    public string Run(string commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n'))
        {
            Game.Execute(line);
        }
        return output.ToString().Substring(start);
    }

    /// <summary>Quits and starts the host again on the same PlayerPrefs file.</summary>
    public void Restart()
    {
        Game.Execute("quit");
        PlayerPrefs.Save();
        Game.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsPath);
    }
}
