using System;
using UnityEngine;

/// <summary>
/// A quest's description in each language; Quest picks the one of the loaded language.
/// </summary>
public class QuestLocalization : MonoBehaviour
{
    [Serializable]
    public struct LocalizedText
    {
        public LocalizationLanguage language;
        public string text;
    }

    public LocalizedText[] questDescription;
}
