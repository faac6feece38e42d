using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through the start's levels and commands on a cleared engine, with its own
/// persistentDataPath, and reads what the start printed.
/// </summary>
public abstract class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected Session()
    {
        Engine.Clear();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        Levels.Register();
        GameManager.Instance.selectedFlavour = 1;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Clear();
        Directory.Delete(data, true);
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Commands.Run(line);
        }
        return output.ToString().Substring(start);
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected string Decorate()
    {
        return Run("load 4", "click toppingsBtn btnSelection 4", "click toppingsItem1 onItemsPress 1", "click next nextBtn");
    }
}
