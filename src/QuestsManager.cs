using System;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the quests in order. Each run tracks the current quest: reaching
/// its distance gives its reward. Every cashDistance units run also give one cash.
/// </summary>
public class QuestsManager : MonoBehaviour
{
    public static QuestsManager Instance { get; private set; }

    public static event Action<int, int, int> QuestReward = delegate { };
    public static event Action OnQuestDone = delegate { };
    public static event Action<int> OnDistancePassed = delegate { };

    [SerializeField] private Quest[] quests;
    [SerializeField] private float cashDistance = 25f;

    private Quest runQuest;
    private float nextCashDistance;

    /// <summary>
    /// The first quest neither marked done nor with its reward skin unlocked; the last one when
    /// all are.
    /// </summary>
    public Quest quest
    {
        get
        {
            foreach (var q in quests)
            {
                if (!q.IsDone && !GameManager.Instance.skinsInfo[q.BallSkinId].isUnlocked)
                {
                    return q;
                }
            }
            return quests[quests.Length - 1];
        }
    }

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
        nextCashDistance = cashDistance;
    }

    public void StartQuest()
    {
        runQuest = quest;
        nextCashDistance = cashDistance;
    }

    private void Update()
    {
        float distance = GameManager.Instance.distancePassed;

        if (runQuest != null && distance >= runQuest.ScoreAmount)
        {
            Quest done = runQuest;
            runQuest = null;
            QuestReward(done.ExpReward, done.CashReward, done.BallSkinId);
            OnQuestDone();
        }

        while (distance >= nextCashDistance)
        {
            OnDistancePassed(1);
            nextCashDistance += cashDistance;
        }
    }
}
