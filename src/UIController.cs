/*
 * Runs the menu or game scene UI, chosen by uIFunction in Start. The menu fills score, best score,
 * level and experience from GameManager and Profile; the game shows the tips for the current input
 * type, fades them and shows the quest description. Public methods are button targets that load
 * levels, forward purchases to Purchaser and switch panels. LoadUI records the open panel in
 * loadedUI: a different panel first closes every panel and resets every tab sprite, while the open
 * panel's own button returns to the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;

public class UIController : MonoBehaviour
{
    public UIFunction uIFunction;

    [Header("Menu variables")]
    [SerializeField]
    private Text score = null;
    [SerializeField]
    private Text bestScore = null;
    [SerializeField]
    private Text playerLevel = null;
    [SerializeField]
    private Slider playerExp = null;

    [Space]
    [SerializeField]
    private GameObject btn_Play = null;
    [SerializeField]
    private GameObject btn_Play2 = null;
    [SerializeField]
    private GameObject btn_Unlock = null;
    [SerializeField]
    private GameObject lockScreen = null;
    [SerializeField]
    private Text leftTapTips = null;
    [SerializeField]
    private Text rightTapTips = null;
    [SerializeField]
    private Text leftSwipeTips = null;
    [SerializeField]
    private Text rightSwipeTips = null;
    [Space]
    [SerializeField]
    private GameObject messageObject;
    [SerializeField]
    private Text showMessage;
    [SerializeField]
    private Animator questCompleteAnimator;

    [Space]
    [Header("UI Objects")]
    [SerializeField]
    private GameObject menuUI;
    [SerializeField]
    private GameObject settingsUI;
    [SerializeField]
    private GameObject ballSkinUI;
    [SerializeField]
    private GameObject shopUI;
    [SerializeField]
    private GameObject statsUI;
    [SerializeField]
    private GameObject adsField;

    [Space]
    [Header("UI Objects")]
    [SerializeField]
    private Button skins_btn = null;
    [SerializeField]
    private Button shop_btn = null;
    [SerializeField]
    private Button stats_btn = null;
    [SerializeField]
    private Button settings_btn = null;

    [Space]
    [Header("ShopOptions")]
    [SerializeField]
    private GameObject noAdsOption;
    [SerializeField]
    private GameObject restoreOption;

    [Header("Game variables")]
    [SerializeField]
    private float fadeDuration = 2f;
    [SerializeField]
    private float speed = 2f;

    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check when
    /// nothing has subscribed.
    /// </summary>
    public static event Action OnLevelLoad = delegate { };
    public static event Action OnMenuLoaded = delegate { };
    public static event Action OnGameLoaded = delegate { };

    private GameManager gm;
    private Profile playerProfile;

    /// <summary>
    /// Index of the panel LoadUI last opened: 0 menu, 1 ball skins, 2 settings, 3 shop, 4 stats; -1
    /// means none, so the first LoadUI call always takes the switching branch.
    /// </summary>
    private int loadedUI = -1;

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so the static ad and purchase events stop
    /// reaching this component while it is disabled.
    /// </summary>
    private void OnEnable()
    {
        GoogleMobileADS.OnAdsActive += AdsActiveState;
        Purchaser.OnNoAdsPurchase += DisableAdsOption;
    }
    private void OnDisable()
    {
        GoogleMobileADS.OnAdsActive -= AdsActiveState;
        Purchaser.OnNoAdsPurchase -= DisableAdsOption;
    }

    void Start()
    {
        gm = GameManager.Instance;
        playerProfile = Profile.Instance;

        if (uIFunction == UIFunction.Menu)
        {
            // maxValue is set before value because a Slider clamps its value to its range; with a
            // max of 1, an Exp of 150 would be stored as 1.
            playerExp.maxValue = playerProfile.ExpAmount;
            OnMenuLoaded();
            score.text = gm.Score.ToString();
            bestScore.text = gm.BestScore.ToString();
            playerLevel.text = playerProfile.Level.ToString();
            playerExp.value = playerProfile.Exp;
        }
        else if(uIFunction == UIFunction.Game)
        {
            // Only the tip pair for the current input type stays visible, and that same pair is
            // passed to FadeTips.
            if (SwipeDetector.inputType == SwipeDetector.InputType.TOUCH)
            {
                leftSwipeTips.gameObject.SetActive(false);
                rightSwipeTips.gameObject.SetActive(false);
                StartCoroutine(FadeTips(leftTapTips, rightTapTips));
            }
            else
            {
                leftTapTips.gameObject.SetActive(false);
                rightTapTips.gameObject.SetActive(false);
                StartCoroutine(FadeTips(leftSwipeTips, rightSwipeTips));
            }
            OnGameLoaded();
            string s = QuestsManager.Instance.quest.Description;
            if (s != null)
                showMessage.text = s;
        }
    }

    /// <summary>
    /// Starts a run from build index 1, replacing every loaded scene.
    /// </summary>
    public void LoadLevel()
    {
        // LoadScene finishes on the next frame, so the reset, event, music and quest start below
        // run while the current scene is still loaded. The reset comes first: the last run's score
        // was already sent on the way to the menu.
        SceneManager.LoadScene(1, LoadSceneMode.Single);
        gm.distancePassed = 0;
        OnLevelLoad();
        Audio.Instance.PlaySound(SourceStream.First, AudioType.BG, 1);
        QuestsManager.Instance.StartQuest();
    }
    public void ReloadLevel()
    {
        // Restarts the active scene by name; unlike LoadLevel, OnLevelLoad is raised before
        // distancePassed is reset, so listeners still see the last distance.
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
        OnLevelLoad();
        gm.distancePassed = 0;
        Audio.Instance.PlaySound(SourceStream.First, AudioType.BG, 1);
        QuestsManager.Instance.StartQuest();
    }

    // Locked UI
    public void LoadLockUI(bool isUnlocked, bool isQuestable)
    {
        // Without a quest, btn_Play2 and the unlock button swap by unlock state and the lock
        // screen shows when locked; with a quest, a locked item shows only the lock screen, e.g.
        // (false, true) hides both buttons.
        if (!isQuestable)
        {
            btn_Play2.SetActive(isUnlocked);
            btn_Unlock.SetActive(!isUnlocked);
            lockScreen.SetActive(!isUnlocked);
        }
        else
        {
            if (isUnlocked)
            {
                btn_Play2.SetActive(isUnlocked);
                btn_Unlock.SetActive(!isUnlocked);
                lockScreen.SetActive(!isUnlocked);
            }
            else
            {
                btn_Play2.SetActive(false);
                btn_Unlock.SetActive(false);
                lockScreen.SetActive(true);
            }
        }
    }

    // Unity Purchaser
    public void TestBuyNoAds()
    {
        Purchaser.Instance.TestBuyNoAds();
    }

    /// <summary>
    /// The purchase methods only forward to the Purchaser singleton; a no-ads purchase comes back
    /// through Purchaser.OnNoAdsPurchase into DisableAdsOption.
    /// </summary>
    public void BuyNoADS()
    {
        Purchaser.Instance.BuyNoAds();
    }
    public void Buy5kCredits()
    {
        Purchaser.Instance.Buy5kCredits();
    }
    public void Buy12kCredits()
    {
        Purchaser.Instance.Buy12kCredits();
    }
    public void Buy30kCredits()
    {
        Purchaser.Instance.Buy30kCredits();
    }
    public void BuyUnlockAll()
    {
        Purchaser.Instance.BuyUnlockAll();
    }
    public void RestorePurchases()
    {
        Purchaser.Instance.RestorePurchases();
    }
    public void RateUs()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    // UI
    public void LoadBallSkinUI()
    {
        LoadUI(1);
    }
    public void LoadSettingsUI()
    {
        LoadUI(2);
        ClearShopButtons();
    }
    public void CloseSettingsUI()
    {
        // Always ends on the menu; if the menu was already the loaded panel, LoadUI's repeat
        // branch reopens it.
        LoadUI(0);
        ClearShopButtons();
    }
    public void LoadShopUI()
    {
        LoadUI(3);
        ClearShopButtons();

        // Leaving ads option active if it is true
        noAdsOption.SetActive(DataController.Instance.LoadIntData("isAdsEnabled", 1) == 1 ? true : false);

        // Only the iPhone player turns the restore option on; nothing here turns it off.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            restoreOption.SetActive(true);
        }
    }
    /// <summary>
    /// Re-reads isAdsEnabled when a no-ads purchase is reported, hiding the option once the saved
    /// value is no longer 1.
    /// </summary>
    public void DisableAdsOption() // call on action
    {
        noAdsOption.SetActive(DataController.Instance.LoadIntData("isAdsEnabled", 1) == 1 ? true : false);
    }
    public void LoadStatsUI()
    {
        LoadUI(4);
    }

    /// <summary>
    /// Hides the lock-related controls that LoadLockUI may have shown while the skins panel was
    /// open.
    /// </summary>
    private void ClearShopButtons()
    {
        btn_Play2.SetActive(false);
        btn_Unlock.SetActive(false);
        lockScreen.SetActive(false);
    }

    // Load UI
    private void LoadUI(int uId)
    {
        // uId must be 0 to 4, or goUI stays null; btnUI stays null for the menu, which is why only
        // the other branches use it.
        GameObject goUI = null;
        Button btnUI = null;
        switch (uId)
        {
            case 0:
                goUI = menuUI;
                break;
            case 1:
                goUI = ballSkinUI;
                btnUI = skins_btn;
                break;
            case 2:
                goUI = settingsUI;
                btnUI = settings_btn;
                break;
            case 3:
                goUI = shopUI;
                btnUI = shop_btn;
                break;
            case 4:
                goUI = statsUI;
                btnUI = stats_btn;
                break;
        }

        if (loadedUI != uId)
        {
            UnloadAllUI();
            UnloadAllButtons();
            goUI.SetActive(true);
            loadedUI = uId;

            // The skins panel swaps btn_Play for btn_Play2, which LoadLockUI can later replace
            // with the unlock button and lock screen.
            if (uId == 1)
            {
                btn_Play.SetActive(false);
                btn_Play2.SetActive(true);
                btnUI.GetComponent<ButtonSprite>().ReplaceSprite(true);
            }
            else
            {
                if (uId == 0)
                {
                    btn_Play.SetActive(true);
                    btn_Play2.SetActive(false);
                    btn_Unlock.SetActive(false);
                    lockScreen.SetActive(false);
                }
                else
                {
                    btn_Play.SetActive(false);
                    btn_Play2.SetActive(false);
                    btn_Unlock.SetActive(false);
                    lockScreen.SetActive(false);
                    btnUI.GetComponent<ButtonSprite>().ReplaceSprite(true);
                }
            }
            // Sound 1 marks opening a panel; the repeat branch plays 2 when it falls back to the
            // menu.
            Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 1);
        }
        else
        {
            // Forgetting the loaded panel makes the LoadUI calls below take the switching branch
            // rather than come back here.
            loadedUI = -1;
            // Example: loadedUI is 3 with the shop visible; pressing shop again sets -1, then
            // LoadUI(0) opens the menu and sets loadedUI to 0.
            if (goUI.activeSelf)
            {
                this.LoadUI(0);
                if (uId == 1)
                {
                    btn_Play.SetActive(true);
                    btn_Play2.SetActive(false);
                }
                Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 2);
            }
            else
            {
                // The panel was hidden by other code, such as ShowHideUI, so it is reopened and
                // loadedUI is set again.
                this.LoadUI(uId);
                if (uId == 1)
                {
                    btn_Play.SetActive(false);
                    btn_Play2.SetActive(true);
                }
                Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 1);
            }
        }
    }
    public void ShowHideUI(GameObject go)
    {
        if (go.activeSelf)
            go.SetActive(false);
        else
            go.SetActive(true);
    }

    private void AdsActiveState(bool state)
    {
        // adsField may be unassigned in a scene, and the ads event is then ignored.
        if (adsField != null)
        {
            adsField.SetActive(state);
        }
    }
    // Unload all UI, set false in all UI's
    private void UnloadAllUI()
    {
        menuUI.SetActive(false);
        ballSkinUI.SetActive(false);
        settingsUI.SetActive(false);
        shopUI.SetActive(false);
        statsUI.SetActive(false);
    }
    // Replace all sprites of buttons from *_clicked to original
    private void UnloadAllButtons()
    {
        shop_btn.GetComponent<ButtonSprite>().ReplaceSprite(false);
        stats_btn.GetComponent<ButtonSprite>().ReplaceSprite(false);
        skins_btn.GetComponent<ButtonSprite>().ReplaceSprite(false);
        settings_btn.GetComponent<ButtonSprite>().ReplaceSprite(false);
    }

    // Fade tips
    private IEnumerator FadeTips(Text leftTips, Text rightTips)
    {
        // Tips stay fully visible for 2 seconds, then DOTween fades their alpha to 0 over 2
        // seconds; the message object is hidden as the fade starts, not when it ends.
        yield return new WaitForSeconds(2f);
        leftTips.DOFade(0, 2f);
        rightTips.DOFade(0, 2f);
        messageObject.SetActive(false);
    }

    // Localization
    public void GetLocalization(string fileName)
    {
        LocalizationManagement.instance.LoadLocalization(fileName);
    }
}
