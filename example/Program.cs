using System;
using UnityEngine;

/// <summary>
/// Loads the title, then runs one typed command a line until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Levels.Register();
        Application.LoadLevel(0);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}
