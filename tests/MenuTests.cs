/*
 * Drives the menu opened with X: its rows and hints, rows locked by the tutorial, the item window
 * and its actions, inspection, navigation toward a character and the quit prompt, each checked
 * through shown text, logged sounds, camera target, manager fields and which objects remain.
 */
using System.Linq;
using UnityEngine;

public class MenuTests : Play
{
    [Fact]
    public void XOpensTheMenuWhoseCursorWrapsAndHintsEachRowAndXStepsBack()
    {
        Unlock(4);
        Press(KeyCode.X);
        Assert.Equal(new[] { "キオク", "気づく", "???", "ブレイの所へ", "次元を閉じる" },
            new[] { 0, 1, 2, 3, 4 }.Select(i => Shown("MenuWindow" + i)));
        Assert.Equal("今は何も持っていないですね。", Shown("DescriptionText"));
        // Up from row 0 wraps to row 4, the quit row, whose hint differs from the rest.
        Press(KeyCode.UpArrow);
        Assert.Equal("たまには休もう。いや、楽しいならいいんです。", Shown("DescriptionText"));
        string[] hints = { "今は何も持っていないですね。", "気になることは、ないですか？", "…。", "一度、ブレイのところに行きますか。" };
        // Down from row 4 wraps to row 0, then steps through rows 1 to 3, checking each hint in
        // turn.
        foreach (string hint in hints)
        {
            Press(KeyCode.DownArrow);
            Assert.Equal(hint, Shown("DescriptionText"));
        }
        // Four Ups from row 3 go 2, 1, 0 and wrap to 4, so Z opens the quit prompt.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Z);
        Assert.Equal("次元を閉じる。", Shown("SelectCheckWindow0"));
        Press(KeyCode.X);
        Assert.Null(Shown("SelectCheckWindow0"));
        // X closes one window at a time: the prompt first, leaving system state 2, then the menu,
        // back to state 0.
        Assert.Equal(2, SystemManager<InputManager>().systemStateRef);
        Press(KeyCode.X);
        Assert.Null(Shown("MenuWindow0"));
        Assert.Equal(0, SystemManager<InputManager>().systemStateRef);
    }

    [Fact]
    public void MenuRowsWaitForTheTutorialFlag()
    {
        NewGame();
        Press(KeyCode.X);
        Assert.Equal("あ、もう少ししたら開けるんで少々お待ちを…。", Shown("DescriptionText"));
        Assert.Null(Shown("MenuWindow0"));
        // During the tutorial even Space is refused and the dimension stays 0.
        Press(KeyCode.Space);
        Assert.Equal(0, Dimension);

        Press(KeyCode.Z);
        Talk();
        Press(KeyCode.X);
        Assert.Equal(("???", "気づく", "???"), (Shown("MenuWindow0"), Shown("MenuWindow1"), Shown("MenuWindow3")));
        Logged();
        Press(KeyCode.Z);
        Choose(3);
        // Only buzzer and decide sounds are compared, so other log lines between them don't change
        // the order.
        Assert.Equal(new[] { "[sound] se_buzzer (SoundEffectSpeaker)", "[sound] se_decide (SoundEffectSpeaker)", "[sound] se_buzzer (SoundEffectSpeaker)" },
            Logged().Where(line => line.Contains("se_buzzer") || line.Contains("se_decide")));
        // The locked rows give only their sounds: no navigation target is set and no item window
        // opens.
        Assert.Equal(0, SystemManager<NaviAssistManagement>().NaviNpcIdRef);
        Assert.Null(Shown("ItemWindow0"));
    }

