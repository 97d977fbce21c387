// The start of the game. No engine runs here, so this console program plays the engine's part: it
// registers the scenes (0 "Menu", 1 "Game"), loads the menu, and reads typed commands that stand in
// for touches and the engine's events (see Commands.cs and the README).
using System;
using UnityEngine;

namespace Host
{
    static class Program
    {
        static void Main()
        {
            Scenes.Register();
            EngineHost.LoadScene(0);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Commands.Run(line);
            }
        }
    }
}
