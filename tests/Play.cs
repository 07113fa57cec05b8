using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static singletons and PlayerPrefs, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh at the main menu, with its own prefs file, types commands to
/// the start and reads what it prints.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter m_Output = new StringWriter();
    private readonly TextWriter m_Console = Console.Out;
    protected readonly Shop shop;

    protected Play()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "potionshop-tests.prefs");
        File.Delete(prefs);
        Console.SetOut(m_Output);
        shop = new Shop(prefs);
    }

    public void Dispose() => Console.SetOut(m_Console);

    // What the game printed since the last call, with what these commands print.
    protected string Run(params string[] commands)
    {
        foreach (string command in commands) shop.Run(command);
        string said = m_Output.ToString();
        m_Output.GetStringBuilder().Clear();
        return said;
    }

    protected static GameObject Find(string path) => Shop.Find(path);

    protected string EnterLevel(int level)
    {
        if (level == 2) PlayerPrefs.SetInt("Level2Unlocked", 1);
        return Run("click Canvas/Play", $"click Canvas/Level{level}", "wait 0.1");
    }

    // Presses an inventory slot and drags what it spawns to a point, by default into the cauldron.
    protected string Drop(int slot, int x = 540, int y = 540) =>
        Run($"down 300 150 Canvas/Inventory/Slot(Clone){(slot == 0 ? "" : $"[{slot}]")}", $"move {x} {y}", "up");

    protected string Brew(params int[] slots)
    {
        string said = "";
        foreach (int slot in slots) said += Drop(slot);
        return said + Run("wait 0.5", "down 847 691", "up", "wait 2.1", "click Canvas/PotionScreen/Serve", "wait 3");
    }
}
