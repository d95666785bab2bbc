// The program's start: `dotnet run --project host -- [SCENE]`, then one typed command a line.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var commands = new Commands(Console.Out);
            Player.Start(args.Length > 0 ? args[0] : null);
            commands.PrintChanges();
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                if (!commands.Run(line))
                    break;
            }
            return 0;
        }
    }
}
