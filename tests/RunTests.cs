/*
 * Checks the Game scene, where a run started from the menu moves a pipe toward the ball. Tests
 * place pipe items and send swipes, taps, clicks and waits through Run, then assert on
 * Time.timeScale, Game.distancePassed, the pipe's position and children, the profile and the
 * screen dump. The helpers find scene roots by name, clear the pipe, and place a chosen item
 * prefab at a given distance and ring place. Harmless swaps RandomPlacer's prefabs for a plain
 * collider item so runs can go on without crashing or earning cash. Crash places a barrier close
 * ahead and waits until the time scale is zero; the revive, continue and restart tests build on
 * it.
 */
using System;
using System.Linq;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Searches only the scene's root objects, so the named object must be a root.
    /// </summary>
    static GameObject Root(string name) => Array.Find(Engine.Roots, g => g.name == name);
    /// <summary>
    /// Looked up again on every use, so it still finds the current pipe after a new Game scene
    /// loads.
    /// </summary>
    static Pipe Pipe => Root("Pipe").GetComponent<Pipe>();
    static string SceneName => SceneManager.GetActiveScene().name;

    /// <summary>From the menu into a run.</summary>
    void Play()
    {
        Start();
        Run("click Play");
    }

    /// <summary>Clears the pipe and puts one of its item prefabs (0 and 1 barriers, 2 the coin)
    /// that far ahead of the ball, at that place round the ring (0 is the ball's).</summary>
    static PipeItem Place(int prefab, float ahead, int place = 0)
    {
        // The pipe is taken before clearing so that the item prefab is read from the same pipe's
        // RandomPlacer.
        Pipe pipe = Pipe;
        Clear();
        var item = UnityEngine.Object.Instantiate(pipe.GetComponent<RandomPlacer>().itemPrefabs[prefab]);
        // The distance ahead, relative to the pipe's z, becomes an angle along the curve: an arc
        // of length s on radius r spans s / (r * Deg2Rad) degrees. The ring angle is place * 360 /
        // pipeSegmentCount, so place -1 is one segment the opposite way from place 1.
        item.Position(pipe, (ahead - pipe.transform.position.z) / (Mathf.Deg2Rad * pipe.curveRadius), place * 360f / pipe.pipeSegmentCount);
        return item;
    }

    static void Clear()
    {
        // Walks the children backwards so that each index still names a child while they are being
        // destroyed.
        for (int i = Pipe.transform.childCount - 1; i >= 0; i--) UnityEngine.Object.Destroy(Pipe.transform.GetChild(i).gameObject);
    }

    /// <summary>Clears the pipe; from now on it gets items that neither crash the run nor give cash.</summary>
    static void Harmless()
    {
        Clear();
        // A plain PipeItem with a SphereCollider, whose script is neither a barrier nor a coin.
        var plain = new GameObject("Plain", typeof(PipeItem), typeof(SphereCollider));
        // Engine.Prefab is applied to it before it fills all three slots, so every index,
        // including the coin's index 2, now yields this item.
        Engine.Prefab(plain);
        Pipe.GetComponent<RandomPlacer>().itemPrefabs = new[] { plain.GetComponent<PipeItem>(), plain.GetComponent<PipeItem>(), plain.GetComponent<PipeItem>() };
    }

    void Crash()
    {
        // A barrier 2 units ahead is reached within the one second waited, since a run covers over
        // 5 units in its first second.
        Place(0, 2f);
        Run("wait 1");
        // A time scale of zero is the sign of the crash that later steps rely on.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void StartingARunShowsTheTipsTheQuestAndTheSkinWhileTheTimeScaleRises()
    {
        Play();
        Harmless();
        // Play loads the Game scene. In the default swipe mode the swipe tips show and the tap
        // tips do not.
        Assert.Equal("Game", SceneName);
        string screen = Run("show");
        Assert.Contains("Message: \"Run 50  meters in one go\"", screen);
        Assert.Contains("LeftSwipeTip: \"Swipe left\"\n", screen);
        Assert.DoesNotContain("TapTip", screen);
        // The skin clone is expected two levels below the Player root.
        Assert.Equal("Classic(Clone)", Root("Player").transform.GetChild(0).GetChild(0).gameObject.name);

        // After 2.5 s the tips are fading (their alpha shown as a fraction), and the quest message
        // is gone.
        screen = Run("wait 2.5", "show");
        Assert.Contains("LeftSwipeTip: \"Swipe left\" (alpha 0.", screen);
        Assert.DoesNotContain("Message", screen);

        // By 4.5 s the right tip is fully transparent, and the time scale has risen from 1 to
        // 1.05.
        Run("wait 2");
        Assert.Equal(0f, Find<Text>("RightSwipeTip").color.a, 3);
        Assert.Equal(1.05f, Time.timeScale, 3);
    }

    [Fact]
    public void TheRunMovesThePipeTiltsTheCameraAndEasesTheBallOntoTheFloor()
    {
        Play();
        Harmless();
        float start = Pipe.transform.position.z;
        // The camera rig's rotation is sampled at 0.1 s so it can be compared with the later tilt.
        Run("wait 0.1");
        float early = Root("CameraRig").transform.localRotation.y;
        Run("wait 0.9");
        // One second covers between 5 and 5.5 units. The pipe's z must equal the start minus that
        // distance plus 0.1, to one decimal.
        Assert.InRange(Game.distancePassed, 5f, 5.5f);
        Assert.Equal(start - Game.distancePassed + 0.1f, Pipe.transform.position.z, 1);
        // The ball has settled at y -1, on the pipe floor.
        Assert.Equal(-1f, Root("Player").transform.position.y, 1);
        // The camera eases into the tilt: a tenth of a second in, less than a third of the way.
        Assert.InRange(early, 0.001f, Root("CameraRig").transform.localRotation.y / 3);

        // Waits in 0.1 s steps until the pipe's z has jumped forward twice, with a cap of 200
        // steps. A rise in z shows the pipe being moved back as the ball passes. After the second
        // jump, z is between 9 and 10 and the pipe has four children.
        int passed = 0;
        for (float z = Pipe.transform.position.z, i = 0; passed < 2 && i < 200; z = Pipe.transform.position.z, i++)
        {
            Run("wait 0.1");
            if (Pipe.transform.position.z > z) passed++;
        }
        Assert.InRange(Pipe.transform.position.z, 9f, 10f);
        Assert.Equal(4, Pipe.transform.childCount);
    }

    [Fact]
    public void RandomPlacerAddsABarrierEachTimeAndHoldsCoinsBack()
    {
        Play();
        // A fresh run starts with two items, and each Generate adds exactly one more, all at a
        // local z of 0 or more.
        Assert.Equal(2, Pipe.transform.childCount);
        Pipe.Generate();
        Assert.Equal(3, Pipe.transform.childCount);
        Pipe.Generate();
        Assert.Equal(4, Pipe.transform.childCount);
        Assert.All(Enumerable.Range(0, 4), i => Assert.True(Pipe.transform.GetChild(i).localPosition.z >= 0f));

        // Over 100 further Generate calls, CoinBarrier children are counted against all children
        // seen. At least one coin must appear, but no more than a tenth of the items.
        int coins = 0, items = 0;
        for (int run = 0; run < 100; run++)
        {
            Pipe.Generate();
            items += Pipe.transform.childCount;
            for (int i = 0; i < Pipe.transform.childCount; i++)
                if (Pipe.transform.GetChild(i).GetComponent<CoinBarrier>() != null) coins++;
        }
        Assert.InRange(coins, 1, items / 10);
    }

    [Fact]
    public void SwipesTurnThePipeOnePlaceLeftOrRight()
    {
        Play();
        // An item at place -1 sits at x -0.71. The leftward swipe from x 600 to 400 turns the pipe
        // one place, bringing it to x 0, y -1.
        PipeItem item = Place(0, 5f, -1);
        Assert.Equal(-0.71f, item.transform.position.x, 2);

        Run("swipe 600 900 400 900");
        Assert.Equal(0f, item.transform.position.x, 2);
        Assert.Equal(-1f, item.transform.position.y, 2);

        // Vertical swipes, up or down, do not turn the pipe.
        Run("swipe 500 900 500 1200", "swipe 500 900 500 600");
        Assert.Equal(0f, item.transform.position.x, 2);

        // A rightward swipe turns the pipe back one place.
        Run("swipe 400 900 600 900");
        Assert.Equal(-0.71f, item.transform.position.x, 2);
    }

    [Fact]
    public void InTapModeTapsOnTheLeftOrRightHalfSteerAndTheTopIsIgnored()
    {
        // A stored TOUCH input type shows tap tips instead of swipe tips.
        SecurePlayerPrefs.SetString("StoredInputType", "TOUCH");
        Play();
        string screen = Run("show");
        Assert.Contains("LeftTapTip", screen);
        Assert.DoesNotContain("SwipeTip", screen);
        PipeItem item = Place(0, 5f, 1);

        // A tap at x 900 turns the pipe one place, bringing the item from place 1 to x 0.
        Run("tap 900 900");
        Assert.Equal(0f, item.transform.position.x, 2);
        // Taps at y 1800 and a swipe in tap mode must all leave the item where it is.
        Run("tap 100 1800", "tap 900 1800", "swipe 600 900 300 900");
        Assert.Equal(0f, item.transform.position.x, 2);
        // A tap at x 100 turns the pipe the other way, moving the item to x 0.71.
        Run("tap 100 900");
        Assert.Equal(0.71f, item.transform.position.x, 2);
    }

    [Fact]
    public void SwipesShorterThanTheSensitivitySetInSettingsDoNothing()
    {
        Start();
        // Sensitivity 50 is set in settings before the run starts.
        Run("click Settings", "slider Sensitivity 50", "click Settings", "click Play");
        PipeItem item = Place(0, 5f, 1);

        // A 40-pixel swipe does nothing, while a 60-pixel one turns the pipe one place.
        Run("swipe 500 900 540 900");
        Assert.Equal(0.71f, item.transform.position.x, 2);
        Run("swipe 500 900 560 900");
        Assert.Equal(0f, item.transform.position.x, 2);
    }

    [Fact]
    public void ACoinGivesOneCashWithASoundAndIsGone()
    {
        Play();
        // A coin placed 2 units ahead is reached within one second.
        PipeItem coin = Place(2, 2f);
        string printed = Run("wait 1");

        Assert.Contains("sound: coin", printed);
        // Unity's overloaded == reports a destroyed object as null, so this shows the coin was
        // destroyed.
        Assert.True(coin == null);
        Assert.Equal(1, Profile.Instance.Cash);
        Assert.Equal("1", Find<Text>("Cash").text);
    }

    [Fact]
    public void ACrashOffersOneReviveThroughTheOfflineBanner()
    {
        Play();
        // The first crash offers both Revive and NoThanks, with the timer image at the fill shown.
        Crash();
        string screen = Run("show");
        Assert.Contains("[Revive]", screen);
        Assert.Contains("[NoThanks]", screen);
        Assert.Contains("TimerCircle fill 0.1", screen);

        // With no rewarded video available, Revive shows the offline banner.
        Assert.Contains("BannerText", Run("click Revive", "show"));

        // Closing the banner starts a countdown that shows 3 and then 2 a second later. Once it
        // ends, time runs again and the distance grows.
        Run("click Close", "wait 0.5");
        Assert.Equal("3", Find<Text>("Countdown").text);
        Run("wait 1");
        Assert.Equal("2", Find<Text>("Countdown").text);
        float distance = Game.distancePassed;
        Run("wait 2.6");
        Assert.True(Time.timeScale > 0f);
        Assert.True(Game.distancePassed > distance);

        // Only one revive is offered per run: a second crash shows Continue instead.
        Crash();
        screen = Run("show");
        Assert.DoesNotContain("[Revive]", screen);
        Assert.Contains("[Continue]", screen);
    }

    [Fact]
    public void ARewardedVideoRevivesWithoutTheBanner()
    {
        // This test flag makes a rewarded video available, so Revive skips the banner and goes
        // straight to the countdown.
        GoogleMobileADS.testVideoAvailable = true;
        Play();
        Crash();
        string screen = Run("click Revive", "show");

        Assert.DoesNotContain("BannerText", screen);
        Assert.Contains("Countdown: \"3\"", screen);
    }

    [Fact]
    public void WhenTheReviveTimerRunsOutTheDieMenuShowsTheDistance()
    {
        Play();
        Crash();
        // The revive offer still stands 3.5 s after the crash but is gone by 5 s. The die menu
        // replaces it, showing the truncated distance and Restart.
        Run("wait 3.5");
        Assert.Contains("[Revive]", Run("show"));

        string screen = Run("wait 1.5", "show");
        Assert.DoesNotContain("[Revive]", screen);
        Assert.Contains("Distance: \"" + (int)Game.distancePassed + "\"", screen);
        Assert.Contains("[Restart]", screen);
    }

    [Fact]
    public void PauseStopsTheRunAndResumeCountsDownFirst()
    {
        Play();
        Harmless();
        // Pause sets the time scale to 0 and freezes the distance.
        Run("click Pause");
        float distance = Game.distancePassed;
        string screen = Run("wait 1", "show");
        Assert.Contains("[Resume]", screen);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(distance, Game.distancePassed);

        // Resume counts down first: at 1.5 s it shows 2 and the distance is still frozen, and 2 s
        // later the run moves again.
        Run("click Resume", "wait 1.5");
        Assert.Equal("2", Find<Text>("Countdown").text);
        Assert.Equal(distance, Game.distancePassed);
        Run("wait 2");
        Assert.True(Game.distancePassed > distance);
    }

    [Fact]
    public void ContinueShakesTheCameraThenTheMenuShowsScoreBestAndExperienceOnce()
    {
        // Starting from 990 exp, this run's score carries the total past 1000.
        SecurePlayerPrefs.SetInt("exp", 990);
        Play();
        // A barrier 12 units ahead crashes the run within 3 s, and NoThanks declines the revive.
        Place(0, 12f);
        Run("wait 3", "click NoThanks");
        // The score is the rounded distance, while the die menu shows it truncated to an int.
        int score = Mathf.RoundToInt(Game.distancePassed);
        Assert.Contains("Distance: \"" + (int)Game.distancePassed + "\"", Run("wait 0.1", "show"));

        // Continue keeps the Game scene for a moment with the camera turned off identity, and the
        // menu has loaded by 1.6 s.
        Run("click Continue", "wait 0.5");
        Assert.Equal("Game", SceneName);
        Assert.NotEqual(Quaternion.identity, Find<CameraControl>("Camera").transform.localRotation);
        Run("wait 1.1");
        Assert.Equal("Menu", SceneName);
        Assert.Equal(score.ToString(), Find<Text>("Score").text);
        Assert.Equal(score.ToString(), Find<Text>("BestScore").text);
        Assert.Equal("1", Find<Text>("Level").text);
        // The score also becomes the best, since none was saved. Exp becomes 990 + score - 1000,
        // with the level shown as 1; for example, a score of 20 leaves 10.
        Assert.Equal(990 + score - 1000, Profile.Instance.Exp);
        Assert.Equal("30", Find<Text>("Cash").text);

        // Starting another run must not add the same score to exp again.
        Run("click Play");
        Assert.Equal(990 + score - 1000, Profile.Instance.Exp);
    }

    [Fact]
    public void TheMenuButtonLeavesAtOnceAndRestartPlaysAgain()
    {
        Play();
        // Menu from the pause screen leaves at once, showing that run's score and resetting the
        // time scale to 1.
        Run("wait 0.5", "click Pause", "click Menu");
        int first = Mathf.RoundToInt(Game.distancePassed);
        Assert.Equal("Menu", SceneName);
        Assert.Equal(first.ToString(), Find<Text>("Score").text);
        Assert.Equal(1f, Time.timeScale);

        Run("click Play");
        Crash();
        float distance = Game.distancePassed;
        // Restart reloads Game at once. Game.Score holds the ended run's rounded distance, exp
        // sums both runs' scores, and the new run starts near zero.
        Run("click NoThanks", "click Restart");
        Assert.Equal("Game", SceneName);
        Assert.Equal(Mathf.RoundToInt(distance), Game.Score);
        Assert.Equal(first + Mathf.RoundToInt(distance), Profile.Instance.Exp);
        Assert.True(Game.distancePassed < 0.1f);
        Assert.True(Time.timeScale > 0f);
    }

    [Fact]
    public void ReachingTheQuestDistanceRewardsItAndTheNextRunHasTheNextQuest()
    {
        Play();
        Harmless();
        // Waits in 0.1 s steps until 50 units are covered, with a cap of 200 steps.
        for (int i = 0; i < 200 && Game.distancePassed < 50f; i++) Run("wait 0.1");
        // Reaching 50 units completes the quest: exp becomes 500, cash is expected as 100 + 2, and
        // skin index 3, Star, is unlocked.
        Assert.Equal(500, Profile.Instance.Exp);
        Assert.Equal(100 + 2, Profile.Instance.Cash);
        Assert.True(Game.skinsInfo[3].isUnlocked);
        // A second later the quest banner is fading in and its text is scaled above 1.1.
        Assert.Contains("QuestBackground (alpha 0.", Run("wait 1", "show"));
        Assert.True(Find<Image>("QuestBackground").color.a > 0.3f);
        Assert.True(Find<Image>("QuestText").transform.localScale.x > 1.1f);

        // Star, three Nexts after the first skin, can now be played and shows no lock.
        Run("click Pause", "click Menu", "click Skins", "click Next", "click Next", "click Next");
        string screen = Run("show");
        Assert.Contains("SkinName: \"Star\"", screen);
        Assert.Contains("[Play2]", screen);
        Assert.DoesNotContain("Locked", screen);

        // The next run's message is the following quest.
        Run("click Skins", "click Play");
        Assert.Equal("Run 100  meters without a crash", Find<Text>("Message").text);
    }
}
