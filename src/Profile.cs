/*
 * Keeps the player's level, experience and coin balance, loading them from DataController on Awake
 * and writing every change back. While enabled, events from score, quest, coin and purchase code
 * drive the exp, cash and reload methods. Cash is held in memory only as a B64X-encoded string and
 * is decoded again on each read or change. CheckLevel turns surplus experience into levels, each
 * adding a cash reward and raising the next threshold.
 */
using System;
using SecPlayerPrefs;
using UnityEngine;

public class Profile : MonoBehaviour
{
    public static event Action NewLevel = () => { };
    public static event Action<int> CashUpdate = (a) => { };

    private DataController data;

    private string username;
    private int level;
    private string cash;
    private int exp;

    [SerializeField] private int expAmount =1000;
    [SerializeField] private int expAmountTempo =1500;
    [SerializeField] private int levelCashReward = 30;

    public static Profile Instance { get; private set; }

    public string Username
    {
        get => username;
        private set => username = value;
    }

    public int Level
    {
        get => level;
        private set => level = value;
    }

    public int Exp
    {
        get => exp;
        private set => exp = value;
    }

    public int Cash => Convert.ToInt32(B64X.Decode(cash));

    public int ExpAmount
    {
        get => expAmount;
        private set => expAmount = value;
    }

    private void OnEnable()
    {
        GameManager.OnScoreData += AddExp;
        QuestsManager.QuestReward += AddExpAndCash;
        QuestsManager.OnDistancePassed += AddCash;
        CoinBarrier.OnCoinTouch += AddCash;
        Purchaser.OnPurchaseCompleted += LoadProfile;
    }

    private void OnDisable()
    {
        GameManager.OnScoreData -= AddExp;
        QuestsManager.QuestReward -= AddExpAndCash;
        QuestsManager.OnDistancePassed -= AddCash;
        CoinBarrier.OnCoinTouch -= AddCash;
        Purchaser.OnPurchaseCompleted -= LoadProfile;
    }

    /// <summary>
    /// A duplicate calls Destroy, but the rest of this Awake still runs for it, so it also loads
    /// the profile.
    /// </summary>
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

        data = GetComponent<DataController>();
        LoadProfile();
    }

    /// <summary>
    /// Spends only when the balance covers the cost, so the balance never goes below zero here. For
    /// example, a balance of 50 and a cost of 30 saves 20 and returns true. A cost of 60 returns
    /// false and changes nothing. Unlike AddCash, this raises no CashUpdate.
    /// </summary>
    public bool Buy(int cost)
    {
        var temp = Convert.ToInt32(B64X.Decode(cash));
        if (temp >= cost)
        {
            temp -= cost;
            cash = B64X.Encode(temp.ToString());
            data.SaveData("cash", temp);
            return true;
        }

        return false;
    }

    private void AddExpAndCash(int exp, int cash, int skinId)
    {
        AddExp(exp);
        AddCash(cash);
        // Marks the quest's skin as owned by saving 1 under its name; skinId must be a valid index
        // into skinsInfo.
        DataController.Instance.SaveData(GameManager.Instance.skinsInfo[skinId].name, 1);
    }
    
    private void AddCash(int value)
    {
        var temp = Convert.ToInt32(B64X.Decode(cash));
        temp += value;
        cash = B64X.Encode(temp.ToString());
        data.SaveData("cash",temp);
        CashUpdate?.Invoke(Cash);
    }
    private void AddExp(int value)
    {
        exp += value;
        // Levels are resolved before saving, so the three stored values stay consistent with each
        // other.
        CheckLevel();
        data.SaveData("exp",exp);
        data.SaveData("expAmount",expAmount);
        data.SaveData("level",level);
    }
    
    /// <summary>
    /// Recurses until exp is below the threshold, so one large gain can yield several levels. With
    /// exp 2700, expAmount 1000 and tempo 1500, exp becomes 1700 and expAmount 2500. The next check
    /// stops, so one level is gained.
    /// </summary>
    private void CheckLevel()
    {
        if (exp >= expAmount)
        {
            exp -= expAmount;
            level++;
            AddCash(levelCashReward);
            expAmount += expAmountTempo;
            CheckLevel();
            // Fires after the recursive call, once per level gained.
            NewLevel?.Invoke();
        }
    }

    private void LoadProfile()
    {
        exp = data.LoadIntData("exp",0);
        level = data.LoadIntData("level",0);
        expAmount = data.LoadIntData("expAmount",1000);
        // Also runs after a purchase, because Purchaser adds cash straight to storage, bypassing
        // this component.
        cash = B64X.Encode(data.LoadIntData("cash",0).ToString());
    }

}
