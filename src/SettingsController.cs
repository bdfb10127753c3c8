/*
 * Restores the dropdown from the stored "StoredInputType" text at start, and on each change saves
 * the chosen option's text and raises OnDropdownValueChanged so listeners reread it.
 */
using SecPlayerPrefs;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    [SerializeField]
    Dropdown dropdown;

    int index;

    public static event Action OnDropdownValueChanged = delegate { };

    void Start()
    {
        if (SecurePlayerPrefs.GetString("StoredInputType") != String.Empty)
        {
            // Matches by option text, so the stored value must equal an option label exactly.
            index = dropdown.options.FindIndex(i => i.text.Equals(SecurePlayerPrefs.GetString("StoredInputType")));
        }
        else
        {
            index = 0;
        }
        dropdown.value = index;
    }

    public void Dropdown_OnValueChange(int index)
    {
        SecurePlayerPrefs.SetString("StoredInputType", dropdown.options[index].text);
        PlayerPrefs.Save();
        OnDropdownValueChanged();
    }
}
