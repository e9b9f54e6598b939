using System;
using System.IO;
using System.Linq;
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
    /// <summary>Starts a game, throws, and lets the enemy's answer hit the player.</summary>
    public const string Killed = "key space\nwait 2\nkey space\nwait 1.2\nhit player\n";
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

    /// <summary>How many lines of the text match the pattern.</summary>
    public static int Count(string text, string pattern)
    {
        return System.Text.RegularExpressions.Regex.Matches(text, pattern, System.Text.RegularExpressions.RegexOptions.Multiline).Count;
    }

    public string Screen()
    {
        return Run("screen");
    }

    /// <summary>Starts a game and kills its enemies until the boss is out.</summary>
    public void KillEnemies()
    {
        Run("key space\nwait 2");
        for (int i = 0; i < 20 && GamePlayController.instance.bossActive == null; i++)
        {
            Run("key space\nwait 0.3\nhit enemy head\nwait 1.5");
        }
        Run("wait 1");
    }

    /// <summary>Plays a level to the boss's death and the reload that follows.</summary>
    public void WinLevel()
    {
        int level = GameManager.instance.Level;
        KillEnemies();
        for (int i = 0; i < 20 && GameManager.instance.Level == level; i++)
        {
            Run("key space\nwait 0.3\nhit boss head\nwait 1.5");
        }
        Run("wait 6");
    }

    /// <summary>Saves a value as a returning player's prefs would hold it, and starts again.</summary>
    public void Saved(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        Restart();
    }

    /// <summary>Quits and starts the host again on the same PlayerPrefs file; returns what the start wrote.</summary>
    public string Restart()
    {
        PlayerPrefs.Save();
        int start = output.GetStringBuilder().Length;
        Game.Start();
        return output.ToString().Substring(start);
    }

    public void Dispose()
    {
        foreach (string name in new[] { "FB_USER", "FB_GRAPH_DIR", "GPG_PLAYER" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        Facebook.Unity.FB.LogOut();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        Console.SetOut(console);
        File.Delete(prefsPath);
    }
}
