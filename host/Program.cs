using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>dotnet run --project host [-- SCRIPT]: starts the game and reads commands from SCRIPT or stdin.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Boot.Setup(Boot.DataDir, Boot.SaveDir);
            Boot.Start();
            using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
                new Commands(Console.Out).RunAll(input);
            // The end of input closes the player's window: the game gets its quit messages and PlayerPrefs are written.
            Application.Quit();
        }
    }
}
