// The start: builds the scene as Unity loads it, then runs a frame for each typed command.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--screen");
        string[] size = (i >= 0 ? args[i + 1] : "1920x1080").Split('x');
        Scene.Load(int.Parse(size[0]), int.Parse(size[1]));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Scene.Execute(line);
    }
}
