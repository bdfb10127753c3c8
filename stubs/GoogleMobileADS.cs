// Stand-in for the ad service (GoogleMobileADS), compiled with the game. No ad network can be
// reached: a rewarded video always fails to load, unless a test makes one available
// (testVideoAvailable). Whether ads are on (the saved isAdsEnabled, 1 by default) is reported
// when each scene's UI starts and again when no-ads is bought.
using System;
using UnityEngine;

public class GoogleMobileADS : MonoBehaviour
{
    public static GoogleMobileADS Instance { get; private set; }

    public static event Action<bool> OnRewardVideoState = delegate { };
    public static event Action OnRewardVideoLoadFailure = delegate { };
    public static event Action OnPlayerRewarded = delegate { };
    public static event Action<bool> OnAdsActive = delegate { };

    internal static bool testVideoAvailable;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        UIController.OnMenuLoaded += ReportAds;
        UIController.OnGameLoaded += ReportAds;
        Purchaser.OnNoAdsPurchase += ReportAds;
    }

    private void OnDisable()
    {
        UIController.OnMenuLoaded -= ReportAds;
        UIController.OnGameLoaded -= ReportAds;
        Purchaser.OnNoAdsPurchase -= ReportAds;
    }

    private void ReportAds()
    {
        OnAdsActive(DataController.Instance.LoadIntData("isAdsEnabled", 1) == 1);
    }

    public void ShowRewardVideo()
    {
        if (testVideoAvailable)
        {
            OnPlayerRewarded();
        }
        else
        {
            OnRewardVideoState(true);
            OnRewardVideoLoadFailure();
        }
    }
}
