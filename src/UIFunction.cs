/// <summary>
/// Which scene a UIController drives.
/// </summary>
public enum UIFunction
{
    Menu,
    Game
}
