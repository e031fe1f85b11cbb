/*
 * Drives the game scenes frame by frame through helpers inherited from Play and checks the story's
 * outcomes: how the answer prompt ends or restarts the story, what a restart keeps, the answer
 * history and item lists with their paging, the end scene's timed text, the time-of-day cycle and
 * the tutorial hint markers. Several tests write PlayerPrefs strings and then call Runtime.Boot,
 * so saved state is read back when the scene loads. One or two frames after each boot let the
 * scene's startup code run before anything is asserted. Static EndManager fields carry the chosen
 * answer into the end scene.
 */
using System.Linq;
using UnityEngine;

public class StoryTests : Play
{
    [Fact]
    public void TheAnswerPromptEndsTheStoryOrRestartsIt()
    {
        // A true answer must lead to the end scene with answerId 1 and answerKrackCheck false; the
        // end-scene test below sets these fields itself instead.
        Answer(true);
        Assert.Equal("EndScene", Runtime.SceneName);
        Assert.Equal(1, EndManager.answerId);
        Assert.False(EndManager.answerKrackCheck);

        // A false answer returns to Title and stores saveCheck as 2, the value for which
        // TitleTests expects the "start again" wording.
        Answer(false);
        Assert.Equal("Title", Runtime.SceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("saveCheck"));
    }

    [Fact]
    public void RestartKeepsHistoryMainCharactersAndFlags()
    {
        Answer(false);
        Runtime.Boot("MainGameScene");
        Frames(1);
        // After a restart the two NPC flags and the tutorial flag keep their values, the history
        // keeps what the answer wrote, and the item stock is emptied.
        Assert.Equal((6, 1, 4), (Npc(1001).flgRef, Npc(1).flgRef, Tutorial));
        Assert.Equal(new[] { 1, 0 }, SystemManager<HistoryManagement>().historyItemDataRef);
        Assert.Empty(SystemManager<ItemStocker>().itemStockRef);
        Press(KeyCode.Z);
        Assert.Equal(new[] { "おかえり。", "また最初から、探してみよう。" }, Talk());
    }

    [Fact]
    public void TheAnswerHistoryListsPastAnswersByPage()
    {
        Answer(false);
        Runtime.Boot("MainGameScene");
        Frames(1);
        // Rows and the page counter are read by object name, so the HistroryWindow spelling must
        // stay as written.
        Press(KeyCode.X);
        Assert.Equal("応えのキロク?", Shown("MenuWindow2"));
        Choose(2);
        Assert.Equal(("扉をひらくもの", "", "1 / 1"), (Shown("HistroryWindow0"), Shown("HistroryWindow1"), Shown("HistoryPage")));
        Assert.Equal("古い鍵は扉をひらく。少女はそれを託した。", Shown("HistoryDescription"));
        // Closing the history with X leaves the menu's own description text showing.
        Press(KeyCode.X);
        Assert.Null(Shown("HistroryWindow0"));
        Assert.Equal("まぁ、気になったら開いてみてください。", Shown("DescriptionText"));

        // Six answers: from the fifth row, paging right lands on the second page's only row.
        PlayerPrefs.SetString("historyData", "1/0/1/1/1/0/1/1/1/0/2/0/");
        Runtime.Boot("MainGameScene");
        Frames(1);
        Press(KeyCode.X);
        Choose(2);
        // Up from the first row is how the cursor reaches the fifth row before paging.
        Press(KeyCode.UpArrow);
        Press(KeyCode.RightArrow);
        Assert.Equal(("流れるもの", "2 / 2", "砂時計は時間を流す。昼の人はそれを託した。"), (Shown("HistroryWindow0"), Shown("HistoryPage"), Shown("HistoryDescription")));
    }

