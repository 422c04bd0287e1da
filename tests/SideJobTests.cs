/*
 * Drives a scene through scripted steps and checks the result screen and side features by reading
 * back private fields, PlayerPrefs, static values and the captured output log. Each test opens the
 * scene with Open and advances it with Run commands such as "frames N" or "click Class.Method
 * arg". Runs are driven with StartRun, EndRun and PlayUntilScore. Title and Game objects are
 * inspected through Field and Shown. Tests that call Open more than once check that saved choices
 * and counters come back after the reload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The result screen's jobs and the side jobs: records, review, sound, BGM, touch, ads, stages,
/// background, debug controls, sign-in and eyes.
/// </summary>
public class SideJobTests : SceneTest
{
    [Fact]
    public void ARecordRunReloadsIntoTheRecordPanelWithFallingLeaves()
    {
        Open();
        StartRun();
        Run("frames 150");
        EndRun();
        Run("frames 10");

        Assert.True(Shown(Title, "bestResultParent"));
        Assert.False(Shown(Title, "gameOverLogoParent"));
        string heard = output.ToString();
        // The best-score one-shot must be logged after the latest title BGM line. If the one-shot
        // is missing, LastIndexOf returns -1 and the check fails.
        Assert.True(heard.LastIndexOf("speaker: one-shot SeBestScore") > heard.LastIndexOf("speaker: BGM BgmTitle"));
        Leaf first = Alive<Leaf>()[0];
        Run("frames 120");
        // UnityEngine.Object overloads ==, so a destroyed leaf compares equal to null. The first
        // leaf dies within 120 frames while newer ones remain, which shows leaves keep spawning
        // with a limited life.
        Assert.True(first == null);
        Assert.NotEmpty(Alive<Leaf>());

        Run("click LineManager.FirstStart", "frames 2");
        // Starting a new game clears every leaf within two frames.
        Assert.Empty(Alive<Leaf>());
    }

    [Fact]
    public void TheTenthResultScreenAsksForAReviewOnce()
    {
        // Trace of the review counter: 8 becomes 9 on the first Open with no dialog, then 10 on
        // the second Open, which shows the dialog. After rating, a third Open leaves the counter
        // at 10 and no dialog appears.
        PlayerPrefs.SetInt("appRateSave", 8);
        Bururun.SecondFlg = true;
        Open();
        Run("frames 1");
        Assert.False(Shown(Title, "reviewDialog"));
        Open();
        Run("frames 1");
        Assert.True(Shown(Title, "reviewDialog"));

        Run("click ReviewDialog.RateButton");
        Assert.Equal(1, PlayerPrefs.GetInt("appRateFlg"));
        Assert.Contains("browser: opens ", output.ToString());
        Assert.False(Shown(Title, "reviewDialog"));
        Open();
        Run("frames 1");
        Assert.Equal(10, PlayerPrefs.GetInt("appRateSave"));
        Assert.False(Shown(Title, "reviewDialog"));
    }

    [Fact]
    public void TheSoundSwitchMutesAndTheChoiceSurvivesAReload()
    {
        Open();
        Run("frames 1", "click Bururun.SoundSwitch");
        // SoundVolume 1 means muted here: the listener volume drops to 0 and the check mark turns
        // transparent.
        Assert.Equal(1, LineManager.SoundVolume);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(((ImageChange)Field(Title, "imageChangeOff")).enabled);
        Assert.Equal(0, ((Image)Field(Title, "checkONOFF")).color.a);

        // The volume is forced back to 1 so that the reopen proves the mute is restored from the
        // saved choice.
        AudioListener.volume = 1;
        Open();
        Run("frames 1");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("spriteOff", ((Image)Field(Title, "image")).sprite.name);

        Run("click Bururun.SoundSwitch");
        Assert.Equal(0, LineManager.SoundVolume);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, ((Image)Field(Title, "checkONOFF")).color.a);
    }

    [Fact]
    public void TheChosenBgmIsSavedMarkedAndPlayedInTheNextRun()
    {
        Open();
        // BgmTestPlay only previews track 2 (BgmHw) and leaves the saved BgmNumber at 0.
        Run("frames 1", "click Bururun.BgmTestPlay 2");
        Assert.EndsWith("speaker: BGM BgmHw\n", output.ToString().Replace("\r", ""));
        Assert.Equal(0, AudioManager.BgmNumber);

        Run("click Bururun.BgmSet 1");
        Assert.Equal(1, AudioManager.BgmNumber);
        // Saved index n lights check n+1, so index 1 marks check2. Index 1 then plays BgmOde in
        // the next run.
        Assert.Equal(0, ((Image)Field(Title, "check1")).color.a);
        Assert.Equal(1, ((Image)Field(Title, "check2")).color.a);
        Assert.Equal(0, ((Image)Field(Title, "check3")).color.a);
        Run("click LineManager.FirstStart", "frames 1");
        Assert.Contains("speaker: BGM BgmOde", output.ToString());
    }

    [Fact]
    public void TouchingTheCharacterReplaysTheEnabledImageChangers()
    {
        Open();
        Run("frames 30");
        var playing = (ImageChange)Field(Title, "imageChangeOff");
        var resting = (ImageChange)Field(Title, "imageChange");
        // After 30 frames the enabled changer has reached count 3.
        Assert.Equal(3, playing.count);

        Run("click Bururun.BururunTouch", "frames 9");
        // The touch restarts only the enabled changer; the disabled one stays at 0. After 20 more
        // frames it is back at 3, showing the first sprite of its list.
        Assert.Equal(1, playing.count);
        Assert.Equal(0, resting.count);
        Run("frames 20");
        Assert.Equal(3, playing.count);
        Assert.Equal(((List<Sprite>)Field(playing, "spriteList"))[0], ((Image)Field(playing, "image")).sprite);
    }

    [Fact]
    public void AdCallbacksHideAndShowTheFinger()
    {
        Open();
        // AdCheck 0 shows the finger and AdCheck 1 hides it. AdFinish 1 brings it back.
        Run("frames 1", "click Bururun.AdCheck 0");
        Assert.True(Shown(Title, "finger"));
        Run("click Bururun.AdCheck 1");
        Assert.False(Shown(Title, "finger"));
        Run("click Bururun.AdFinish 1");
        Assert.True(Shown(Title, "finger"));
    }

    [Fact]
    public void StagesRaiseTheBarrierTableBringOneMissileAndSpeedRises()
    {
        Open();
        // Turning hit detection off lets PlayUntilScore climb through the stages without the ball
        // dying.
        Run("click LineManager.AtariHantei");
        StartRun();
        PlayUntilScore(StageData.NextScore);
        Assert.Equal(2, Field(Game, "stageNumber"));
        Assert.Contains(2, (List<int>)Field(Game, "gimmickProbList"));
        PlayUntilScore(StageData.NextScore);
        Assert.Equal(3, Field(Game, "stageNumber"));

        // Waits up to 6000 frames for the first missile to appear.
        for (int i = 0; i < 6000 && Alive<Missile>().Count == 0; i++)
        {
            Run("frames 1");
        }
        Missile missile = Alive<Missile>()[0];
        Run("frames 90");
        Vector3 velocity = missile.GetComponent<Rigidbody>().velocity;
        Vector3 toBall = Find<Ball>().transform.position - missile.transform.position;
        float heading = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, bearing = Mathf.Atan2(toBall.y, toBall.x) * Mathf.Rad2Deg;
        // DeltaAngle wraps the difference into -180..180, so a heading of 175 and a bearing of
        // -175 count as 10 degrees apart, not 350.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(heading, bearing)) < 10);
        Run("frames 1500");
        // By this point no more than one missile is alive.
        Assert.True(Alive<Missile>().Count <= 1);

        PlayUntilScore(250);
        // Speed starts at 3 and is 3.25 by score 250.
        Assert.Equal(3.25f, LineManager.Speed);
        LineManager.Speed = 8.9f;
        PlayUntilScore(500);
        // Starting the run from 8.9 still ends at exactly 9, so speed rises stop at 9.
        Assert.Equal(9f, LineManager.Speed);
    }

    [Fact]
    public void TheBackgroundLoopsAndTakesTheNextColourAfterThe500thLine()
    {
        Open();
        Run("click LineManager.AtariHantei");
        StartRun();
        var backGrounds = (List<Image>)Field(Game, "backGroundList");
        Run("frames 300");
        // After 300 frames the two background images have moved apart vertically, which shows they
        // scroll.
        Assert.True(backGrounds[0].transform.localPosition.y > backGrounds[1].transform.localPosition.y);
        var colors = Find<ImageColorListSet>().ColorList;
        Assert.Equal(colors[0], backGrounds[0].color);

        PlayUntilScore(500);
        Run("frames 2");
        Assert.True(LineManager.BridgeFlg);
        Assert.NotEqual(colors[0], backGrounds[0].color);
        Assert.NotEqual(colors[1], backGrounds[0].color);
        Run("frames 60");
        Assert.False(LineManager.BridgeFlg);
        Assert.Equal(colors[1], backGrounds[0].color);
        Assert.Equal(colors[1], backGrounds[1].color);
    }

    [Fact]
    public void DebugControlsChangeSpeedHitsAndPause()
    {
        Open();
        Run("click LineManager.SpeedUP");
        Assert.Equal(3.5f, LineManager.Speed);
        // The label drops the fraction, so a speed of 3.5 shows as 3.
        Assert.Equal("Speed: 3", TextOf("speedLabel"));
        LineManager.Speed = 30.5f;
        Run("click LineManager.SpeedUP");
        // 30.5 is the upper bound and 0.5 the lower bound: clicking at these values leaves speed
        // unchanged.
        Assert.Equal(30.5f, LineManager.Speed);
        LineManager.Speed = 0.5f;
        Run("click LineManager.SpeedDown");
        Assert.Equal(0.5f, LineManager.Speed);
        LineManager.Speed = 3;

        Run("click LineManager.AtariHantei");
        // Hit detection toggles the ball's BoxCollider and the Japanese status label together.
        Assert.False(Find<Ball>().GetComponent<BoxCollider>().enabled);
        Assert.Equal("当たり判定 OFF", TextOf("atariHanteiText"));
        Run("click LineManager.AtariHantei");
        Assert.True(Find<Ball>().GetComponent<BoxCollider>().enabled);
        Assert.Equal("当たり判定 ON", TextOf("atariHanteiText"));

        StartRun();
        Run("click LineManager.TimePause");
        float lineY = Game.lineArray[0].transform.localPosition.y;
        Run("frames 10");
        // While paused, the first line stays where it was.
        Assert.Equal(lineY, Game.lineArray[0].transform.localPosition.y);
        Run("click LineManager.TimePause", "frames 1");
        Assert.Equal(3f, LineManager.Speed);
        // Resuming restores speed 3, and one frame later the line has moved down exactly 3 units.
        Assert.Equal(lineY - 3, Game.lineArray[0].transform.localPosition.y);
    }

    [Fact]
    public void TheSceneSignsInAndSignOutClearsIt()
    {
        Open();
        Run("frames 1");
        // The user is signed in by the first frame after Open, and this is logged.
        Assert.True(GooglePlayGamesManager.googlePlaySignIn);
        Assert.Contains("sign-in: the user is signed in", output.ToString());
        Run("click GooglePlayGamesManager.SignOut");
        Assert.False(GooglePlayGamesManager.googlePlaySignIn);
        Assert.Contains("sign-in: the user is signed out", output.ToString());
    }

    [Fact]
    public void TheEyeFollowsTheBallWithinItsSocket()
    {
        Open();
        var eye = Find<Eye>();
        Vector3 start = eye.transform.position;
        StartRun();
        Run("frames 30");
        Vector3 ball = Find<Ball>().transform.position, now = eye.transform.position;

        // Compares squared x/y distances, ignoring z: after 30 frames the eye sits nearer the ball
        // than where it started.
        Assert.True((ball - now).x * (ball - now).x + (ball - now).y * (ball - now).y < (ball - start).x * (ball - start).x + (ball - start).y * (ball - start).y);
        // The eye's local offset stays within ±13 on both axes.
        Assert.InRange(eye.transform.localPosition.x, -13f, 13f);
        Assert.InRange(eye.transform.localPosition.y, -13f, 13f);
    }
}
