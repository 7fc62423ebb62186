// The start: builds the scene, wakes it, and plays the typed commands read from standard input, one a line.
// Usage: dotnet run --project examples/Play -- [--prefs DIR]   (the save folder; default "prefs" beside the program)
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = Path.Combine(AppContext.BaseDirectory, "prefs");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefs = args[++i];
            }
            else
            {
                Console.Error.WriteLine("usage: Play [--prefs DIR]");
                return 2;
            }
        }
        PlayerPrefs.SetFolder(prefs);

        GameObject scene = PlayScene.Build();
        PlayScene.Activate(scene);
        EngineLoop.Advance(0.1f);
        var host = new PlayHost(scene);
        Console.WriteLine("The game is running (save in " + Path.GetFullPath(prefs) + "). " + PlayHost.Usage);
        foreach (Exception e in EngineLoop.Exceptions) Console.WriteLine("  ! " + PlayHost.Describe(e));

        bool echo = Console.IsInputRedirected;
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            if (echo) Console.WriteLine("> " + line.Trim());
            Console.WriteLine(host.Execute(line));
            if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
        }
        if (Application.QuitRequested) Console.WriteLine("The game asked to quit.");
        return 0;
    }
}
