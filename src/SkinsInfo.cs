/// <summary>
/// One skin's entry in GameManager.skinsInfo; a struct, so the array's elements are set in place.
/// </summary>
public struct SkinsInfo
{
    public int id;
    public string name;
    public bool isQuestable;
    public int cost;
    public bool isUnlocked;
}
