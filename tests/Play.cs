// A game run for one test: its own save folder, a fresh stand-in engine, and the host's own scene
// and commands, with every game message kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
    public readonly string folder = Path.Combine(Path.GetTempPath(), "lifesim-test-" + Guid.NewGuid().ToString("N"));
    public readonly List<string> messages = new List<string>();
    public readonly StringWriter output = new StringWriter();
    public Scene scene;
    public Master master;
    public Commands commands;

    public Play()
    {
        Application.persistentDataPath = folder;
        Restart();
    }

    /// <summary>The program starts again, on the same save folder.</summary>
    public void Restart()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        messages.Clear();
        scene = Scene.StartGame(Path.Combine(AppContext.BaseDirectory, "content.json"), messages.Add);
        master = scene.master;
        commands = new Commands(scene, output);
    }

    public void Do(params string[] lines)
    {
        foreach (string line in lines) commands.Execute(line);
    }

    public void Wait(double seconds) { Engine.Advance(seconds); }

    /// <summary>Moves the clock to the last minute of the day and lets midnight pass.</summary>
    public void NextDay()
    {
        Set("hours", 23);
        Set("mins", 59);
        Wait(1.5);
    }

    public string Last { get { return messages[messages.Count - 1]; } }

    /// <summary>Clicks the nth live button with that label on a board's panel.</summary>
    public void Click(string field, string label, int nth = 0)
    {
        commands.Click(commands.Buttons(field).FindAll(b => Commands.Label(b) == label)[nth]);
    }

    public static List<string> Options(UnityEngine.UI.Dropdown dropdown) { return dropdown.options.ConvertAll(o => o.text); }

    public List<string> Inventory() { return master.inventory.ConvertAll(i => i.name + " x " + i.amount); }

    public void EndTutorial()
    {
        while (master.masterTutObj.activeSelf) master.AdvanceTutorial();
    }

    /// <summary>Cash in hand once the cash adder has finished counting it in.</summary>
    public double Cash()
    {
        Wait(10);
        return master.cash;
    }

    public string Text(string field) { return ((UnityEngine.UI.Text)commands.Field(field)).text; }

    public T Get<T>(string field) { return (T)Member(field).GetValue(master); }
    public void Set(string field, object value) { Member(field).SetValue(master, value); }

    /// <summary>Calls one of Master's own methods, private ones included.</summary>
    public void Call(string method, params object[] args)
    {
        typeof(Master).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(master, args);
    }

    static FieldInfo Member(string field)
    {
        return typeof(Master).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    public void Dispose()
    {
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}
