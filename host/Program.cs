// The program's start: `dotnet run --project host -- [SCENE]`, then one typed command a line. While
// a network socket is open (and for a few seconds after, while a lost connection plays out) the
// frames keep running between commands, paced to the clock, and what they change is printed every
// half second.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var commands = new Commands(Console.Out);
            NetworkTransport.paceBroadcasts = true;
            Player.Start(args.Length > 0 ? args[0] : null);
            commands.PrintChanges();
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string read;
                while ((read = Console.ReadLine()) != null)
                    lines.Add(read);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            string line;
            var printed = DateTime.Now;
            var networked = DateTime.MinValue;
            while (!Application.quitRequested)
            {
                if (NetworkTransport.IsStarted)
                    networked = DateTime.Now;
                if (!lines.TryTake(out line, (DateTime.Now - networked).TotalSeconds < 5 ? 20 : -1))
                {
                    if (lines.IsCompleted)
                        break;
                    PlayerLoop.Step();
                    if ((DateTime.Now - printed).TotalSeconds >= 0.5)
                    {
                        commands.PrintChanges();
                        printed = DateTime.Now;
                    }
                    continue;
                }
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