    [Fact]
    public void TheEndShowsTheAnswerTypesItsDescriptionAndZGoesToTheTitle()
    {
        // The end scene reads the answer from these static fields, so they must be set before the
        // boot.
        EndManager.answerId = 1;
        EndManager.answerKrackCheck = true;
        Runtime.Boot("EndScene");
        Frames(1);
        Assert.Equal("応え：閉ざすもの", Shown("AnswerNameText"));
        Assert.Contains("[sound] bgm_end (BgmSpeaker)", Logged());
        // xUnit's StartsWith takes the expected prefix first, so the next check passes only while
        // the shown text is a proper prefix of the full description, meaning it is still being
        // typed out after 150 frames.
        Frames(150);
        Assert.NotEqual("閉ざされた扉の前で、あなたは立ち尽くした。", Shown("AnswerDiscriptionText"));
        Assert.StartsWith(Shown("AnswerDiscriptionText"), "閉ざされた扉の前で、あなたは立ち尽くした。");
        Frames(100);
        Assert.Equal("閉ざされた扉の前で、あなたは立ち尽くした。", Shown("AnswerDiscriptionText"));
        Frames(60);
        // The Z press and the frames it runs must be long enough for the change to Title to
        // finish.
        Press(KeyCode.Z, 200);
        Assert.Equal("Title", Runtime.SceneName);
    }

    [Fact]
    public void TheTimeOfDayTurnsTheLightTheDaytimeSpritesAndWhoIsOut()
    {
        // start is read before NewGame so the wait below ends 61 seconds at 60 frames from this
        // point; if NewGame used 100 frames, 3560 more are run.
        int start = Runtime.FrameCount;
        NewGame();
        Assert.Null(SpriteOf("Lamp"));
        Assert.Null(SpriteOf("Noon"));
        Frames(60 * 61 - (Runtime.FrameCount - start));
        Assert.Equal("lamp_light", SpriteOf("Lamp"));
        // The light is checked to one decimal place here and to three once the time state is 1.
        Assert.Equal(0.5f, GameObject.Find("MainLight").GetComponent<Light>().intensity, 1);
        Frames(60 * 60);
        Assert.Equal(1, SystemManager<TimeManagement>().TimeStatesRef);
        Assert.Equal(0.7f, GameObject.Find("MainLight").GetComponent<Light>().intensity, 3);
        Assert.Equal("Noon_real", SpriteOf("Noon"));
        // Holding left for 45 frames brings the player next to the daytime figure, so Z starts its
        // talk.
        Hold(KeyCode.LeftArrow, 45);
        Press(KeyCode.Z);
        Assert.Equal("昼にしか会えない人、と呼ばれてる。", Talk()[0]);
        Frames(60 * 60);
        Assert.Equal(2, SystemManager<TimeManagement>().TimeStatesRef);
        Assert.Null(SpriteOf("Noon"));

        // A while in the other dimensions, lit as by day, still lets the night put the lamp out.
        Hold(KeyCode.RightArrow, 45);
        Press(KeyCode.Z);
        Talk();
        Press(KeyCode.Space);
        Press(KeyCode.Space, 2);
        Press(KeyCode.Space);
        Assert.Equal(0, Dimension);
        // Waiting in one-second steps for state 3, then 21 more seconds, keeps the check
        // independent of how long the dimension switching took.
        while (SystemManager<TimeManagement>().TimeStatesRef != 3) { Frames(60); }
        Frames(60 * 21);
        Assert.Null(SpriteOf("Lamp"));
    }

    [Fact]
    public void DescriptionMarkersShowByTheTutorialFlagAndHideOnceTouched()
    {
        NewGame();
        // Only Hint1 has a marker at first; Hint2's marker shows after the first talk and goes
        // after the second.
        Assert.Equal(("hint_marker", null), (SpriteOf("Hint1"), SpriteOf("Hint2")));
        Hold(KeyCode.LeftArrow, 36);
        Hold(KeyCode.DownArrow, 24);
        Assert.Equal("光る場所に近づいてZキーでキロクできます。", Shown("DescriptionText"));
        Assert.Null(SpriteOf("Hint1"));
        Hold(KeyCode.UpArrow, 24);
        Hold(KeyCode.RightArrow, 36);
        Press(KeyCode.Z);
        Talk();
        Assert.Equal("hint_marker", SpriteOf("Hint2"));
        Press(KeyCode.Z);
        Talk();
        Assert.Null(SpriteOf("Hint2"));
    }

