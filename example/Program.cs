using System;
using UnityEngine;

// The start: plays the engine's part for the game, reading one command a line from standard input.
public static class Program
{
    public static void Main()
    {
        Scenes.Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Commands.Execute(line))
            {
                return;
            }
        }
        Engine.Quit();
    }
}
