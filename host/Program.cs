// The start: plays Unity's part. It builds the scene asked for (Intro when none), reads commands from
// standard input, runs frames and prints what a player would see and hear.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool desktop = Array.IndexOf(args, "--desktop") >= 0;
        string scene = Array.Find(args, a => !a.StartsWith("--")) ?? "Intro";
        Session.Echo = true;
        Session.Boot(scene, desktop);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Commands.Run(line); }
            catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
        }
        Engine.QuitApplication();
        return 0;
    }
}
