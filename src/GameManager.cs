/*
 * Persistent game coordinator that owns the score and best score, skin data, the shifting road
 * color and the return to the menu scene. Awake fetches the sibling TimeScaleController and
 * DataController and builds skinsInfo from PlayerSkins. OnEnable then subscribes to the UI, skin,
 * purchase, quest and menu events that drive everything else. Each frame, ColorShift drifts the
 * road color toward a random target and copies it to the player, barrier and crash materials.
 * Returning to the menu stops and resets time scaling, saves the score, restarts background music
 * and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using System;
using SecPlayerPrefs;

public class GameManager : MonoBehaviour
{
    //Singleton
    public static GameManager Instance { get; private set; }

    //отдельные скрипты
    public TimeScaleController timeScaleController;

    #region DistanceScoreAndBestScore

    //основные переменные
    public float distancePassed;


    /// <summary>
    /// Raised by ScoreData with the rounded distance.
    /// </summary>
    public static event Action<int> OnScoreData = delegate { };
    public int Score { get; private set; }
    public int BestScore { get; private set; }

    #endregion

    //скины и тд
    public SkinsInfo[] skinsInfo;
    [SerializeField] private GameObject[] PlayerSkins;

    //рендерер объектов
    [Space]
    [SerializeField] private Material roadMaterial;
    [SerializeField] private Material barrierMaterial;
    [SerializeField] private Material crashMaterial;

    //выводит информацию о стоимости скинов (магазин)
    [Space]
    [Header("costInfo")]
    [SerializeField] private GameObject infoCanvas;
    [SerializeField] private Text costTextInfo;

    //для рендерера объектов 
    private Material playerMaterial;

    //переключение между сценами
    public static event Action OnLevelLoad = delegate { };
    public static event Action OnLoadMenu = delegate { };

    private DataController data;
    /// <summary>
    /// Current road color, which ColorShift also copies to the other materials.
    /// </summary>
    public Color GetColor { get { return roadMaterial.GetColor("_Color"); } }

    bool sceneLoadStatus;

    #region Colors

    /// <summary>
    /// Remaining transition budget; it starts at 1 and falls by a tenth of deltaTime each frame.
    /// </summary>
    private float timeLeft;
    private Color targetColor;

    #endregion

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // Fetched here because OnEnable, which runs after Awake, subscribes methods of this
        // controller.
        timeScaleController = GetComponent<TimeScaleController>();
        data = GetComponent<DataController>();

        // Only logs the grouping; the sorted arrays are new, so PlayerSkins keeps its order and
        // its indexes stay valid for skinsInfo and SelectedSkin.
        SkinsSort(PlayerSkins);

        // One entry per skin, filled now and refilled whenever a skin is unlocked, a purchase
        // completes or a quest is done.
        skinsInfo = new SkinsInfo[PlayerSkins.Length];
        UpdateSkinInfo();

        Application.targetFrameRate = 1000;
    }

    private void OnEnable()
    {
        GameMenu.OnReviveFailure += LoadMenuScene;
        GameMenu.OnMenu += LoadMenuSceneWithoutDelay;

        // On level load, handlers run in subscription order: the time scale is reset, its increase
        // is started, then the score is processed.
        UIController.OnLevelLoad += timeScaleController.ResetTimeScale;
        UIController.OnLevelLoad += timeScaleController.StartIncreaseTimeScale;
        UIController.OnLevelLoad += ScoreData;

        SkinController.OnSkinAssign += AssignSkin;
        SkinController.OnSkinUnlock += UpdateSkinInfo;
        SkinController.OnSkinSelect += PreviewSkin;

        Purchaser.OnUnlockAllPurchase += UnlockAllSkins;
        Purchaser.OnPurchaseCompleted += UpdateSkinInfo;

        QuestsManager.OnQuestDone += UpdateSkinInfo;

        // The best score is read here, so it is in place before any ScoreData comparison.
        BestScore = SecurePlayerPrefs.GetInt("BestScore");
    }

    private void OnDisable()
    {
        GameMenu.OnReviveFailure -= LoadMenuScene;
        GameMenu.OnMenu -= LoadMenuSceneWithoutDelay;

        UIController.OnLevelLoad -= timeScaleController.ResetTimeScale;
        UIController.OnLevelLoad -= timeScaleController.StartIncreaseTimeScale;
        UIController.OnLevelLoad -= ScoreData;

        SkinController.OnSkinAssign -= AssignSkin;
        SkinController.OnSkinUnlock -= UpdateSkinInfo;
        SkinController.OnSkinSelect -= PreviewSkin;

        Purchaser.OnUnlockAllPurchase -= UnlockAllSkins;
        Purchaser.OnPurchaseCompleted -= UpdateSkinInfo;

        QuestsManager.OnQuestDone -= UpdateSkinInfo;
    }

    private void Start()
    {
        LocalizationManagement.instance.LoadLocaleData();

        Audio.Instance.PlaySound(SourceStream.First, AudioType.BG, 0);

        // Any hue, full saturation, value between 0.7 and 1.
        targetColor = UnityEngine.Random.ColorHSV(0f, 1f, 1f, 1f, 0.7f, 1f);
    }

    private void Update()
    {
        ColorShift();
    }

    /// <summary>
    /// Splits skins by SkinSettings.IsQuestable into quest and cost groups, sorts the cost group by
    /// price and logs both groups.
    /// </summary>
    private void SkinsSort(GameObject[] skins)
    {
        List<GameObject> costSkin = new List<GameObject>();
        List<GameObject> questSkin = new List<GameObject>();

        for (int i = 0; i < skins.Length; i++)
        {
            SkinSettings skinSettings = skins[i].GetComponent<SkinSettings>();

            if (skinSettings.IsQuestable)
            {
                questSkin.Add(skins[i]);
            }
            else
            {
                costSkin.Add(skins[i]);
            }
        }

        costSkin.TrimExcess();
        questSkin.TrimExcess();

        GameObject[] quests = questSkin.ToArray();

        GameObject[] costs = costSkin.ToArray();
        costs = BubbleSort(costs);

        for (int i = 0; i < costs.Length; i++)
        {
            Debug.Log("Cost: " + costs[i]);
        }

        for (int i = 0; i < quests.Length; i++)
        {
            Debug.Log("Quest: " + quests[i]);
        }
    }

    /// <summary>
    /// Makes Length - 1 passes that swap adjacent pairs whose first Cost is higher, sorting
    /// ascending in place and returning the same array; costs 30, 10, 20 become 10, 20, 30 in the
    /// first pass.
    /// </summary>
    private GameObject[] BubbleSort(GameObject[] array)
    {
        for (int pass = 1; pass < array.Length; pass++)
        for (int i = 0; i < array.Length - 1; i++)
        {
            if (array[i].GetComponent<SkinSettings>().Cost > array[i + 1].GetComponent<SkinSettings>().Cost)
            {
                GameObject temp = array[i + 1];
                array[i + 1] = array[i];
                array[i] = temp;
            }
        }

        return array;
    }

    private void ColorShift()
    {
        // When the remaining budget fits in one frame, the road snaps to the target, a new target
        // is picked and the budget restarts at 1.
        if (timeLeft <= Time.deltaTime)
        {
            // transition complete 
            // assume target becomes the new source
            roadMaterial.SetColor("_Color", targetColor);

            // get a new random color
            targetColor = UnityEngine.Random.ColorHSV(0f, 1f, 1f, 1f, 0.7f, 1f);

            // start the transition
            timeLeft = 1f;
        }
        else
        {
            // The Lerp factor is deltaTime / timeLeft * 0.3, e.g. 0.02 / 1 * 0.3 = 0.006, and it
            // grows as timeLeft shrinks; since timeLeft falls by deltaTime * 0.1, a transition
            // lasts about ten seconds of scaled time and stalls while timeScale is 0.
            roadMaterial.SetColor("_Color", Color.Lerp(roadMaterial.GetColor("_Color"), targetColor, Time.deltaTime / timeLeft * 0.3f));
            timeLeft -= Time.deltaTime * 0.1f;
        }

        // playerMaterial is set only by AssignSkin or PreviewSkin and is the skin prefab's shared
        // material, so every object using it changes color.
        playerMaterial.SetColor("_EmissionColor", roadMaterial.GetColor("_Color"));
        barrierMaterial.SetColor("_Color", roadMaterial.GetColor("_Color"));
        crashMaterial.SetColor("_Color", roadMaterial.GetColor("_Color"));
    }

    /// <summary>
    /// The skin named like PlayerSkins[0] is always unlocked; any other counts as unlocked only
    /// when DataController holds 1 under its name.
    /// </summary>
    public void UpdateSkinInfo()
    {
        for (int i = 0; i < skinsInfo.Length; i++)
        {
            skinsInfo[i].id = i;
            skinsInfo[i].name = PlayerSkins[i].name;
            skinsInfo[i].isQuestable = PlayerSkins[i].GetComponent<SkinSettings>().IsQuestable;
            skinsInfo[i].cost = PlayerSkins[i].GetComponent<SkinSettings>().Cost;

            if (skinsInfo[i].name == PlayerSkins[0].name)
            {
                skinsInfo[i].isUnlocked = true;
            }
            else
            {
                skinsInfo[i].isUnlocked = data.LoadIntData(skinsInfo[i].name) == 1 ? true : false;
            }
        }
    }

    /// <summary>
    /// Marks every skin unlocked in memory and stores 1 under each name, so later UpdateSkinInfo
    /// calls keep them unlocked.
    /// </summary>
    private void UnlockAllSkins()
    {
        for (int i = 0; i < skinsInfo.Length; i++)
        {
            skinsInfo[i].isUnlocked = true;
            DataController.Instance.SaveData(skinsInfo[i].name, skinsInfo[i].isUnlocked == true ? 1 : 0);
        }
    }

    /// <summary>
    /// OnLoadMenu is raised right away, before the 1.5 s wait; WaitForSeconds counts scaled time,
    /// so the wait depends on Time.timeScale.
    /// </summary>
    private void LoadMenuScene()
    {
        timeScaleController.StopIncreaseTimeScale();
        timeScaleController.ResetTimeScale();

        StartCoroutine(LoadLevelWithDelay(0, 1.5f));
        OnLoadMenu();
    }

    /// <summary>
    /// Same sequence as LoadMenuScene but with no wait.
    /// </summary>
    private void LoadMenuSceneWithoutDelay()
    {
        timeScaleController.StopIncreaseTimeScale();
        timeScaleController.ResetTimeScale();

        StartCoroutine(LoadLevelWithDelay(0, 0));
        OnLoadMenu();
    }

    /// <summary>
    /// The score is saved and OnLevelLoad raised before the asynchronous load of sceneID starts;
    /// this object survives the load through DontDestroyOnLoad.
    /// </summary>
    IEnumerator LoadLevelWithDelay(int sceneID, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        ScoreData();
        OnLevelLoad();
        Audio.Instance.PlaySound(SourceStream.First, AudioType.BG, 0);

        SceneManager.LoadSceneAsync(sceneID);
    }

    /// <summary>
    /// Instantiates the stored SelectedSkin prefab under parent and keeps its shared material for
    /// ColorShift.
    /// </summary>
    private void AssignSkin(GameObject parent)
    {
        int skinNumber = SecurePlayerPrefs.GetInt("SelectedSkin");

        Instantiate(PlayerSkins[skinNumber], parent.transform);

        playerMaterial = PlayerSkins[skinNumber].GetComponent<MeshRenderer>().sharedMaterial;
    }

    /// <summary>
    /// Same as AssignSkin, but uses the given ID so a skin can be previewed.
    /// </summary>
    private void PreviewSkin(GameObject parent, int ID)
    {
        Instantiate(PlayerSkins[ID], parent.transform);

        playerMaterial = PlayerSkins[ID].GetComponent<MeshRenderer>().sharedMaterial;
    }

    private void ScoreData()
    {
        // RoundToInt rounds halves to the even integer, so 12.5 becomes 12 and 13.5 becomes 14.
        Score = Mathf.RoundToInt(distancePassed);

        // Only a strictly higher score replaces and saves the best score.
        if (BestScore < Score)
        {
            BestScore = Score;
            SecurePlayerPrefs.SetInt("BestScore", BestScore);
        }

        OnScoreData(Score);
    }
}
