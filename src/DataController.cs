/*
 * Gives other scripts one shared place, reached through Instance after Awake, to store and read
 * int, float and string values by key, passing each call to SecurePlayerPrefs.
 */
using UnityEngine;
using SecPlayerPrefs;

public class DataController : MonoBehaviour
{
    public static DataController Instance { get; private set; }

    /// <summary>
    /// The first DataController to wake becomes Instance, and any later one destroys its whole
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            if (Instance != this)
                Destroy(gameObject);
        }
    }

    public void SaveData(string saveID, int saveVariable)
    {
        // Save runs after every write, so each call persists its value at once instead of
        // batching.
        SecurePlayerPrefs.SetInt(saveID, saveVariable);
        SecurePlayerPrefs.Save();
    }

    public void SaveData(string saveID, float saveVariable)
    {
        SecurePlayerPrefs.SetFloat(saveID, saveVariable);
        SecurePlayerPrefs.Save();
    }

    public void SaveData(string saveID, string saveVariable)
    {
        SecurePlayerPrefs.SetString(saveID, saveVariable);
        SecurePlayerPrefs.Save();
    }
    
    public int LoadIntData(string loadID)
    {
        // With no default given, a missing key yields whatever SecurePlayerPrefs returns on its
        // own.
        return SecurePlayerPrefs.GetInt(loadID);
    }

    public int LoadIntData(string loadID, int defaultValue)
    {
        return SecurePlayerPrefs.GetInt(loadID, defaultValue);
    }
    
    public float LoadFloatData(string loadID, float defaultValue)
    {
        return SecurePlayerPrefs.GetFloat(loadID, defaultValue);
    }

    public string LoadStringData(string loadID, string defaultValue)
    {
        return SecurePlayerPrefs.GetString(loadID, defaultValue);
    }
}
