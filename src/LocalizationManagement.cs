using System;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the language of the quest texts; the choice is saved and loaded
/// again at start, English when none was saved.
/// </summary>
public class LocalizationManagement : MonoBehaviour
{
    public static LocalizationManagement instance;

    public static event Action OnLoadLocale = delegate { };

    public LocalizationLanguage LocalizationLoaded { get; private set; }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// fileName is the language's name: en or ru.
    /// </summary>
    public void LoadLocalization(string fileName)
    {
        LocalizationLoaded = (LocalizationLanguage)Enum.Parse(typeof(LocalizationLanguage), fileName);
        DataController.Instance.SaveData("locale", fileName);
        OnLoadLocale();
    }

    public void LoadLocaleData()
    {
        LoadLocalization(DataController.Instance.LoadStringData("locale", "en"));
    }
}
