/// <summary>
/// Which of Audio's clip lists a sound comes from.
/// </summary>
public enum AudioType
{
    Effect,
    BG
}
