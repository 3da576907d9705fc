/*
 * Reads commands from standard input one line at a time, starting on the intro scene, and turns
 * each into input for Engine, a run of frames through Scenes, or printed lines about the screen,
 * objects and sounds. It stops at the end of input or on quit.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads "intro" and runs the game's scenes on the engine stand-in, reading one command
/// a line from standard input (see README).
/// </summary>
public static class Program
{
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Main()
    {
        Scenes.Load("intro");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // rest is the whole line after the command word with inner spaces kept, so a key name
            // that contains spaces reaches Press, Hold or Release in one piece.
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "wait": Scenes.Run(Number(words[1])); break;
                // Engine releases pressed keys at the end of a frame, so one Step is run at once
                // to let the press last exactly one frame; hold keeps a key down until release.
                case "press": Engine.Press(rest); Scenes.Run(Scenes.Step); break;
                case "hold": Engine.Hold(rest); break;
                case "release": Engine.Release(rest); break;
                case "axis": Engine.SetAxis(words[1], Number(words[2])); break;
                case "click": Engine.Click(Number(words[1]), Number(words[2])); Scenes.Run(Scenes.Step); break;
                case "goto": Scenes.Goto(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), words.Length > 5 ? Number(words[5]) : null); break;
                case "screen":
                    foreach (DrawnItem d in Engine.Drawn)
                        Console.WriteLine(Scenes.Describe(d));
                    break;
                case "where":
                    foreach (string where in Scenes.Where(rest))
                        Console.WriteLine(where);
                    break;
                case "sounds": Console.WriteLine(Scenes.Sounds()); break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
    }
}
