using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with a player's commands, each test from a fresh install.
/// </summary>
public abstract class Play
{
    protected static GameManager Game => (GameManager)Host.script;

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
    }

    /// <summary>
    /// Runs the commands and returns what the last one printed.
    /// </summary>
    protected static string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string line in lines)
        {
            output.GetStringBuilder().Clear();
            Host.Do(line);
        }
        Console.SetOut(console);
        return output.ToString();
    }
}
