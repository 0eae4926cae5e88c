/*
 * Tests the race end to end. Each test starts a race with Race.Start, steps frames with Race.Run
 * and drives it through Input, Race.Hit and direct calls on Ski's button methods, then asserts on
 * the objects' state. Loading a scene clears only the engine's lists. Preferences, ad counters,
 * the quit flag and input survive it, so the base constructor resets them before every test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh race through the example's own scene building and steps the stand-in
/// engine's frames; the engine's state is static, so the tests run one at a time.
/// </summary>
public abstract class RaceTest
{
    protected static JetSkiControls Ski => Race.Ski;

    protected RaceTest()
    {
        // Preferences live in a static dictionary, so a TiltCont set by one test would otherwise
        // leak into the next.
        PlayerPrefs.DeleteAll();
        Advertisement.ready = true;
        Advertisement.shown = 0;
        // A new instance starts the banner and interstitial counters at zero.
        AdsManager.Instance = new AdsManager();
        Application.quitAsked = false;
        Input.acceleration = new Vector3(0, 0, 0);
        // Release only drops held keys. Keys that were merely pressed are cleared by the next
        // frame's EndFrame.
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.Release(key);
        }
    }

    /// <summary>
    /// Mode 1, level 1 (37 s on the clock), run through the start lights.
    /// </summary>
    protected static void Racing()
    {
        Race.Start(1, 1, 0);
        // This is 201 frames. The first frame runs Start and lights one light, each second lights
        // one more, and after four seconds and one frame all four are off and the clock runs.
        Race.Run(4.02f);
    }

    /// <summary>
    /// The range 0 to 5 matches the six MenuPanel objects Race builds.
    /// </summary>
    protected static int[] PanelsOn() => Enumerable.Range(0, 6).Where(i => Ski.MenuPanel[i].activeSelf).ToArray();
}

public class JobTests : RaceTest
{
    [Fact]
    public void StartSetsUpTheChosenRace()
    {
        PlayerPrefs.SetInt("TiltCont", 1);
        PlayerPrefs.SetInt("IsMusic", 1);
        PlayerPrefs.SetInt("IsSound", 1);
        Race.Start(3, 2, 1);
        // One frame is enough for Awake and Start to run.
        Race.Run(0.02f);
        Assert.Equal(new[] { false, true, false }, Ski.selactedBoat.Select(b => b.activeSelf));
        Assert.False(Ski.Button1.activeSelf || Ski.Button2.activeSelf);
        Assert.True(Ski.Music.GetComponent<AudioSource>().mute && Ski.ButtonClick.GetComponent<AudioSource>().mute);
        // Mode 3 and level 2 keep only the Env3-2 copy. The spawns come from mode 3's root for
        // level 2.
        Assert.Equal(new[] { "Env3-2(Clone)" }, Race.Clones("Env").Select(e => e.name));
        Assert.Equal(Ski.InsPositionsM3[2].children, Ski.InsPos);
        Assert.False(Ski.finishLine.activeSelf);
        Assert.Equal(88f, Ski.TimeLeft);
        Assert.Equal(1, AdsManager.Instance.banners);
    }

    [Fact]
    public void LevelZeroTapsThroughTheHintsBeforeTheLights()
    {
        // Level 0 shows the hints first. Each tap is read in the next frame and cleared at that
        // frame's end.
        Race.Start(1, 0, 0);
        Race.Run(0.02f);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i, Array.FindIndex(Ski.Hints, h => h.activeSelf));
            Assert.False(Ski.Lights[0].activeSelf);
            Input.Tap();
            Race.Run(0.02f);
        }
        // One more frame is needed after the last hint before the first light shows.
        Race.Run(0.02f);
        Assert.DoesNotContain(Ski.Hints, h => h.activeSelf);
        Assert.True(Ski.Lights[0].activeSelf);
    }

    [Fact]
    public void LightsFillASecondApartThenTheClockRuns()
    {
        Race.Start(1, 1, 0);
        Race.Run(0.02f);
        for (int lit = 1; lit <= 4; lit++)
        {
            Assert.Equal(lit, Ski.Lights.Count(l => l.activeSelf));
            Assert.Equal(37f, Ski.TimeLeft);
            Race.Run(1);
        }
        Assert.DoesNotContain(Ski.Lights, l => l.activeSelf);
        Race.Run(1);
        // One second after the lights, the clock has gone from 37 to 36.
        Assert.Equal(36, Ski.TimeLeft, 0.01);
    }

    [Fact]
    public void ThrottleAndReverseMoveTheSkiAlongItsHeading()
    {
        Racing();
        // Turning for 0.4 s at 7.5° per 0.1 s gives a heading of 30°. One second of throttle then
        // covers 2.45 along it, so x is 2.45·sin 30° and z is 2.45·cos 30°.
        Ski.TurnRightDown();
        Race.Run(0.4f);
        Ski.TurnRightUp();
        Ski.SpeedDown();
        Race.Run(1);
        Assert.Equal(5, Ski.speed, 0.01);
        Assert.Equal(2.45 * 0.5, Ski.transform.position.x, 0.01);
        Assert.Equal(2.45 * Math.Sqrt(0.75), Ski.transform.position.z, 0.01);
        Ski.SpeedUp();
        // SpeedUp releases the throttle, and DecelerateDown then brings the speed to 0 within 0.5
        // s.
        Ski.DecelerateDown();
        Race.Run(0.5f);
        Assert.Equal(0, Ski.speed, 0.01);
    }

    [Fact]
    public void TurnButtonsYawAndLeanTheSki()
    {
        Racing();
        Ski.TurnRightDown();
        Race.Run(0.1f);
        // Five frames turn 7.5°, which is 1.5° a frame. The lean reaches −10 and then settles at
        // −32 while held, and it returns to 0 within a second of release.
        Assert.Equal(7.5, Race.Heading(), 0.01);
        Assert.Equal(-10f, Ski.tilt);
        Race.Run(1);
        Assert.Equal(-32f, Ski.tilt);
        Assert.Equal(-32, Race.AngleZ(Ski.child0.localRotation), 0.01);
        Ski.TurnRightUp();
        Race.Run(1);
        Assert.Equal(0f, Ski.tilt);
        Assert.Equal(0, Race.AngleZ(Ski.child0.localRotation), 0.01);
    }

    [Fact]
    public void TiltSteersByTheAccelerometer()
    {
        PlayerPrefs.SetInt("TiltCont", 1);
        Racing();
        // A sideways tilt of 0.4 turns 0.4 times the button rate: 0.4·7.5 = 3° over five frames.
        Input.acceleration = new Vector3(0.4f, 0, 0);
        Race.Run(0.1f);
        Assert.Equal(3, Race.Heading(), 0.01);
        Assert.Equal(-10, Ski.tilt, 0.01);
        Assert.Equal(-10, Race.AngleZ(Ski.child0.localRotation), 0.01);
    }

    [Fact]
    public void HudShowsClockCollectablesNeedleAndSpray()
    {
        Racing();
        HurdleCont.Temp = 7;
        Ski.SpeedDown();
        Race.Run(1);
        Assert.Equal(Ski.TimeLeft.ToString("F2"), Ski.Clock.text);
        Assert.Equal("7", Ski.Collectables.text);
        // As speed rises, the needle swings into negative angles, and the spray power follows
        // speed / 6.
        Assert.InRange(Race.AngleZ(Ski.speedoMeterNeedle.rotation), -80, -0.1);
        Assert.Equal(Ski.speed / 6, Hose.m_Power, 0.001);
    }

    [Fact]
    public void ClockRunningOutStopsTheSkiAndOffersARevive()
    {
        Racing();
        // TimeLeft of 0.01 runs out in the first frame, which stops the ski and opens the revive
        // dialog without ending the game.
        Ski.speed = 10;
        Ski.TimeLeft = 0.01f;
        Race.Run(0.1f);
        Assert.Equal(0f, Ski.speed);
        Assert.True(Ski.rewardDialog.activeSelf);
        Assert.False(Ski.GameOver);
        Ski.watchToResume();
        Advertisement.ready = false;
        Race.Run(1);
        // The revive gives 10 s back.
        Assert.Equal(10f, Ski.TimeLeft);
    }

    [Fact]
    public void ClockRunningOutWithNoVideoEndsTheRun()
    {
        // With no video ready, running out goes straight to panel 2 and freezes time.
        Advertisement.ready = false;
        Racing();
        Ski.TimeLeft = 0.01f;
        Race.Run(0.1f);
        Assert.Equal("0.00", Ski.Clock.text);
        Assert.Equal(new[] { 2 }, PanelsOn());
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void BoundariesSlowAndHurdlesCountOnce()
    {
        Racing();
        // A boundary sets speed to 2 whether the ski hits the tagged object or its child.
        Race.Hit("Boundary", true);
        Assert.Equal(2f, Ski.speed);
        Ski.speed = 20;
        Race.Hit("Boundary", false);
        Assert.Equal(2f, Ski.speed);
        GameObject hurdle = Race.Hit("hurdle", false);
        Assert.Equal(8f, Ski.speed);
        // The tag is cleared and the collider disabled, so the same hurdle cannot count twice. The
        // third hurdle stops the ski and offers the revive.
        Assert.Equal("Untagged", hurdle.tag);
        Assert.False(hurdle.GetComponent<Collider>().enabled);
        Race.Hit("hurdle", false);
        Assert.False(Ski.rewardDialog.activeSelf);
        Race.Hit("hurdle", false);
        Assert.Equal(0f, Ski.speed);
        Assert.True(Ski.rewardDialog.activeSelf);
    }

    [Fact]
    public void ReviveResumesWithHealthRestored()
    {
        Racing();
        Ski.TimeLeft = 5;
        for (int i = 0; i < 3; i++)
        {
            Race.Hit("hurdle", false);
        }
        // One rewarded ad is shown. The dialog is still up after 49 frames and closes on frame 50,
        // with TimeLeft 5 + 10 = 15.
        Ski.watchToResume();
        Assert.Equal(1, Advertisement.shown);
        Race.Run(0.98f);
        Assert.True(Ski.rewardDialog.activeSelf);
        Race.Run(0.02f);
        Assert.False(Ski.rewardDialog.activeSelf);
        Assert.Equal(15f, Ski.TimeLeft);
        // With health restored, two more hurdles only slow the ski to 8.
        Race.Hit("hurdle", false);
        Race.Hit("hurdle", false);
        Assert.Equal(8f, Ski.speed);
        Race.Run(1);
        Assert.Equal(14, Ski.TimeLeft, 0.01);
    }

    [Fact]
    public void SkippingTheReviveEndsTheRun()
    {
        Racing();
        Ski.TimeLeft = 0.01f;
        Race.Run(0.1f);
        // Skipping closes the dialog, and the fail panel shows within the next five frames.
        Ski.skip();
        Race.Run(0.1f);
        Assert.False(Ski.rewardDialog.activeSelf);
        Assert.Equal(new[] { 2 }, PanelsOn());
    }

    [Fact]
    public void RingsArePlacedAtTheNextSpawnPoint()
    {
        Race.Start(2, 4, 0);
        Race.Run(0.02f);
        // Two calls place rings at the first two spawn points, in order.
        Ski.RingInstantiation();
        Ski.RingInstantiation();
        Assert.Equal(Ski.InsPos.Take(2).Select(p => p.position), Race.Clones("Ring").Select(r => r.transform.position));
    }

    [Fact]
    public void FinishStopsTheClockAndShowsTheWinPanelTwoSecondsLater()
    {
        Racing();
        Ski.MissionAccomplished = true;
        float left = Ski.TimeLeft;
        // After 100 frames, panel 0 still shows. Frame 101 brings the win panel 3, and the clock
        // does not move.
        Race.Run(2);
        Assert.Equal(new[] { 0 }, PanelsOn());
        Race.Run(0.02f);
        Assert.Equal(new[] { 3 }, PanelsOn());
        Assert.Equal(left, Ski.TimeLeft);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeBringsItBack()
    {
        Racing();
        // With timeScale at 0, deltaTime is 0 and FixedUpdate is skipped, so the clock holds.
        Ski.Pause();
        float left = Ski.TimeLeft;
        Race.Run(1);
        Assert.Equal(new[] { 1 }, PanelsOn());
        Assert.Equal(left, Ski.TimeLeft);
        Ski.Resume();
        Race.Run(1);
        Assert.Equal(new[] { 0 }, PanelsOn());
        Assert.Equal(left - 1, Ski.TimeLeft, 0.01);
    }

    [Fact]
    public void EachPanelSwitchShowsOnePanelAndAnInterstitial()
    {
        Racing();
        Ski.GameFailed();
        Assert.Equal(new[] { 2 }, PanelsOn());
        Ski.LevelCompleted();
        Assert.Equal(new[] { 3 }, PanelsOn());
        Ski.Pause();
        Assert.Equal(new[] { 1 }, PanelsOn());
        // Each of the three panel switches shows one interstitial.
        Assert.Equal(3, AdsManager.Instance.interstitials);
    }

    [Fact]
    public void MainMenuAndNextLevelShowLoadingAndLoadTheMenuScene()
    {
        Racing();
        Ski.MainMenu();
        Assert.Equal(new[] { 5 }, PanelsOn());
        // The menu scene index is 1, and Race.Loaded only prints for it. NextLevel also stores
        // NextMission as 1.
        Assert.Equal(1, Application.loadedLevel);
        Racing();
        Ski.NextLevel();
        Assert.Equal(new[] { 5 }, PanelsOn());
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("NextMission"));
    }

    [Fact]
    public void RestartReloadsTheRaceAndStartRunsAgain()
    {
        Racing();
        Ski.GameFailed();
        JetSkiControls first = Ski;
        // Restart reloads scene 2, so Race builds a new Ski. One frame runs its Start, which
        // brings timeScale back to 1 and shows a second banner.
        first.Restart();
        Race.Run(0.02f);
        Assert.NotSame(first, Ski);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(37f, Ski.TimeLeft);
        Assert.Equal(2, AdsManager.Instance.banners);
    }

    [Fact]
    public void QuittingAndEndingTheRun()
    {
        Racing();
        // QuitNo plays one click and does not quit. Escape asks to quit within a frame, and F
        // brings up the fail panel within two frames.
        Ski.QuitNo();
        Race.Run(0.02f);
        Assert.False(Application.quitAsked);
        Assert.Equal(1, Ski.ButtonClick.GetComponent<AudioSource>().oneShots);
        Input.Press(KeyCode.Escape);
        Race.Run(0.02f);
        Assert.True(Application.quitAsked);
        Application.quitAsked = false;
        Ski.QuitYes();
        Assert.True(Application.quitAsked);
        Application.quitAsked = false;
        Input.Press(KeyCode.F);
        Race.Run(0.04f);
        Assert.Equal(new[] { 2 }, PanelsOn());
    }

    [Fact]
    public void ControlTransferSwitchesSteeringAtOnce()
    {
        Racing();
        Input.acceleration = new Vector3(0.4f, 0, 0);
        Input.Hold(KeyCode.D);
        // With tilt control on, the 0.4 tilt steers 3°. After switching back, the held D key turns
        // 7.5° more, for 10.5°.
        Ski.ControlTransfer();
        Race.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("TiltCont"));
        Assert.Equal(3, Race.Heading(), 0.01);
        Assert.True(Ski.Button1.activeSelf);
        Ski.ControlTransfer();
        Race.Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("TiltCont"));
        Assert.Equal(10.5, Race.Heading(), 0.01);
    }
}
