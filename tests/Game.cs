using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one static world, as in a Unity run: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, in a fresh data folder, and reads what it prints.
/// </summary>
public class Game : IDisposable
{
    static readonly string Assets = FindAssets();
    public readonly string Data = Path.Combine(Path.GetTempPath(), "blocks-test-" + Guid.NewGuid());
    readonly StringWriter mOut = new StringWriter();
    readonly TextWriter mConsole = Console.Out;
    public Player Player;

    public Game(bool editor = false, bool toMenu = true)
    {
        Console.SetOut(mOut);
        Launch(editor, toMenu);
    }

    static string FindAssets()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "Assets");
    }

    /// <summary>A launch of the app: statics start anew, saved data stays; splash, then menu.</summary>
    public void Launch(bool editor = false, bool toMenu = true)
    {
        GameManager._iHintTiming = 0;
        GameManager._miRateApplication = 0;
        PhonePlatform.PurchasePays = false;
        Player = new Player(Assets, Data, editor);
        if (toMenu) Run("wait 2.1");
    }

    /// <summary>Runs the commands; returns what the last `show` printed.</summary>
    public string Run(params string[] commands)
    {
        string shown = "";
        foreach (string c in commands) shown = Player.Command(c) is var s && s != "" ? s : shown;
        return shown;
    }

    public string Show() => Run("show");

    /// <summary>What was printed since the last call.</summary>
    public string Printed()
    {
        string s = mOut.ToString();
        mOut.GetStringBuilder().Clear();
        return s;
    }

    public static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>Board row r as the screen print shows it.</summary>
    public string Row(int r) => Show().Split('\n').First(l => l.StartsWith(r + " ")).Substring(2).TrimEnd();

    public GameManager Gm => GameObject.Find("GameManager").GetComponent<GameManager>();

    public void NewGame() => Run("press NewGameButton", "wait 1");

    /// <summary>Replaces the board with the given blocks (type, column, row), through GameManager.</summary>
    public void Board(params (int type, int col, int row)[] blocks)
    {
        Gm.DestroyAllLevelObjects();
        foreach (var b in blocks) Gm.InstantiateObject((byte)b.type, new Vector3(b.col + 0.5f, b.row + 0.5f, 0));
        Run("wait 0.1");
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
