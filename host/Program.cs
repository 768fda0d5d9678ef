// The start: shows the splash scene, then starts the game scene and runs its frames in real time
// while commands are read from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("(splash)");
        Scene.StartSplash();
        Stopwatch clock = Stopwatch.StartNew();
        while (SceneManager.sceneToLoad != "Loader")
            Frame(clock);

        Scene scene = Scene.StartGame(Path.Combine(AppContext.BaseDirectory, "content.json"), m => Console.WriteLine("> " + m));
        Commands commands = new Commands(scene, Console.Out);
        Console.WriteLine(scene.master.cashText.text + " | " + scene.master.dayTimeText.text + (scene.master.masterTutObj.activeSelf ? " | tutorial: AdvanceTutorial" : string.Empty));

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (true)
        {
            string line;
            if (lines.TryTake(out line, 20))
            {
                try
                {
                    if (!commands.Execute(line)) return;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetBaseException().Message);
                }
            }
            else if (lines.IsCompleted)
            {
                commands.Execute("quit");
                return;
            }
            Frame(clock);
        }
    }

    /// <summary>Lets the real time since the last frame pass in the game.</summary>
    static void Frame(Stopwatch clock)
    {
        double seconds = clock.Elapsed.TotalSeconds;
        clock.Restart();
        try
        {
            Engine.Advance(seconds);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.GetBaseException().Message);
        }
        Thread.Sleep(10);
    }
}
