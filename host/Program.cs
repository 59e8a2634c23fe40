using System;
using System.IO;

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
        }
    }
}
