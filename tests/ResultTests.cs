/*
 * PlayToResult ends a stage run at a chosen score against a chosen saved ranking. The tests then
 * check the shown and saved lily total, the five-entry comma-separated ranking, the comment drawn
 * for the score, the sounds, and the ways out of the screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
    // A run that takes two lilies, ends on score, and goes to the result screen.
    string PlayToResult(int score, string ranking = "500,300,200,0,0")
    {
        // Starting at 5 lilies and taking two gives the 7 checked later. The score is set only
        // after those pickups so their points don't change it, and ten enemy hits at 10 HP each
        // take HP from 100 to 0.
        StartStage(yuri: 5, ranking: ranking);
        Drop(2);
        Drop(2);
        Run("wait 1");
        GameManagerSTAGE1.score = score;
        for (int i = 0; i < 10; i++) Drop(3);
        Run("wait 2");
        return Run("click Result", "wait 1");
    }

    [Fact]
    public void ResultShowsTheRunAndRanksIt()
    {
        string screen = PlayToResult(250);
        Assert.Equal("ResultScene", Scene);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(7, Find<PlayerInfo>("PlayerInfo").yuri);
        Assert.Equal(7, Player().yuri);
        Assert.Contains("[image] Canvas/PlayerImage: Player0", screen);
        Assert.Contains("Canvas/Score: 250", screen);
        // 250 goes between 300 and 200, and the last 0 falls off, keeping five entries.
        Assert.Contains("Canvas/Ranking: 500 | 300 | 250 | 200 | 0", screen);
        Assert.Equal("500,300,250,200,0", PlayerPrefs.GetString("ScoreRanking"));
        Assert.Contains("[image] Canvas/RankIn", screen);
        Assert.Contains("SE: DEN", screen);
        Assert.DoesNotContain("BGM:", Run("wait 109"));
        Assert.Contains("BGM: RESULT", Run("wait 10"));
    }

    [Fact]
    public void BelowTheLastPlaceThereIsNoRankIn()
    {
        string screen = PlayToResult(99, "500,400,300,200,100");
        Assert.DoesNotContain("RankIn", screen);
        Assert.Contains("Canvas/Ranking: 500 | 400 | 300 | 200 | 100", screen);
    }

    [Fact]
    public void LilyCountSlidesUpInASecond()
    {
        PlayToResult(0);
        // Sampled every step over 62 steps, the count passes through 6, is still short of 7 at
        // step 50 and reaches 7 by step 61.
        var counts = Enumerable.Range(0, 62).Select(i => Run("wait 1").Split('\n').First(l => l.StartsWith("Canvas/Yuri: "))).ToList();
        Assert.Equal(new[] { "Canvas/Yuri: 5", "Canvas/Yuri: 6", "Canvas/Yuri: 7" }, counts.Distinct());
        Assert.NotEqual("Canvas/Yuri: 7", counts[50]);
        Assert.Equal("Canvas/Yuri: 7", counts[61]);
    }

    [Theory]
    [InlineData(999999, 8)]
    [InlineData(1000000, 15)]
    public void CommentsComeFromTheScoresSet(int score, int count)
    {
        PlayToResult(score);
        var comments = Enumerable.Range(0, 15).Select(i => ResultCommentsData.GetValue(i).text).ToList();
        var seen = new System.Collections.Generic.HashSet<int>();
        Random.InitState(3);
        for (int i = 0; i < 60; i++)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("ResultScene");
            seen.Add(comments.IndexOf(Run("wait 2").Split('\n').First(l => l.StartsWith("Canvas/Comment: ")).Substring(16)));
        }
        Assert.Equal(count - 1, seen.Max());
        Assert.Equal(0, seen.Min());
    }

    [Fact]
    public void RestartAndTitleLeaveWithTheirSounds()
    {
        PlayToResult(0);
        Run("wait 130");
        Assert.Contains("BGM: Normal", Run("click Restart"));
        Assert.Equal("STAGE1", Scene);

        PlayToResult(0);
        Run("wait 130");
        string screen = Run("click Title", "click Title");
        // Two Title clicks give a single BACK sound, so the second click is ignored, and the scene
        // changes after more than 40 but at most 50 steps.
        Assert.Single(screen.Split('\n'), l => l == "SE: BACK");
        Assert.False(AudioManager.Instance.AttachBGMSource.isPlaying);
        Run("wait 40");
        Assert.Equal("ResultScene", Scene);
        Run("wait 10");
        Assert.Equal("TitleScene", Scene);
    }

    [Fact]
    public void EscapeSavesAndQuits()
    {
        PlayToResult(0);
        Find<PlayerInfo>("PlayerInfo").coin = 77;
        Run("press Escape");
        Assert.True(Application.quitRequested);
        Assert.Equal(77, Player().coin);
    }
}
