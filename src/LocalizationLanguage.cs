/// <summary>
/// The languages a quest text can be in; none until one is loaded.
/// </summary>
public enum LocalizationLanguage
{
    none,
    en,
    ru
}
