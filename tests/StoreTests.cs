/*
 * Checks in-app purchases from the shop tab. By default UnityPurchasing declines every purchase
 * and restore, leaving cash, ads and skins unchanged. With testPays set, credit packs add cash,
 * NoAds turns ads off and UnlockAll unlocks all skins.
 */
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void AnUnpaidStoreRefusesEveryPurchase()
    {
        Start();
        // Every shop product and Restore are tried in one script, and only failure lines may be
        // printed.
        string printed = Run("click Shop", "click NoAds", "click Credits5k", "click Credits12k", "click Credits30k", "click UnlockAll", "click Restore");

        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'credits5k', PurchaseFailureReason: PaymentDeclined", printed);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", printed);
        Assert.DoesNotContain("Great news", printed);
        Assert.Equal("0", Find<Text>("Cash").text);
        Assert.Contains("[NoAds]", Run("show"));
        Assert.False(Game.skinsInfo[2].isUnlocked);
    }

    [Fact]
    public void PaidPurchasesGiveCreditsNoAdsAndEverySkin()
    {
        UnityPurchasing.testPays = true;
        Start();
        Run("click Shop", "click Credits5k", "click Credits12k", "click Credits30k");
        // The three credit packs together must give 47500 cash, both on the label and in the
        // profile.
        Assert.Equal("47500", Find<Text>("Cash").text);
        Assert.Equal(47500, Profile.Instance.Cash);

        Run("click NoAds");
        // isAdsEnabled is read with a default of 1, so NoAds must actually write 0, which hides
        // both the button and the ad field.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("isAdsEnabled", 1));
        string screen = Run("show");
        Assert.DoesNotContain("[NoAds]", screen);
        Assert.DoesNotContain("AdsField", screen);

        Run("click UnlockAll");
        Assert.All(Game.skinsInfo, skin => Assert.True(skin.isUnlocked));
        // Unlocks are stored per skin name as 1, checked here for Comet.
        Assert.Equal(1, SecurePlayerPrefs.GetInt("Comet"));
    }
}

/// <summary>
/// The ad field must follow isAdsEnabled in both the menu and the Game scene; Engine.Reset gives a
/// second launch with ads off.
/// </summary>
public class AdsTests : GameTest
{
    [Fact]
    public void TheAdsFieldShowsOnlyWhileAdsAreOn()
    {
        Start();
        Assert.Contains("AdsField", Run("show"));
        Assert.Contains("AdsField", Run("click Play", "show"));

        Engine.Reset();
        SecurePlayerPrefs.SetInt("isAdsEnabled", 0);
        Start();
        Assert.DoesNotContain("AdsField", Run("show"));
        Assert.DoesNotContain("AdsField", Run("click Play", "show"));
    }
}