    [Fact]
    public void ItemsAreListedUsedCrackedAndBrokenAndShowTheirRelatedCharacters()
    {
        Unlock(4);
        TakeKey();
        Hold(KeyCode.RightArrow, 45);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Assert.Equal(("古い鍵", "1 / 1", "少女にもらった古い鍵。"), (Shown("ItemWindow0"), Shown("ItemPage"), Shown("ItemText")));
        Press(KeyCode.Z);
        Assert.Equal(("使う", "壊す", "狂わす"), (Shown("ItemActionWindow0"), Shown("ItemActionWindow1"), Shown("ItemActionWindow2")));
        Press(KeyCode.Z);
        Assert.Equal(new[] { "古い鍵を使った", "特に意味はないようだ。" }, Talk());

        Press(KeyCode.X);
        Press(KeyCode.Z);
        Press(KeyCode.Z);
        Choose(2);
        Assert.Equal(new[] { "古い鍵を狂わせた。" }, Talk());
        // Cracking raises the flag of character 1, the girl by NpcCoreClass, from 2 to 4, and
        // renames the key in slot 0.
        Assert.Equal(4, Npc(1).flgRef);
        Assert.Equal("錆びた鍵", SystemManager<ItemStocker>().ItemNameRef(0));

        Press(KeyCode.X);
        Press(KeyCode.Z);
        Press(KeyCode.Z);
        Choose(3);
        Assert.Equal(("ブレイ", "???", "狂った少女"), (Shown("NavigationWindow0"), Shown("NavigationWindow1"), Shown("NavigationWindow2")));
        // The camera target follows the list cursor: row 0 is Brei, and row 1, still shown as ???,
        // is Noon.
        Assert.Equal(Position("Brei"), Position("CameraTarget"));
        Press(KeyCode.DownArrow);
        Assert.Equal(Position("Noon"), Position("CameraTarget"));
        Press(KeyCode.X, 2);
        Assert.Equal(Position("Player"), Position("CameraTarget"));

        // Breaking the key loses the girl, listed before the last character whose balloon opened.
        Press(KeyCode.X);
        Press(KeyCode.X);
        Press(KeyCode.X);
        Press(KeyCode.Space);
        // After Space the cracked key is named 溶けた鍵 rather than 錆びた鍵, so the item's name depends
        // on the dimension.
        Hold(KeyCode.LeftArrow, 90);
        Assert.Equal("balloon_talk", BalloonOf("Noon"));
        Hold(KeyCode.DownArrow, 24);
        Press(KeyCode.X);
        Press(KeyCode.Z);
        Press(KeyCode.Z);
        Choose(1);
        Assert.Equal(new[] { "溶けた鍵を壊した。" }, Talk());
        Assert.Null(GameObject.Find("Girl"));
        Assert.Empty(SystemManager<ItemStocker>().itemStockRef);
        Hold(KeyCode.UpArrow, 24);
        Assert.Equal("balloon_talk", BalloonOf("Noon"));
    }

    [Fact]
    public void InspectionReadsTheObjectInRangeOrSaysNothingIsNear()
    {
        Unlock(3);
        Press(KeyCode.X);
        Choose(1);
        Assert.Equal(new[] { "特に気になるものはない。" }, Talk());

        Hold(KeyCode.RightArrow, 60);
        Hold(KeyCode.DownArrow, 48);
        // The player's own balloon shows the notice sprite when an object to inspect is in range,
        // here the bench.
        Assert.Equal("balloon_notice", BalloonOf("Player"));
        Press(KeyCode.X);
        Choose(1);
        Assert.Equal(new[] { "古いベンチがある。", "誰かが座っていた跡がある。" }, Talk());

        Hold(KeyCode.LeftArrow, 120);
        Press(KeyCode.X);
        // Near the well, row 1's label takes the asserted colour while the menu is open.
        Assert.Equal(new Color(1f, 0.317f, 0.366f), GameObject.Find("MenuWindow1").GetComponent<UnityEngine.UI.Text>().color);
        Choose(1);
        Assert.Equal(new[] { "井戸の底から声がする。", "…気のせいだろうか。" }, Talk());
    }

    [Fact]
    public void NavigationPointsAt1001UntilNearAndASecondChoiceStopsIt()
    {
        Unlock(4);
        Hold(KeyCode.DownArrow, 50);
        Press(KeyCode.X);
        Choose(3);
        Assert.Equal("行かない", Shown("MenuWindow3"));
        Press(KeyCode.X);
        Frames(2);
        GameObject cursor = GameObject.Find("NaviCursor");
        Assert.Equal(Position("Player"), (Vector2)cursor.transform.position);
        // The cursor sits on the player with its up axis turned toward Brei, character 1001 of the
        // test name.
        Assert.Equal(Quaternion.FromToRotation(Vector3.up, Position("Brei") - Position("Player")), cursor.transform.rotation);
        // Coming within Brei's reach hides the cursor and walking away shows it again, while
        // navigation stays on.
        Hold(KeyCode.UpArrow, 30);
        Assert.False(cursor.activeSelf);
        Hold(KeyCode.DownArrow, 30);
        Assert.True(cursor.activeSelf);

        Press(KeyCode.X);
        Choose(3);
        Assert.Equal("ブレイの所へ", Shown("MenuWindow3"));
        Assert.False(cursor.activeSelf);
        Assert.Equal(0, SystemManager<NaviAssistManagement>().NaviNpcIdRef);
    }

    [Fact]
    public void TheQuitPromptGoesBackToTheMenuOrToTheTitle()
    {
        Unlock(3);
        Press(KeyCode.X);
        Choose(4);
        Assert.Equal(("次元を閉じる。", "まだ物語を続ける。"), (Shown("SelectCheckWindow0"), Shown("SelectCheckWindow1")));
        // Down picks the second prompt row, to keep playing, which closes the prompt and leaves
        // the quit row in the menu.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Z);
        Assert.Null(Shown("SelectCheckWindow0"));
        Assert.Equal("次元を閉じる", Shown("MenuWindow4"));
        Choose(0);
        Press(KeyCode.Z, 200);
        // Runtime swaps scenes only at the end of a frame, so Title is checked after frames have
        // run.
        Assert.Equal("Title", Runtime.SceneName);
    }
}
