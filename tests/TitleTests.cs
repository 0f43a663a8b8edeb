/*
 * Drives the loading and title scenes through the inherited test helpers, advancing frames with
 * text commands such as "wait N", "click" and "press" and checking the returned screen text, saved
 * player data, current scene and audio state. Most tests call Start first and then issue commands,
 * so frame counts are measured from scene start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void LoadingBarFillsSpinnerTurnsThenTitle()
    {
        Start("LoadingScene");
        Transform spinner = GameObject.Find("Wekari").transform;
        var bar = new System.Collections.Generic.List<float>();
        var turns = new System.Collections.Generic.HashSet<float>();
        // Samples 62 frames: the slider may take only four rounded values, while the spinner's z
        // angle must differ on every frame, giving 62 distinct angles.
        for (int i = 0; i < 62; i++)
        {
            Host.Frames(1);
            bar.Add(Find<Slider>("Slider").value);
            turns.Add(spinner.rotation.eulerAngles.z);
        }
        // Distinct keeps the order of first appearance, so the bar's values must first show up as
        // 0, then 0.1, 0.2 and 0.3.
        Assert.Equal(new[] { 0f, 0.1f, 0.2f, 0.3f }, bar.Select(v => (float)System.Math.Round(v, 2)).Distinct());
        Assert.Equal(62, turns.Count);
        Assert.Contains("[TitleScene]", Run("wait 70"));
    }

    [Fact]
    public void FirstStartSavesDefaultsAndPlaysTheIntro()
    {
        string screen = Start();
        Assert.Equal(1, Player().unlockBGM[0]);
        Assert.True(Player().itemCanBuy);
        Assert.Contains("CoinStatus/Text: 0", screen);
        Assert.Contains("YuriStatus/Text: 0", screen);
        Assert.Contains("Canvas/Ranking: 0 | 0 | 0 | 0 | 0", screen);
        Assert.DoesNotContain("ItemStatus/Image", screen);
        Assert.Contains("TitleIntro/TitleLogo", screen);
        Assert.Contains("SE: welcome_to_paripi", Run("wait 20"));
        // Title BGM must not start within 170 frames of the start (20 plus 150) but must be
        // playing 12 frames later.
        Assert.DoesNotContain("BGM:", Run("wait 150"));
        screen = Run("wait 12");
        Assert.Contains("BGM: BGM(Title)", screen);
        Assert.DoesNotContain("TitleIntro", screen);

        // A later visit skips the intro and leaves the title BGM running.
        UnityEngine.SceneManagement.SceneManager.LoadScene("TitleScene");
        screen = Run("wait 2");
        Assert.DoesNotContain("TitleIntro", screen);
        Assert.DoesNotContain("BGM:", screen);
        Assert.True(AudioManager.Instance.AttachBGMSource.isPlaying);
    }

    [Fact]
    public void SavedStatusAndRankingShow()
    {
        var player = NewPlayer();
        (player.coin, player.yuri, player.itemNo) = (12, 3, 4);
        Saved(player, "500,300,200");
        string screen = Start();
        Assert.Contains("CoinStatus/Text: 12", screen);
        Assert.Contains("YuriStatus/Text: 3", screen);
        Assert.Contains("[image] ItemStatus/Image: Shield", screen);
        // The three saved scores fill the first slots and the two missing ones show as 0.
        Assert.Contains("Canvas/Ranking: 500 | 300 | 200 | 0 | 0", screen);
    }

    [Fact]
    public void StartButtonCallsOnceStopsTheBgmAndLoadsTheStageLater()
    {
        Start();
        Run("wait 200");
        // Two clicks in one run must yield a single title call, so the second press is ignored.
        string screen = Run("click StartButton", "click StartButton");
        Assert.Single(screen.Split('\n'), l => l == "SE: TITLE_CALL");
        Assert.False(AudioManager.Instance.AttachBGMSource.isPlaying);
        // After the click the stage loads later than 80 frames but within 95.
        Run("wait 80");
        Assert.Equal("TitleScene", Scene);
        Run("wait 15");
        Assert.Equal("STAGE1", Scene);
    }

    [Theory]
    [InlineData("ShopButton", "ShopScene")]
    [InlineData("ConfigButton", "ConfigScene")]
    public void MenuButtonsPlaySelectAndLoad(string button, string scene)
    {
        Start();
        Assert.Contains("SE: SELECT", Run("click " + button));
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void EscapeSavesAndQuits()
    {
        Start();
        Find<TitleManagementScript>("Canvas");
        GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().coin = 42;
        Run("press Escape");
        Assert.True(Application.quitRequested);
        // Starting again reloads from storage, so seeing 42 shows that Escape saved the changed
        // coin count.
        Assert.Contains("CoinStatus/Text: 42", Start());
    }

    [Fact]
    public void UnknownSoundsPlayNothing()
    {
        Start();
        // Names with no matching clip must produce no BGM or SE line.
        AudioManager.Instance.PlayBGM("Nope", 1);
        AudioManager.Instance.PlaySE("Nope");
        string screen = Run("wait 1");
        Assert.DoesNotContain("BGM:", screen);
        Assert.DoesNotContain("SE:", screen);
    }
}
