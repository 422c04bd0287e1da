using UnityEngine;
using Xunit;

/// <summary>
/// A whole run: the title, the start, the score, a hit, a release, the continue and the result.
/// </summary>
public class RunTests : SceneTest
{
    [Fact]
    public void TitleScreenOpens()
    {
        // The best score is saved before Open so the title screen reads it while loading, and it
        // must show as "42".
        PlayerPrefs.SetInt(LineManager.HighScoreSave, 42);
        Open();
        Run("frames 2");

        Assert.Equal("42", TextOf("titleBestScoreText"));
        Assert.Contains("speaker: BGM BgmTitle", output.ToString());
        Assert.True(Shown(Title, "titleLogoParent"));
        Assert.True(Shown(Title, "buttonParent"));
        Assert.False(Shown(Title, "gameOverLogoParent"));
    }

    [Fact]
    public void StartingARunPutsTheBallAtTheFingerAndSendsThePlay()
    {
        Open();
        StartRun(100);

        Assert.Equal(1, LineManager.PlayCount);
        Assert.Contains("server: UpdateInt02 1", output.ToString());
        Assert.Contains("server: InsertRanking", output.ToString());
        var ball = Find<Ball>();
        Assert.True(ball.isActiveAndEnabled);
        // These world positions come from the press that StartRun(100) makes. They are compared to
        // three decimal places, so moving the press point or the camera changes them.
        Assert.Equal(-1.7f, ball.transform.position.x, 3);
        Assert.Equal(-2.3f, ball.transform.position.y, 3);
        Assert.NotEmpty(Alive<Barrier>());
    }

    [Fact]
    public void EachLinePassingUnderTheBallScoresOne()
    {
        Open();
        StartRun();
        Run("frames 100");
        int score = int.Parse(TextOf("scoreText"));
        // Over these ten frames exactly one more line must pass under the ball, no more and no
        // fewer.
        Run("frames 10");

        Assert.True(score > 0);
        Assert.Equal(score + 1, int.Parse(TextOf("scoreText")));
    }

    [Fact]
    public void ABarrierThatReachesTheBallEndsTheRunUnlessHitsAreOff()
    {
        Open();
        StartRun();
        FollowFirstBarrier();
        Run("frames 250");
        Assert.True(Game.GameOverFlg);
        Assert.False(Find<Ball>().isActiveAndEnabled);
        Assert.Contains("speaker: one-shot SeDeath", output.ToString());

        // The second run has hits switched off before it starts. The same barrier path must then
        // leave the run going.
        Open();
        Run("click LineManager.AtariHantei");
        StartRun();
        FollowFirstBarrier();
        Run("frames 250");
        Assert.False(Game.GameOverFlg);
    }

    [Fact]
    public void AReleaseEndsTheRunAfterATenthOfASecondButEarlyItShowsHelp()
    {
        Open();
        StartRun();
        // The run is still going 4 frames after the release and over 8 frames after it, so the
        // delay must fall between those two counts.
        Run("frames 60", "release", "frames 4");
        Assert.False(Game.GameOverFlg);
        Run("frames 4");
        Assert.True(Game.GameOverFlg);

        Open();
        StartRun();
        // A release right after the start shows the help and hides the ball instead of ending the
        // run. A new press closes the help and brings the ball back.
        Run("release", "frames 1");
        Assert.True(Shown(Game, "helpObject"));
        Assert.False(Find<Ball>().isActiveAndEnabled);
        Run("press 60 200", "frames 1");
        Assert.False(Shown(Game, "helpObject"));
        Assert.True(Find<Ball>().isActiveAndEnabled);
        Assert.False(Game.GameOverFlg);
    }

    [Fact]
    public void TwoGameOversOfARunOfferAContinueAndTheThirdNone()
    {
        Open();
        StartRun();
        FollowFirstBarrier();
        Run("frames 250");
        Assert.True(Game.GameOverFlg);
        Run("frames 80");
        Assert.True(Shown(Game, "continueDialog"));
        // While the continue dialog is open the big shadow must not move.
        float shadowY = Find<BigShadow>().transform.localPosition.y;
        Run("frames 10");
        Assert.Equal(shadowY, Find<BigShadow>().transform.localPosition.y);

        int score = Score;
        Run("click LineManager.ContinueButton", "frames 30");
        Assert.False(Shown(Game, "continueDialog"));
        Assert.False(Game.GameOverFlg);
        Assert.True(Score > score);
        // A continue must clear every game-over piece at or below y 4.3.
        Assert.DoesNotContain(Alive<GameOverObject>(), piece => piece.transform.position.y <= 4.3f);

        Run("frames 30", "release", "frames 80");
        Assert.True(Shown(Game, "continueDialog"));
        Run("click LineManager.ContinueButton", "frames 30");
        Assert.False(Game.GameOverFlg);
        // This is the third game over of the run, called directly. It must offer no dialog and
        // must set SecondFlg within 60 more frames.
        Run("click LineManager.GameOver 1", "frames 80");
        Assert.False(Shown(Game, "continueDialog"));
        Run("frames 60");
        Assert.True(Bururun.SecondFlg);
    }

    [Fact]
    public void WithoutAContinueTheScoreIsSavedSentAndShownOnTheResultScreen()
    {
        Open();
        StartRun();
        Run("frames 150");
        EndRun();
        Run("frames 2");
        int score = LineManager.Score;
        string sent = output.ToString();

        Assert.True(score > 0);
        Assert.Equal(score, LineManager.HighScore);
        Assert.Equal(score, LoginTimer.DailyBest);
        Assert.Equal(score, RankingManager.TotalScore);
        Assert.Contains("server: UpdateInt01 " + score, sent);
        Assert.Contains("server: InsertCommonHistory 1 ", sent);
        // The double space is part of the expected text, and the score is sent three times,
        // separated by commas.
        Assert.Contains("server: InsertRanking  " + score + "," + score + "," + score, sent);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: received " + score, sent);
        Assert.Contains("analytics: screen Result", sent);
        Assert.Equal(score.ToString(), TextOf("resultScoreText1"));
        Assert.Equal(score.ToString(), TextOf("resultBestScoreText1"));
    }

    [Fact]
    public void LinesCarryTheBestTodaysBestAndPreviousMarkers()
    {
        PlayerPrefs.SetInt(LineManager.HighScoreSave, 40);
        LoginTimer.DailyBest = 45;
        typeof(LineManager).GetProperty("PreviousScore").SetValue(null, 48);
        Open();
        Run("frames 1");
        Assert.NotNull(Field(Game.lineArray[39], "bestBarTemp"));
        Assert.NotNull(Field(Game.lineArray[44], "dailyBestTemp"));
        Assert.NotNull(Field(Game.lineArray[47], "previousTemp"));
        Assert.Null(Field(Game.lineArray[38], "bestBarTemp"));
        Run("click LineManager.AtariHantei");
        StartRun();
        PlayUntilScore(40);
        Assert.Contains("speaker: one-shot SeBestScore", output.ToString());

        // A saved daily-best date that is not today makes today's best stale, so its marker must
        // disappear.
        PlayerPrefs.SetString(LoginTimer.DailyBestDateSave, "20000101");
        Open();
        Run("frames 1");
        Assert.Null(Field(Game.lineArray[44], "dailyBestTemp"));
    }
}
