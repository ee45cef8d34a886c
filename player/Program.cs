/*
 * Loads the scene, then reads standard input a line at a time, echoes each non-blank line after ">
 * " and turns its words into calls on Host. Bad or missing arguments print help and unknown names
 * print the lookup message, and reading goes on; other exceptions leave Main. Input ends at end of
 * stream or on quit.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads the scene, then reads one command a line and prints what happens.
/// </summary>
public static class Program
{
    const string Help = "commands: show | tap NAME [N] | type NAME TEXT | slide NAME VALUE | tapat NAME X Y | drag NAME DX DY [X Y] | wait SECONDS | screen W H | quit";

    public static void Main(string[] args)
    {
        SceneBuilder.Load();
        Console.WriteLine("ready; " + Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "show": Console.Write(Host.Screen()); break;
                    case "tap": Host.Tap(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); break;
                    // Words from index 2 are rejoined with single spaces, so runs of spaces in the
                    // typed text shrink to one.
                    case "type": Host.Type(w[1], string.Join(" ", w, 2, w.Length - 2)); break;
                    case "slide": Host.Slide(w[1], F(w[2])); break;
                    case "tapat": Host.TapAt(w[1], F(w[2]), F(w[3])); break;
                    // A start point is passed only when both X and Y are given.
                    case "drag": Host.Drag(w[1], F(w[2]), F(w[3]), w.Length > 5 ? new Vector3(F(w[4]), F(w[5]), 0) : (Vector3?)null); break;
                    case "wait": Host.Wait(F(w[1])); break;
                    case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); Engine.Frame(); break;
                    case "quit": return;
                    default: Console.WriteLine(Help); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is System.Collections.Generic.KeyNotFoundException)
            {
                Console.WriteLine(e is System.Collections.Generic.KeyNotFoundException ? e.Message : Help);
            }
        }
    }

    /// <summary>
    /// Invariant culture makes "1.5" parse the same on every machine.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
