// Stand-in for the Unity player (not Unity itself): the console program. It starts the scene
// named or numbered by its first argument (default: build index 0), runs frames at the pace of
// real time, and reads one command a line from standard input; see Host.Execute.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Host.Start(args.Length > 0 ? args[0] : "0");
        while (!Application.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line))
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(Host.Execute(line) ?? string.Empty);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e.Message);
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            else
            {
                Host.Frame();
            }
        }
        return 0;
    }
}
