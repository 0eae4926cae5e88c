/*
 * Checks race rules: each test starts a race with Race.Start or Racing, drives input or calls Ski
 * methods, advances time with Race.Run, then asserts on Ski, panels or ad counters. Static state
 * such as Advertisement.ready and PlayerPrefs is set before the race starts.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RuleTests : RaceTest
{
    /// <summary>
    /// Each row pairs a mode and level with the clock expected after one tick, e.g. (4, 10) expects
    /// 30; only mode 1 shows the finish line.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 35f)]
    [InlineData(2, 5, 80f)]
    [InlineData(3, 9, 120f)]
    [InlineData(4, 10, 30f)]
    public void TimeBonusFollowsLevelAndModeAndFinishLineIsModeOneOnly(int mode, int level, float timeLeft)
    {
        Race.Start(mode, level, 0);
        Race.Run(0.02f);
        Assert.Equal(timeLeft, Ski.TimeLeft);
        Assert.Equal(mode == 1, Ski.finishLine.activeSelf);
    }

    [Fact]
    public void KeysDriveUpToTheSpeedLimitsByOneStepAtMost()
    {
        Racing();
        Input.Hold(KeyCode.W);
        // Ten seconds is far past the cap, so the range allows one step of overshoot above 25, and
        // below -10 when reversing.
        Race.Run(10);
        Assert.InRange(Ski.speed, 25f, 25.11f);
        Input.Release(KeyCode.W);
        Input.Hold(KeyCode.S);
        Race.Run(10);
        Assert.InRange(Ski.speed, -10.21f, -10f);
    }

    [Fact]
    public void BrakeStepsTowardZeroFromEitherDirection()
    {
        Racing();
        Ski.BrakeDown();
        Ski.speed = 5;
        // Braking takes 5 to 2 in 0.06 seconds; the final 0.04 seconds must stop at zero, not pass
        // it.
        Race.Run(0.06f);
        Assert.Equal(2f, Ski.speed);
        Ski.speed = -5;
        Race.Run(0.06f);
        Assert.Equal(-2f, Ski.speed);
        Race.Run(0.04f);
        Assert.Equal(0f, Ski.speed);
    }

    [Fact]
    public void KeysLeanToTheLimitAndTheLeanReturnsOnRelease()
    {
        Racing();
        Input.Hold(KeyCode.A);
        Race.Run(1);
        // Tilt caps at 32 and returns to 0 within a second of release.
        Assert.Equal(32f, Ski.tilt);
        Assert.Equal(-75, Race.Heading(), 0.01);
        Input.Release(KeyCode.A);
        Race.Run(1);
        Assert.Equal(0f, Ski.tilt);
    }

    [Fact]
    public void ThirdHurdleWithNoVideoEndsTheRun()
    {
        Advertisement.ready = false;
        Racing();
        for (int i = 0; i < 3; i++)
        {
            // With no video ready, the third hurdle leaves only panel 2 showing.
            Race.Hit("hurdle", false);
        }
        Race.Run(0.02f);
        Assert.False(Ski.rewardDialog.activeSelf);
        Assert.Equal(new[] { 2 }, PanelsOn());
    }

    [Fact]
    public void EachRevivePastTheClockGivesTenSecondsAndThreeAtMost()
    {
        Racing();
        for (int i = 0; i < 3; i++)
        {
            Ski.TimeLeft = 0.01f;
            Race.Run(0.1f);
            Assert.True(Ski.rewardDialog.activeSelf);
            Ski.watchToResume();
            Race.Run(1);
            Assert.Equal(10f, Ski.TimeLeft);
        }
        // A fourth expiry gets no dialog and ends the game after exactly three videos.
        Ski.TimeLeft = 0.01f;
        Race.Run(0.1f);
        Assert.False(Ski.rewardDialog.activeSelf);
        Assert.True(Ski.GameOver);
        Assert.Equal(3, Advertisement.shown);
    }

    [Fact]
    public void RemoveAdsSkipsTheInterstitials()
    {
        PlayerPrefs.SetInt("removads", 1);
        Racing();
        Ski.Pause();
        Ski.GameFailed();
        Ski.LevelCompleted();
        Assert.Equal(0, AdsManager.Instance.interstitials);
    }

    [Fact]
    public void MissingPrefsShowTheTurnButtonsAndLeaveTheSoundOn()
    {
        // No prefs are set, so defaults apply.
        Race.Start(1, 1, 0);
        Race.Run(0.02f);
        Assert.True(Ski.Button1.activeSelf && Ski.Button2.activeSelf);
        Assert.False(Ski.Music.GetComponent<AudioSource>().mute || Ski.ButtonClick.GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void ALightComesOnOnlyAfterThePreviousOne()
    {
        Race.Start(1, 1, 0);
        Race.Run(0.02f);
        // Lights[2] stays off until Lights[1] is lit.
        Ski.LightsControl2();
        Assert.False(Ski.Lights[2].activeSelf);
        Ski.LightsControl1();
        Assert.True(Ski.Lights[1].activeSelf);
    }
}