    [Fact]
    public void ContinuingASaveBringsTheGameBack()
    {
        // Builds up a save with restart state, a key, a moved player and a later time of day, then
        // reboots to check that each part comes back.
        Answer(false);
        Runtime.Boot("MainGameScene");
        Frames(1);
        TakeKey();
        Hold(KeyCode.LeftArrow, 36);
        Hold(KeyCode.DownArrow, 24);
        Hold(KeyCode.LeftArrow, 24);
        Hold(KeyCode.DownArrow, 24);
        Press(KeyCode.X);
        Choose(1);
        Talk();
        Press(KeyCode.X);
        Choose(3);
        Press(KeyCode.X);
        Press(KeyCode.Space);
        // 121 seconds of waiting brings the time state to 1, which is asserted before the reboot.
        Frames(60 * 121);
        Hold(KeyCode.RightArrow, 60);
        Press(KeyCode.Z, 5);
        Assert.Equal(1, SystemManager<TimeManagement>().TimeStatesRef);

        Runtime.Boot("MainGameScene");
        Frames(2);
        // The restored player must be within three decimal places of (0, -4).
        Assert.Equal(0, Vector2.Distance(new Vector2(0, -4), Position("Player")), 3);
        Assert.Equal((6, 2, 4, 1), (Npc(1001).flgRef, Npc(1).flgRef, Tutorial, Dimension));
        Assert.Equal("夢の鍵", SystemManager<ItemStocker>().ItemNameRef(0));
        Assert.Equal(1, SystemManager<TimeManagement>().TimeStatesRef);
        Assert.Equal("lamp_light", SpriteOf("Lamp"));
        Assert.Equal(1001, SystemManager<NaviAssistManagement>().NaviNpcIdRef);
        Assert.Equal(new[] { 1, 0 }, SystemManager<HistoryManagement>().historyItemDataRef);
        Assert.Null(SpriteOf("Hint1"));
        Hold(KeyCode.LeftArrow, 60);
        Press(KeyCode.X);
        Choose(1);
        Frames(60);
        Assert.NotNull(Shown("SkipText"));
    }

    [Fact]
    public void SavedItemsReadBackInTriplesWithTheirCrackFiveToAPage()
    {
        Unlock(4);
        TakeKey();
        Hold(KeyCode.DownArrow, 30);
        Press(KeyCode.Z, 5);
        // One taken key is saved as a single slash-separated triple.
        Assert.Equal("1/1/0/", PlayerPrefs.GetString("itemData"));
        // Six triples give six rows, one more than a page of five, hence the "1 / 2" counter.
        PlayerPrefs.SetString("itemData", "1/1/1/2/2/0/1/1/0/2/2/0/1/1/0/2/2/0/");
        Runtime.Boot("MainGameScene");
        Frames(2);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Assert.Equal(("錆びた鍵", "砂時計", "1 / 2"), (Shown("ItemWindow0"), Shown("ItemWindow1"), Shown("ItemPage")));
        Press(KeyCode.RightArrow);
        // The second page holds one item, so ItemWindow1 is empty.
        Assert.Equal(("砂時計", "", "2 / 2"), (Shown("ItemWindow0"), Shown("ItemWindow1"), Shown("ItemPage")));
        Press(KeyCode.DownArrow);
        Assert.Equal("昼の人にもらった砂時計。", Shown("ItemText"));
        // Z then X opens and closes the item's options without changing the page or the selection.
        Press(KeyCode.Z);
        Press(KeyCode.X);
        Assert.Equal(("2 / 2", "昼の人にもらった砂時計。"), (Shown("ItemPage"), Shown("ItemText")));
        Press(KeyCode.LeftArrow);
        Assert.Equal("1 / 2", Shown("ItemPage"));

        // From the fifth row, paging right lands on the last page's only row; breaking that item
        // brings the list back to one page.
        for (int i = 0; i < 4; i++) { Press(KeyCode.DownArrow); }
        Press(KeyCode.RightArrow);
        Assert.Equal(("2 / 2", "昼の人にもらった砂時計。"), (Shown("ItemPage"), Shown("ItemText")));
        // Breaking the sixth item leaves five, which fit one page; ItemWindow4 is then the fifth
        // row.
        Press(KeyCode.Z);
        Choose(1);
        Assert.Equal(new[] { "砂時計を壊した。" }, Talk());
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Assert.Equal(("1 / 1", "古い鍵"), (Shown("ItemPage"), Shown("ItemWindow4")));
    }
}
