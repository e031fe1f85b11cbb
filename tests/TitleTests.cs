/*
 * Checks the title scene: the timed fade of the help text and title, start wording chosen by
 * saveCheck, fading to the controls help before the main scene, quitting with X, and deleting the
 * save by holding L. Timing is counted in frames, so the Frames and Press counts set the windows
 * in which input is ignored or acted on.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleTests : Play
{
    /// <summary>
    /// Expected when saveCheck is missing or 1; a saveCheck of 2 switches the first line to the
    /// "start again" wording.
    /// </summary>
    const string FirstStart = "スペースキー：物語を始める\nXキー：物語をを閉じる";

    [Fact]
    public void OpeningFadesTheHelpOutAndTheTitleInBeforeKeysAreTaken()
    {
        Runtime.Boot("Title");
        Frames(30);
        Assert.Equal(FirstStart, Shown("StartText"));
        Assert.False(GameObject.Find("ResetText").GetComponent<Text>().enabled);
        Assert.Equal("この物語に、正しい応えはありません。", Shown("FadeText"));
        // Space during the opening fade is ignored, so no start sound may be logged yet.
        Press(KeyCode.Space, 60);
        Assert.DoesNotContain("[sound] se_start (SoundEffectSpeaker)", Logged());

        Frames(400);
        Assert.Null(Shown("FadeText"));
        // A fillAmount of 0, to two decimals, means the Fade1 overlay has fully drained.
        Assert.Equal(0, GameObject.Find("Fade1").GetComponent<Image>().fillAmount, 2);
        Assert.Contains("[sound] bgm_title (BgmSpeaker)", Logged());
        Press(KeyCode.Space);
        Assert.Contains("[sound] se_start (SoundEffectSpeaker)", Logged());
    }

    [Fact]
    public void StartTextTellsWhetherASaveExists()
    {
        PlayerPrefs.SetInt("saveCheck", 1);
        Runtime.Boot("Title");
        Frames(1);
        Assert.Equal(FirstStart, Shown("StartText"));
        Assert.True(GameObject.Find("ResetText").GetComponent<Text>().enabled);

        PlayerPrefs.SetInt("saveCheck", 2);
        Runtime.Boot("Title");
        Frames(1);
        Assert.Equal("スペースキー：もう一度物語を始める\nXキー：物語をを閉じる", Shown("StartText"));
    }

    [Fact]
    public void SpaceFadesOutToTheControlsHelpAndZLoadsTheMainScene()
    {
        Runtime.Boot("Title");
        Frames(500);
        Press(KeyCode.Space, 300);
        // Without a save the controls help ends with the dimension key still unnamed.
        Assert.EndsWith("スペースキー：？？？", Shown("FadeText"));
        Assert.Equal("Title", Runtime.SceneName);
        Press(KeyCode.Z, 60);
        Assert.Equal("MainGameScene", Runtime.SceneName);
    }

    [Fact]
    public void ControlsHelpNamesTheDimensionKeyAndGivesATipOnceSaved()
    {
        PlayerPrefs.SetInt("saveCheck", 1);
        Runtime.Boot("Title");
        Frames(500);
        Press(KeyCode.Space, 300);
        Assert.EndsWith("スペースキー：『次元』の切り替え", Shown("FadeText"));
        // TrimEnd drops trailing whitespace so the tip matches one of the three possible lines
        // exactly.
        Assert.Contains(Shown("FadeText_Sub").TrimEnd(), new[] { "スペースキーで『次元』を切り替えられます。", "光る場所でキロクができます。", "Xキーでメニューを開けます。" });
    }

    [Fact]
    public void XFadesOutAndQuits()
    {
        Runtime.Boot("Title");
        Frames(500);
        // Quit comes only after the exit fade: not within 30 frames of X, but within 200 more.
        Press(KeyCode.X, 30);
        Assert.False(Runtime.Quit);
        Frames(200);
        Assert.True(Runtime.Quit);
        Assert.Contains("[sound] se_exit (SoundEffectSpeaker)", Logged());
    }

    [Fact]
    public void HoldingLForThreeSecondsDeletesTheSave()
    {
        PlayerPrefs.SetInt("saveCheck", 1);
        Runtime.Boot("Title");
        Frames(500);
        // 170 frames of L (about 2.8 seconds at 60 frames) keep the save; 15 more, 185 in all,
        // pass three seconds and delete it.
        Hold(KeyCode.L, 170);
        Assert.True(PlayerPrefs.HasKey("saveCheck"));
        Hold(KeyCode.L, 15);
        Assert.False(PlayerPrefs.HasKey("saveCheck"));
        Assert.False(GameObject.Find("ResetText").GetComponent<Text>().enabled);
        Assert.Contains("[sound] se_break (SoundEffectSpeaker)", Logged());
    }
}
