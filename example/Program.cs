using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads "menu" and passes on the commands read from standard
/// input, one a line, until the input ends, quit, or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.LoadScene("menu");
        // A few frames, so the scene's Start methods run before the first command.
        for (int i = 0; i < 3; i++)
        {
            Engine.Step();
        }
        string line;
        while (!Host.Done && !Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
            }
            Host.Command(line);
        }
    }
}
