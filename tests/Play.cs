using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game's scenes as example/ builds them, on a fresh save folder, with keys and frames;
/// a test fails on any exception printed that it did not take out of the log itself.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    readonly List<string> seen = new List<string>();

    protected Play()
    {
        Runtime.SaveFolder = folder;
        Scenes.Register();
        Runtime.Log.Clear();
        // A new run of the program starts with these statics unset.
        TitleInputManager.gameStartCheck = false;
        EndManager.answerId = 0;
        EndManager.answerKrackCheck = false;
    }

    public void Dispose()
    {
        Assert.DoesNotContain(seen.Concat(Runtime.Log), line => line.Contains("Exception: "));
        if (Directory.Exists(folder)) { Directory.Delete(folder, true); }
    }

    /// <summary>What was logged since the last call.</summary>
    protected List<string> Logged()
    {
        var lines = Runtime.Log.ToList();
        seen.AddRange(lines);
        Runtime.Log.Clear();
        return lines;
    }

    protected static void Frames(int count) { Runtime.Frames(count); }

    protected static void Press(KeyCode key, int frames = 1)
    {
        Input.Press(key);
        Runtime.Frames(frames);
    }

    protected static void Hold(KeyCode key, int frames)
    {
        Input.Hold(key);
        Runtime.Frames(frames);
        Input.Release(key);
        Runtime.Frames(1);
    }

    protected static T SystemManager<T>() { return GameObject.Find("SystemManager").GetComponent<T>(); }
    protected static NpcStates Npc(int id) { return SystemManager<NpcSummaryStates>().NpcStatesPartRef(id); }
    protected static int Tutorial { get { return SystemManager<FlgManagement>().FlgRef_Tutorial; } }
    protected static int Dimension { get { return SystemManager<DimensionManagement>().nowDimensionRef; } }
    protected static bool Talking { get { return SystemManager<TextViewManagement>().ViewStartRef; } }
    protected static Vector2 Position(string name) { return GameObject.Find(name).transform.position; }

    /// <summary>The text of a shown Text by its object's name, or null when it is not shown.</summary>
    protected static string Shown(string name)
    {
        Text text = GameObject.Find(name)?.GetComponent<Text>();
        return text != null && text.enabled && text.color.a > 0 ? text.text : null;
    }

    /// <summary>The sprite that an object shows, or null when it shows none.</summary>
    protected static string SpriteOf(GameObject gameObject)
    {
        SpriteRenderer renderer = gameObject?.GetComponent<SpriteRenderer>();
        return renderer != null && renderer.enabled && gameObject.activeInHierarchy ? renderer.sprite?.name : null;
    }

    protected static string SpriteOf(string name) { return SpriteOf(GameObject.Find(name)); }
    protected static string BalloonOf(string name) { return SpriteOf(GameObject.Find(name).transform.Find("Balloon").gameObject); }

    /// <summary>Waits for each line of the talk in progress to be typed, keeps it and presses Z, until the talk ends.</summary>
    protected static List<string> Talk()
    {
        var lines = new List<string>();
        for (int i = 0; i < 30 && Talking; i++)
        {
            Frames(100);
            lines.Add(Shown("TalkText"));
            Press(KeyCode.Z, 5);
        }
        return lines;
    }

    /// <summary>A new game in the main scene, through its first talk with 1001: tutorial flag 1.</summary>
    protected static void NewGame()
    {
        Runtime.Boot("MainGameScene");
        Frames(1);
        Talk();
    }

    /// <summary>A new game, then 1001's next talks: tutorial flag 3, or 4 with breaking and cracking open.</summary>
    protected static void Unlock(int tutorial)
    {
        NewGame();
        while (Tutorial < tutorial)
        {
            Press(KeyCode.Z);
            Talk();
        }
    }

    /// <summary>From the start point, walks to the girl, takes her key and comes back.</summary>
    protected static void TakeKey()
    {
        Hold(KeyCode.RightArrow, 45);
        Press(KeyCode.Z);
        Talk();
        Hold(KeyCode.LeftArrow, 45);
    }

    /// <summary>Opens the menu and chooses the row given.</summary>
    protected static void Choose(int row)
    {
        for (int i = 0; i < row; i++) { Press(KeyCode.DownArrow); }
        Press(KeyCode.Z, 5);
    }

    /// <summary>Tutorial flag 4 and the girl's key, used on 1001: its answer prompt chosen right (the end) or wrong (a restart).</summary>
    protected static void Answer(bool right)
    {
        Unlock(4);
        TakeKey();
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Press(KeyCode.Z);
        Press(KeyCode.Z);
        for (int i = 0; i < 5 && Shown("SelectCheckWindow0") == null; i++)
        {
            Frames(100);
            Press(KeyCode.Z);
        }
        if (!right) { Press(KeyCode.DownArrow); }
        Press(KeyCode.Z);
        Talk();
        Frames(200);
    }
}
