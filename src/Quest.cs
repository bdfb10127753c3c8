/*
 * Holds one quest's target score and rewards, and builds its displayed description in the current
 * language. Start waits in a coroutine until a language is loaded, then takes the matching text
 * from QuestLocalization and inserts the score after the first word. OnLoadLocale repeats this
 * each time the language changes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(QuestLocalization))]
public class Quest : MonoBehaviour
{
    [SerializeField] private string description;
    [SerializeField] private int scoreAmount;
    [SerializeField] private int expReward;
    [SerializeField] private int cashReward;
    [SerializeField] private int ballSkinId;

    [SerializeField] private bool isDone;

    private bool routineState = true;
    public int BallSkinId
    {
        get => ballSkinId;
        private set => ballSkinId = value;
    }

    public bool IsDone
    {
        get => isDone;
        private set => isDone = value;
    }

    private void OnEnable()
    {
        LocalizationManagement.OnLoadLocale += UpdateLocal;
    }


    private void OnDisable()
    {
        LocalizationManagement.OnLoadLocale -= UpdateLocal;
    }

    private void Start()
    {
        StartCoroutine(StartInit());
    }

    private IEnumerator StartInit()
    {
        // Polls once per frame until the localization manager reports a language other than none.
        while (LocalizationManagement.instance.LocalizationLoaded == LocalizationLanguage.none)
        {
            yield return null;
        }

        UpdateLocal();
    }

    private void UpdateLocal()
    {
        LocalizeQuest(LocalizationManagement.instance.LocalizationLoaded);
        ReplaceDescriptionTextInfo();
    }

    /// <summary>
    /// The first entry whose language matches wins. If none matches, a fixed fallback text is used
    /// instead.
    /// </summary>
    private void LocalizeQuest(LocalizationLanguage language)
    {
        var array = GetComponent<QuestLocalization>().questDescription;

            foreach (var localizedText in array)
            {
                if (localizedText.language.Equals(language))
                {
                    description = localizedText.text;

                    return;
                }
            }
        description = "Localization not found";
    }
        
    private void ReplaceDescriptionTextInfo()
    {
        // The text must contain a space, because IndexOf returning -1 makes Insert throw. For
        // example, "Score points" with scoreAmount 500 becomes "Score 500  points".
        var endIndex = description.IndexOf(' ');
        description = description.Insert(endIndex, " " + scoreAmount+" ");
    }
    
    public string Description
    {
        get => description;
        private set => description = value;
    }

    public int ScoreAmount
    {
        get => scoreAmount;
        private set => scoreAmount = value;
    }

    public int ExpReward
    {
        get => expReward;
        private set => expReward = value;
    }

    public int CashReward
    {
        get => cashReward;
        private set => cashReward = value;
    }
}
