/*
 * Checks the main menu scene end to end. Tests seed saved values through SecurePlayerPrefs, call
 * Start (optionally as a first launch), then drive the UI with Run commands such as "click",
 * "wait", "slider", "pick" and "show". The text each Run returns holds printed sound lines, URLs
 * and a dump of the screen. Assertions read that text, components located by Find or FindIn, the
 * static state of Game, Audio, SwipeDetector and QuestsManager, and the stored preferences, so one
 * test can check both what the player sees and what is persisted. Engine.Reset between two Start
 * calls gives a second launch within one test.
 */
using System;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Depth-first search by name that starts with parent itself and returns the first match in
    /// pre-order, or null when nothing matches. Children are walked through Transform.GetChild, so
    /// inactive objects such as hidden panels are found too.
    /// </summary>
    static GameObject FindIn(Transform parent, string name)
    {
        if (parent.gameObject.name == name) return parent.gameObject;
        for (int i = 0; i < parent.childCount; i++)
        {
            var found = FindIn(parent.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    [Fact]
    public void StartShowsTheSavedProfileAndPlaysMusicWhileColoursCycle()
    {
        // Each of these keys feeds the profile row and is read straight back below; for example,
        // exp 300 and expAmount 2500 become the Exp slider's value and maxValue.
        SecurePlayerPrefs.SetInt("BestScore", 42);
        SecurePlayerPrefs.SetInt("level", 2);
        SecurePlayerPrefs.SetInt("exp", 300);
        SecurePlayerPrefs.SetInt("expAmount", 2500);
        SecurePlayerPrefs.SetInt("cash", 77);
        Start();

        Assert.Equal("42", Find<Text>("BestScore").text);
        Assert.Equal("2", Find<Text>("Level").text);
        Assert.Equal(300f, Find<Slider>("Exp").value);
        Assert.Equal(2500f, Find<Slider>("Exp").maxValue);
        Assert.Equal("77", Find<Text>("Cash").text);
        // The menu music starts during Start itself, so its sound line is already in Printed
        // without any Run call.
        Assert.Contains("sound: menu_theme", Printed);
        // One second of game time must change Game.GetColor, so the colour is animated rather than
        // fixed at start.
        Color before = Game.GetColor;
        Run("wait 1");
        Assert.NotEqual(before, Game.GetColor);
    }

    [Fact]
    public void TheTutorialShowsOnFirstLaunchUntilSkipped()
    {
        // On a first launch the tutorial hides the Play button until SkipTutorial is clicked.
        Start(firstLaunch: true);
        Assert.Contains("[SkipTutorial]", Run("show"));
        Assert.DoesNotContain("[Play]", Run("show"));

        Run("click SkipTutorial");
        Assert.Contains("[Play]", Run("show"));

        // Loading the Menu scene again shows that the skip is remembered and the tutorial does not
        // come back.
        Run("scene Menu");
        string screen = Run("show");
        Assert.Contains("[Play]", screen);
        Assert.DoesNotContain("[SkipTutorial]", screen);
    }

    [Fact]
    public void TabsOpenTheirPanelsAndTheSameTabReturnsToTheMenu()
    {
        Start();
        // A tab click plays the open sound, activates its panel and swaps the tab sprite to its
        // "_clicked" version. The panel is searched from the tab's parent because FindIn also sees
        // inactive objects.
        Assert.Contains("sound: panel_open", Run("click Skins"));
        Assert.True(FindIn(Find<Button>("Skins").transform.parent, "SkinsPanel").activeSelf);
        Assert.Equal("Skins_clicked", Find<Image>("Skins").sprite.name);

        // Switching tabs closes the previous panel and puts back its plain sprite, so only one tab
        // is highlighted at a time.
        Run("click Shop");
        Assert.False(FindIn(Find<Button>("Skins").transform.parent, "SkinsPanel").activeSelf);
        Assert.Equal("skins", Find<Image>("Skins").sprite.name);
        Assert.Equal("Shop_clicked", Find<Image>("Shop").sprite.name);

        // Clicking the open tab again closes it with the close sound and returns to the menu's
        // Play button.
        Assert.Contains("sound: panel_close", Run("click Shop"));
        Assert.Contains("[Play]", Run("show"));
        Assert.Equal("shop", Find<Image>("Shop").sprite.name);

        // Closing settings while the menu is loaded keeps the menu; a loaded panel hidden from
        // outside opens again on its tab.
        var ui = Find<UIController>("Canvas");
        ui.CloseSettingsUI();
        Assert.Contains("[Play]", Run("show"));
        GameObject stats = FindIn(Find<Button>("Stats").transform.parent, "StatsPanel");
        Run("click Stats");
        ui.ShowHideUI(stats);
        Run("click Stats");
        Assert.True(stats.activeSelf);
    }

    [Fact]
    public void PrevAndNextPreviewEachSkinWithItsCostOrQuestInfo()
    {
        Start();
        // Prev on the starting skin still shows Classic, and one Next from there shows Ruby, so
        // Classic is at the start of the browse order.
        Run("click Skins", "click Prev");
        Assert.Equal("Classic", Find<Text>("SkinName").text);

        // Ruby is bought with cash: its price of 500 and the Unlock button show, Play2 does not,
        // and the preview model is swapped to a Ruby clone with the Classic one removed.
        string ruby = Run("click Next", "show");
        Assert.Contains("SkinName: \"Ruby\"", ruby);
        Assert.Contains("CostText: \"500\"", ruby);
        Assert.Contains("[Unlock]", ruby);
        Assert.DoesNotContain("[Play2]", ruby);
        Assert.Contains("Ruby(Clone) at", ruby);
        Assert.DoesNotContain("Classic(Clone)", ruby);

        // Two more Nexts reach Star, a quest skin: instead of a price it shows the unlock info and
        // lock screen, with neither the Unlock button nor the cost text.
        string star = Run("click Next", "click Next", "show");
        Assert.Contains("UnlockInfo:", star);
        Assert.Contains("LockScreen:", star);
        Assert.DoesNotContain("[Unlock]", star);
        Assert.DoesNotContain("CostText", star);

        // Comet is reached two Nexts after Star.
        Assert.Contains("SkinName: \"Comet\"", Run("click Next", "click Next", "show"));
    }

    [Fact]
    public void LeavingTheSkinPanelByATabDropsTheBrowsedSkin()
    {
        // Ruby is owned and selected, so the skin panel opens on it, and Next browses to Emerald.
        SecurePlayerPrefs.SetInt("Ruby", 1);
        SecurePlayerPrefs.SetInt("SelectedSkin", 1);
        Start();
        // Leaving by the Shop tab must restore the selected Ruby model and drop the browsed
        // Emerald one.
        string shop = Run("click Skins", "click Next", "click Shop", "show");
        Assert.Contains("Ruby(Clone) at", shop);
        Assert.DoesNotContain("Emerald(Clone)", shop);

        // Back on the menu, the normal Play button shows rather than the skin panel's Play2, and
        // reopening the skins tab starts again on Ruby.
        string menu = Run("click Shop", "show");
        Assert.Contains("[Play]", menu);
        Assert.DoesNotContain("[Play2]", menu);
        Assert.Contains("SkinName: \"Ruby\"", Run("click Skins", "show"));
    }

    [Fact]
    public void UnlockingASkinTakesItsCostOnlyWhenTheCashIsThere()
    {
        // 499 is one short of Ruby's cost of 500, so Unlock must change neither the skin nor the
        // cash.
        SecurePlayerPrefs.SetInt("cash", 499);
        Start();
        Run("click Skins", "click Next", "click Unlock");
        Assert.False(Game.skinsInfo[1].isUnlocked);
        Assert.Equal("499", Find<Text>("Cash").text);

        // A fresh engine with 600 cash: unlocking Ruby leaves 600 - 500 = 100, and Play2 replaces
        // Unlock.
        Engine.Reset();
        SecurePlayerPrefs.SetInt("cash", 600);
        Start();
        Run("click Skins", "click Next", "click Unlock");
        Assert.True(Game.skinsInfo[1].isUnlocked);
        Assert.Equal("100", Find<Text>("Cash").text);
        Assert.Contains("[Play2]", Run("show"));
    }

    [Fact]
    public void AConfirmedSkinIsTheBallOfTheNextRun()
    {
        // Play2 on an owned skin stores its index as SelectedSkin and loads the Game scene, where
        // the Ruby model is the ball.
        SecurePlayerPrefs.SetInt("Ruby", 1);
        Start();
        Run("click Skins", "click Next", "click Play2", "wait 0.1");

        Assert.Equal(1, SecurePlayerPrefs.GetInt("SelectedSkin"));
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("Ruby(Clone) at", Run("show"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        Start();
        // RateUs sits in the shop panel and prints a store URL built from Application.identifier.
        Assert.Contains("url: market://details?id=" + Application.identifier, Run("click Shop", "click RateUs"));
    }

    [Fact]
    public void MusicAndEffectsTurnOffAndOnAndStaySo()
    {
        Start();
        // Music off zeroes the first audio source and greys its label, while the effects label
        // stays white. bgVolume is read with a default of 1, so it must actually be stored as 0
        // for this to pass.
        Run("click Settings", "click Music");
        Assert.Equal(0f, Audio.Instance.audioSource[0].volume);
        Assert.Equal(0f, SecurePlayerPrefs.GetFloat("bgVolume", 1f));
        Assert.Equal(Color.grey, Find<Text>("MusicText").color);
        Assert.Equal(Color.white, Find<Text>("EffectsText").color);

        // Effects off silences the second audio source, and later clicks print no sound lines at
        // all.
        Run("click Effects");
        Assert.Equal(0f, Audio.Instance.audioSource[1].volume);
        Assert.DoesNotContain("sound:", Run("click Stats"));

        // A second Music click brings back full volume and the white label.
        Run("click Settings", "click Music");
        Assert.Equal(1f, Audio.Instance.audioSource[0].volume);
        Assert.Equal(Color.white, Find<Text>("MusicText").color);
    }

    [Fact]
    public void InputTypeSensitivityAndDropdownReachTheDetector()
    {
        Start();
        // The InputType button toggles the detector between SWIPE and TOUCH, and TOUCH shows the
        // tap help.
        Run("click Settings", "click InputType");
        Assert.Equal(SwipeDetector.InputType.TOUCH, SwipeDetector.inputType);
        Assert.Contains("TouchInfo:", Run("show"));

        // Sensitivity is stored when settings close: the slider value 50 ends up under swipeSens.
        Run("click InputType", "slider Sensitivity 50", "click Settings");
        Assert.Equal(SwipeDetector.InputType.SWIPE, SwipeDetector.inputType);
        Assert.Equal(50f, SecurePlayerPrefs.GetFloat("swipeSens"));

        // The dropdown sets the mode directly. Index 1 is TOUCH, and it is stored as the enum's
        // name.
        Run("click Settings", "pick InputDropdown 1");
        Assert.Equal(SwipeDetector.InputType.TOUCH, SwipeDetector.inputType);
        Assert.Equal("TOUCH", SecurePlayerPrefs.GetString("StoredInputType"));

        // Closed in tap mode, with the sensitivity panel hidden, settings still keep the slider.
        Run("slider Sensitivity 35", "click InputType", "click Settings");
        Assert.Equal(35f, SecurePlayerPrefs.GetFloat("swipeSens"));
    }

    [Fact]
    public void TheChosenLanguageGivesTheQuestText()
    {
        Start();
        // The language choice has taken effect by the time settings close: the current quest's
        // description is the Russian text, and the locale is stored as "ru".
        Run("click Settings", "click Russian", "click Settings");
        Assert.Equal("Пробеги 50  метров за один забег", QuestsManager.Instance.quest.Description);
        Assert.Equal("ru", SecurePlayerPrefs.GetString("locale"));

        // The run's Message shows the quest description; the double space is part of the expected
        // text.
        Run("click Play", "wait 0.1");
        Assert.Equal("Пробеги 50  метров за один забег", Find<Text>("Message").text);

        // After a reset, choosing English gives the English text of the same quest.
        Engine.Reset();
        Start();
        Run("click Settings", "click English", "click Settings", "click Play", "wait 0.1");
        Assert.Equal("Run 50  meters in one go", Find<Text>("Message").text);
    }

    [Fact]
    public void TheBallRestsAboveItsStand()
    {
        Start();
        // At start, the default Classic clone is placed at height 1.00.
        Assert.Contains("Classic(Clone) at (0.00, 1.00, 0.00)", Run("show"));

        // Lowering the stand's local y to -0.5 moves the ball from 1.00 to 0.50 within 0.1 s, so
        // the ball's height follows the stand after Start rather than being fixed once.
        Array.Find(Engine.Roots, g => g.name == "Stand").transform.localPosition = new Vector3(0f, -0.5f, 0f);
        Assert.Contains("Classic(Clone) at (0.00, 0.50, 0.00)", Run("wait 0.1", "show"));
    }
}
