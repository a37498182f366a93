// The console host's entry point: boots the game, then runs one command per line of standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        if (Environment.GetEnvironmentVariable("HOST_LOG") == "1")
        {
            UnityEngine.EngineHost.log = Console.Error;
        }
        Host.Boot();
        Console.WriteLine("booted: " + Host.SceneList());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            Console.WriteLine(Host.Run(line));
        }
    }
}
