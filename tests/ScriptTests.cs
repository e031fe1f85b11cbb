/*
 * Tests single scripts in a scene of one object built by Scene, which registers and boots it
 * through Runtime and runs one frame; Serialize fills private fields as the Inspector would. The
 * last tests look up characters with NpcCoreClass and ask DimensionChecker in the main scene while
 * the dimension is switched.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScriptTests : Play
{
    /// <summary>
    /// Set by the builder and returned by Scene, since the builder only runs inside Runtime.Boot.
    /// </summary>
    static GameObject made;

    /// <summary>Boots a scene of one object, made by the builder given, and runs its first frame.</summary>
    static GameObject Scene(System.Action<GameObject> build)
    {
        // Registering the same name each time replaces the last builder, so every call gets a
        // fresh scene.
        Runtime.RegisterScene("Scripts", () => build(made = new GameObject("Tester")));
        Runtime.Boot("Scripts");
        // Boot has already run Awake; this frame runs Start.
        Frames(1);
        return made;
    }

    static void Serialize(Component component, string field, object value)
    {
        // Only non-public instance fields are searched.
        component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
    }

    [Fact]
    public void DelegateTestLogsItsCallbackOnceWhenItStarts()
    {
        Scene(o => o.AddComponent<delegateTest>());
        Frames(2);
        // The scene line comes from Runtime's scene swap; after three frames the message is still
        // logged only once.
        Assert.Equal(new[] { "[scene] Scripts", "処理終わったよー" }, Logged());
    }

    [Fact]
    public void PlayTimeCountsSavesLoadsAndGivesHoursAndMinutes()
    {
        PlayTimeManagement clock = Scene(o => o.AddComponent<PlayTimeManagement>()).GetComponent<PlayTimeManagement>();
        // 3660 frames of 1/60 s are 61 seconds of game time.
        Frames(60 * 61);
        Assert.Equal(new[] { "00", "02" }, clock.playTimeTextReturn());
        clock.PlayTimeSave();
        // A fresh scene makes the second clock get its time only from what PlayTimeSave wrote.
        PlayTimeManagement loaded = Scene(o => o.AddComponent<PlayTimeManagement>()).GetComponent<PlayTimeManagement>();
        loaded.playTimeLoad();
        Assert.Equal(new[] { "00", "02" }, loaded.playTimeTextReturn());
        // 3700 seconds are one hour and 100 seconds.
        Assert.Equal(new[] { "01", "02" }, loaded.BeforeSaveTimeText(3700));
    }

    [Fact]
    public void TextTextShowsItsCounterAndALowersIt()
    {
        Text text = null;
        Scene(o => { text = o.AddComponent<Text>(); Serialize(o.AddComponent<TextText>(), "text", text); });
        Assert.Equal("100", text.text);
        Press(KeyCode.A, 2);
        Assert.Equal("99", text.text);
    }

    [Fact]
    public void TestLogsItsListResultsAndAddsATextText()
    {
        GameObject pp = null;
        Scene(o => { pp = new GameObject("pp"); Serialize(o.AddComponent<Test>(), "pp", pp); });
        Assert.Equal(new[] { "[scene] Scripts", "a", "b", "c", "0", "11", "22", "1", "1" }, Logged());
        Assert.Equal("100", pp.GetComponent<Text>().text);
    }

    [Fact]
    public void Benchmark03SpawnsItsLabels()
    {
        Scene(o => o.AddComponent<TMPro.Examples.Benchmark03>());
        TextMeshPro[] labels = Object.FindObjectsOfType<TextMeshPro>();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, label => Assert.Equal(("@", 96f, TextAlignmentOptions.Center), (label.text, label.fontSize, label.alignment)));
    }

    [Fact]
    public void NpcCoreClassFindsACharactersIdAndLostFlagsByName()
    {
        var girl = new NpcCore.NpcCoreClass("Girl");
        Assert.Equal(1, girl.orgIdRef);
        Assert.Equal(new[] { "3" }, girl.lostFlgRef);
        Assert.Equal(0, new NpcCore.NpcCoreClass("Nobody").orgIdRef);
    }
}

public class DimensionCheckerTests : Play
{
    [Fact]
    public void DimensionCheckerAnswersTrueOnlyInDimensionZero()
    {
        Runtime.Boot("MainGameScene");
        Frames(1);
        var checker = new GameObject("Checker").AddComponent<DimensionChecker>();
        Frames(1);
        var answers = new List<bool>();
        for (int i = 0; i < 3; i++)
        {
            // Asking before each switch samples three dimensions in turn, starting with 0.
            answers.Add(checker.NowDimensionCheck());
            SystemManager<DimensionManagement>().DimensionChange();
        }
        Assert.Equal(new[] { true, false, false }, answers);
    }
}
