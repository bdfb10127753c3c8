/*
 * Runs the pause, revive and death flow during play. A Barrier crash pauses the game and, once per
 * lifetime while rewarded video has not failed, offers a revive guarded by a real-time Timer that
 * falls through to the death menu. A granted reward or a closed offline banner hides the revive
 * screen and resumes play after a countdown. Update writes Time.timeScale every frame, 0 while
 * paused and tsc.LastTimeScale otherwise. Leaving the death menu raises OnReviveFailure and
 * GoToMenu raises OnMenu, and GameManager loads the menu scene on both.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameMenu : MonoBehaviour
{
    #region GameObjects
    [Header("GameObjects")]
    [SerializeField] private GameObject reviveScreen;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject timer;
    [SerializeField] private GameObject dieMenu;
    [SerializeField] private GameObject offlineBanner;
    #endregion

    #region Variables
    [Space]
    [Header("Variables")]
    [SerializeField] private Text cooldownText;
    /// <summary>
    /// Seconds of countdown shown before play resumes.
    /// </summary>
    [SerializeField] private int cooldown = 3;
    #endregion

    #region InternetTimeProperties
    [Space]
    [Header("Time")]
    [SerializeField] private Image timerCircle;
    /// <summary>
    /// Length of the revive offer in seconds; Timer counts it in whole one-second steps.
    /// </summary>
    [SerializeField] private float waitTillRestart;
    #endregion

    private TimeScaleController tsc;
    private float currentTime;

    private bool pause;

    /// <summary>
    /// Allows one revive offer per GameMenu lifetime; cleared once the revive screen is shown.
    /// </summary>
    private bool isRevive = true;
    /// <summary>
    /// Set from GoogleMobileADS.OnRewardVideoState; while true, crashes skip the revive offer.
    /// </summary>
    private bool isRewardedVideoFailed;

    private IEnumerator coroutineTimer;

    public static event Action OnMenu = delegate { };
    public static event Action OnReviveFailure = delegate { };

    private void OnEnable()
    {
        Barrier.OnCrashed += OpenCrashScreen;

        GoogleMobileADS.OnRewardVideoState += RewardedVideoState;
        GoogleMobileADS.OnRewardVideoLoadFailure += ShowOfflineBanner;
        GoogleMobileADS.OnPlayerRewarded += OnRevive;

        OfflineBannerController.OnOfflineBannerDisable += OnRevive;
    }

    private void OnDisable()
    {
        Barrier.OnCrashed -= OpenCrashScreen;

        GoogleMobileADS.OnRewardVideoState -= RewardedVideoState;
        GoogleMobileADS.OnRewardVideoLoadFailure -= ShowOfflineBanner;
        GoogleMobileADS.OnPlayerRewarded -= OnRevive;

        OfflineBannerController.OnOfflineBannerDisable -= OnRevive;
    }

    private void Start()
    {
        tsc = GameManager.Instance.timeScaleController;
    }

    public void OpenPauseMenu()
    {
        pause = true;
        pauseMenu.SetActive(true);
        tsc.StopIncreaseTimeScale();

        Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 1);
    }

    public void OpenCrashScreen()
    {
        pause = true;

        tsc.StopIncreaseTimeScale();

        // The first crash with video available shows the revive screen and starts its timer; later
        // crashes go straight to the death menu.
        if (isRevive && !isRewardedVideoFailed)
        {
            reviveScreen.SetActive(true);
            coroutineTimer = Timer();
            StartCoroutine(coroutineTimer);
            isRevive = false;
        }
        else
        {
            SkipReviveScreen();
            dieMenu.SetActive(true);
        }
    }

    public void SkipReviveScreen()
    {
        // Stops the revive timer so it cannot skip to the death menu again later.
        StopCoroutine(coroutineTimer);
        reviveScreen.SetActive(false);
        dieMenu.SetActive(true);
    }

    public void SkipDieMenu()
    {
        dieMenu.SetActive(false);
        pause = false;

        tsc.ResetTimeScale();
        
        // GameManager then loads the menu after a delay, and CameraControl shakes the camera.
        OnReviveFailure();
    }

    private void ShowOfflineBanner()
    {
        offlineBanner.SetActive(true);
    }

    /// <summary>
    /// Reached from a granted reward or from the offline banner closing.
    /// </summary>
    private void OnRevive()
    {
        reviveScreen.SetActive(false);
        StartCoroutine(UnPauseGame(cooldown));
    }

    public void OnReviveClick()
    {
        // Stops the revive timer so it does not jump to the death menu while the ad is shown.
        StopCoroutine(coroutineTimer);
        GoogleMobileADS.Instance.ShowRewardVideo();
    }

    private void RewardedVideoState(bool state)
    {
        isRewardedVideoFailed = state;
    }

    private void Update()
    {
        if (pause == true)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = tsc.LastTimeScale;
        }
    }

    public void ClosePauseMenu()
    {
        StartCoroutine(UnPauseGame(cooldown));
        Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 2);
    }

    IEnumerator UnPauseGame(int time)
    {
        // The extra second lets the integer display count down fully: with time 3 the text shows
        // 3, 2, 1, and play resumes after about 3 real seconds.
        float endTime = Time.realtimeSinceStartup + time + 1;

        pauseMenu.SetActive(false);
        timer.SetActive(true);

        // Real time is used because Time.timeScale stays 0 until pause is cleared below.
        while (endTime - Time.realtimeSinceStartup > 1)
        {
            cooldownText.text = ((int)(endTime - Time.realtimeSinceStartup)).ToString();
            yield return null;
        }

        pause = false;
        timer.SetActive(false);

        // The time scale increase resumes only after the countdown ends.
        tsc.StartIncreaseTimeScale();
    }

    IEnumerator Timer() // revive screen coroutine. Wait till event happen
    {
        timerCircle.fillAmount = 0;
        currentTime = 0;

        // Each outer pass waits one real second, so the loop lasts waitTillRestart seconds; the
        // fill grows by unscaledDeltaTime / waitTillRestart per frame and reaches about 1 at the
        // end.
        while (currentTime < waitTillRestart)
        {
            float pauseEndTime = Time.realtimeSinceStartup + 1;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                timerCircle.fillAmount += 1f / waitTillRestart * Time.unscaledDeltaTime;
                yield return 0;
            }

            currentTime++;
        }

        // Time ran out with no choice made, so the death menu opens.
        SkipReviveScreen();

        timerCircle.fillAmount = 0;
        currentTime = 0;
        yield return null;
    }

    public void GoToMenu()
    {
        Audio.Instance.PlaySound(SourceStream.First, AudioType.BG, 0);
        OnMenu();
    }
}
