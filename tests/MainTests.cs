/*
 * Plays the main game scene end to end: each test boots MainGameScene or lets a Play helper bring
 * the game to a known step, feeds key presses and holds, then checks what the player would see
 * (text, balloons, sprites, camera target, positions) along with manager fields, the sound lines
 * in the log and the save file. Holds are counted in frames of 1/60 s, so a hold's length is also
 * a distance walked.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class MainTests : Play
{
    [Fact]
    public void NewGameOpensWith1001sTalkTypedAndAdvancedByZ()
    {
        Runtime.Boot("MainGameScene");
        // Ten frames are a sixth of a second, too short to type the whole first line, so the shown
        // text must be a strict start of it: not equal, yet a prefix.
        Frames(10);
        string typed = Shown("TalkText");
        Assert.NotEqual("…やっと起きた？", typed);
        Assert.StartsWith(typed, "…やっと起きた？");
        // Z while the line is still being typed completes it instead of moving on.
        Press(KeyCode.Z);
        Assert.Equal("…やっと起きた？", Shown("TalkText"));
        Press(KeyCode.Z, 100);
        Assert.Equal("ここは次元のはざま。わたしはブレイ。", Shown("TalkText"));
        // This talk has not been seen before, so X neither ends it nor brings up the skip prompt.
        Press(KeyCode.X, 100);
        Assert.True(Talking);
        Assert.Null(Shown("SkipText"));
    }

    [Fact]
    public void XSkipsOnlyATalkSeenBefore()
    {
        NewGame();
        TakeKey();
        Hold(KeyCode.RightArrow, 45);
        Press(KeyCode.Z, 100);
        Assert.Equal("大事にしてね。", Shown("TalkText"));
        // X does nothing at first; only after two more Z presses is the skip prompt shown, and
        // then X ends the talk.
        Press(KeyCode.X, 5);
        Assert.True(Talking);
        Press(KeyCode.Z, 5);
        Press(KeyCode.Z, 5);
        Assert.NotNull(Shown("SkipText"));
        Press(KeyCode.X, 5);
        Assert.False(Talking);
    }

    [Fact]
    public void ArrowsWalkThePlayerButNotWhileTalkingOrInTheMenu()
    {
        Runtime.Boot("MainGameScene");
        Frames(1);
        Hold(KeyCode.RightArrow, 30);
        // The opening talk is still running after one frame, so half a second of Right leaves the
        // player at the origin.
        Assert.Equal(new Vector2(0, 0), Position("Player"));
        Talk();
        Hold(KeyCode.RightArrow, 30);
        // 30 frames are half a second, so 2.5 units is a walking speed of 5 units per second; the
        // third argument compares to three decimals.
        Assert.Equal(2.5f, Position("Player").x, 3);
        Hold(KeyCode.LeftArrow, 30);
        Press(KeyCode.Z);
        Talk();
        Press(KeyCode.X);
        // After walking back left and talking again, X opens the menu, and Down for half a second
        // must not move the player off the origin.
        Hold(KeyCode.DownArrow, 30);
        Assert.Equal(0, Vector2.Distance(new Vector2(0, 0), Position("Player")), 3);
    }

    [Fact]
    public void ACharacterInRangeShowsItsBalloonAndTalksByItsFlagAndDimension()
    {
        Unlock(3);
        Assert.Equal("balloon_notice", BalloonOf("Brei"));
        Assert.Null(BalloonOf("Girl"));
        Hold(KeyCode.LeftArrow, 24);
        Hold(KeyCode.UpArrow, 24);
        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.Z);
            Talk();
            Assert.Equal(Quaternion.Euler(0, 180f, 0), GameObject.Find("Brei").transform.rotation);
        }
        Hold(KeyCode.DownArrow, 24);
        Hold(KeyCode.RightArrow, 24);
        // The first two holds undo the walk to Brei; 45 more frames right take the player out of
        // Brei's range and into the girl's.
        Hold(KeyCode.RightArrow, 45);
        Assert.Null(BalloonOf("Brei"));
        Assert.Equal("balloon_talk", BalloonOf("Girl"));
        // One Space moves to the dream dimension, so the girl's talk opens with her dream line;
        // two more Spaces finish the round of three and she gives her real line.
        Press(KeyCode.Space);
        Press(KeyCode.Z);
        Assert.Equal("ゆめの中でも、これをあげる。", Talk()[0]);
        Press(KeyCode.Space);
        Press(KeyCode.Space);
        Press(KeyCode.Z);
        Assert.Equal(new[] { "大事にしてね。" }, Talk());
    }

    [Fact]
    public void DialogueEventsGiveItemsRaiseFlagsAndMoveTheCamera()
    {
        NewGame();
        Assert.Equal(1, Tutorial);
        Assert.Equal(2, Npc(1001).flgRef);
        Image picture = GameObject.Find("IntroduceImageWindow").GetComponent<Image>();
        Assert.Equal(0, picture.color.a);
        Press(KeyCode.Z, 100);
        Assert.Equal(("この世界には三つの次元がある。", "introduce_dimensions", 1f), (Shown("TalkText"), picture.sprite.name, picture.color.a));
        Press(KeyCode.Z, 100);
        Assert.Equal(("あの子が何か持っているみたい。", 0f), (Shown("TalkText"), picture.color.a));
        // While the girl is pointed out, CameraTarget sits on her and her SpriteMask child is
        // active; when the talk ends the target returns to the player and the tutorial step goes
        // from 1 to 3.
        Assert.Equal(Position("Girl"), Position("CameraTarget"));
        Assert.True(GameObject.Find("Girl").transform.Find("SpriteMask").gameObject.activeSelf);
        Talk();
        Assert.Equal(Position("Player"), Position("CameraTarget"));
        Assert.Equal(3, Tutorial);

        TakeKey();
        // Assert.Single fails unless exactly one item is stocked, so taking the key must add it
        // once, recording item 1 and giver 1.
        itemClass.item key = Assert.Single(SystemManager<ItemStocker>().itemStockRef);
        Assert.Equal(1, key.ItemIdRef);
        Assert.Equal(1, key.GiveNpcIdRef);
        Assert.Equal(2, Npc(1).flgRef);
        Assert.Contains("[sound] se_item (SoundEffectSpeaker)", Logged());

        // The player's balloon takes its sprite from the last two digits, a dotted speed reads the
        // same on a machine with a decimal comma, and an empty last entry ends the talk.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            SystemManager<TextViewManagement>().textStorageRef = new[] { "!1610001", "!080.2", "abcde", "" };
            SystemManager<InputManager>().systemStateRef = 1;
            SystemManager<TextViewManagement>().ViewStartSetUp();
            Frames(80);
            Assert.Equal(("abcde", "balloon_notice"), (Shown("TalkText"), BalloonOf("Player")));
            Press(KeyCode.Z, 5);
            Assert.False(Talking);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void SpaceSwitchesTheDimensionRoundThree()
    {
        Unlock(4);
        var filters = GameObject.Find("Camera").GetComponentsInChildren<ColorCorrectionCurves>();
        var grain = GameObject.Find("Camera").GetComponent<NoiseAndGrain>();
        Press(KeyCode.X);
        Assert.Equal(("Brei_real", "キオク"), (SpriteOf("Brei"), Shown("MenuWindow0")));
        Logged();
        Press(KeyCode.Space);
        Assert.Equal(1, Dimension);
        Assert.Equal(("Brei_dream", "Girl_dream", "ココロ", "window_dream"), (SpriteOf("Brei"), SpriteOf("Girl"), Shown("MenuWindow0"), GameObject.Find("MenuWindow").GetComponent<Image>().sprite.name));
        // The first filter is on only in dimension 1, the second filter and the grain only in
        // dimension 2; all are off in dimension 0.
        Assert.Equal((true, false, false), (filters[0].enabled, filters[1].enabled, grain.enabled));
        Assert.Contains("[sound] bgm_dream (BgmSpeaker)", Logged());
        Press(KeyCode.Space);
        Assert.Equal(("Brei_digital", null, "データ", "window_digital"), (SpriteOf("Brei"), SpriteOf("Girl"), Shown("MenuWindow0"), GameObject.Find("MenuWindow").GetComponent<Image>().sprite.name));
        Assert.Equal((false, true, true), (filters[0].enabled, filters[1].enabled, grain.enabled));
        Assert.Contains("[sound] bgm_digital (BgmSpeaker)", Logged());
        Press(KeyCode.Space);
        Assert.Equal(("Brei_real", "Girl_real", "キオク", "window_real"), (SpriteOf("Brei"), SpriteOf("Girl"), Shown("MenuWindow0"), GameObject.Find("MenuWindow").GetComponent<Image>().sprite.name));
        Assert.Equal((false, false, false), (filters[0].enabled, filters[1].enabled, grain.enabled));
        Assert.Contains("[sound] bgm_real (BgmSpeaker)", Logged());
    }

    [Fact]
    public void SavingAtSave1WaitsForTheTutorial()
    {
        NewGame();
        Hold(KeyCode.DownArrow, 30);
        Assert.Equal("balloon_talk", BalloonOf("Save1"));
        Press(KeyCode.Z);
        Assert.Equal("これ大事なんで、覚えといてください。", Shown("DescriptionText"));
        // Until the opening talk is finished, Save1 answers only with a hint and writes no
        // saveCheck key.
        Assert.False(PlayerPrefs.HasKey("saveCheck"));
        Hold(KeyCode.UpArrow, 30);
        Press(KeyCode.Z);
        Talk();
        Hold(KeyCode.DownArrow, 30);
        Press(KeyCode.Z, 5);
        Assert.Equal("キロクしました。", Shown("DescriptionText"));
        Assert.Contains("[sound] se_saved (SoundEffectSpeaker)", Logged());
        // Reading PlayerPrefs.json itself shows the key reached the disk in Runtime.SaveFolder.
        Assert.Contains("\"saveCheck\":1", File.ReadAllText(Path.Combine(Runtime.SaveFolder, "PlayerPrefs.json")));
    }
}
