// The host's part: plays the scene on typed commands, one a line, and prints what the screen shows
// after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Parsing in "move" and "wait" and the printed vectors and pitch all follow the current
        // culture, so fixing it keeps "0.5" meaning a half on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = Scene.Load();
        // One frame runs before the first screen, so every script's Start has already run when the
        // state is shown.
        World.Step(1f / 60f);
        Console.WriteLine(scene.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float h = 0f, v = 0f;
            switch (words.Length > 0 ? words[0] : "")
            {
                case "start":
                    Click(scene.game.TitleScreen, scene.game.StartGame);
                    break;
                case "exit":
                    Click(scene.game.TitleScreen, scene.game.Exit);
                    break;
                case "restart":
                    Click(scene.game.LosePage, scene.game.Restart);
                    break;
                // Both numbers must parse, or the line falls to the usage text; the axes keep
                // these values, so later "wait" frames keep reading them.
                case "move" when words.Length == 3 && float.TryParse(words[1], out h) && float.TryParse(words[2], out v):
                    Input.SetAxis("Horizontal", h);
                    Input.SetAxis("Vertical", v);
                    break;
                case "use":
                    scene.Use();
                    break;
                case "wait" when words.Length == 2 && float.TryParse(words[1], out h):
                    scene.Play(h);
                    break;
                default:
                    Console.WriteLine("commands: start, exit, restart, move H V, use, wait S");
                    // An unknown or malformed command changes nothing, so the screen is not
                    // printed again.
                    continue;
            }
            Console.WriteLine();
            Console.WriteLine(scene.Screen());
        }
    }

    /// <summary>
    /// Clicks a button of a page, only while the page shows.
    /// </summary>
    private static void Click(GameObject page, Action onClick)
    {
        if (page.activeSelf)
        {
            onClick();
        }
        else
        {
            // A page that is not shown only prints a notice, so "restart" typed during play
            // changes nothing.
            Console.WriteLine("the " + page.name + " isn't shown");
        }
    }
}
