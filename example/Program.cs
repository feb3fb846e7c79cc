// The host: loads scene Game, then runs one command a line from stdin (tap <name or path>, type <name or path> <text>,
// back, wait <seconds>, pause, resume, page <message>, screen, quit), lets the game settle and prints the screen. End of
// input or Application.Quit ends it.
using System;
using System.Globalization;
using com.quaretra.superstar.app;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // ViewFile finds the types a view file names only in assemblies already loaded; this line loads the game's.
        _ = typeof(Startup).Assembly;
        Host.LoadFirstScene("Game");
        Host.Settle(0.5f);
        Print();
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line.StartsWith("tap "))
            {
                if (!Host.Tap(line.Substring(4).Trim()))
                {
                    Console.WriteLine("nothing to tap: " + line.Substring(4).Trim());
                }
            }
            else if (line.StartsWith("type "))
            {
                // type <name or path> <text>: the text is the rest of the line, after one space.
                string[] parts = line.Substring(5).Trim().Split(new[] { ' ' }, 2);
                if (!Host.Type(parts[0], parts.Length > 1 ? parts[1] : ""))
                {
                    Console.WriteLine("no field to type in: " + parts[0]);
                }
            }
            else if (line == "back")
            {
                Host.Back();
            }
            else if (line.StartsWith("wait "))
            {
                Host.Wait(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            }
            else if (line.StartsWith("page "))
            {
                if (!WebViewObject.SendFromPage(line.Substring(5).Trim()))
                {
                    Console.WriteLine("no web view open");
                }
            }
            else if (line == "pause" || line == "resume")
            {
                Host.Pause(line == "pause");
            }
            else if (line == "")
            {
                continue;
            }
            else if (line != "screen")
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            Host.Settle(0.5f);
            if (!Host.HasQuit)
            {
                Print();
            }
        }
        // The end of input or "quit" quits the game as Unity's quit does.
        Application.Quit();
    }

    private static void Print()
    {
        foreach (string text in Host.Screen())
        {
            Console.WriteLine(text);
        }
        Console.WriteLine();
    }
}
