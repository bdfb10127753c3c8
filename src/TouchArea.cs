/// <summary>
/// The direction of a swipe, or the half of the screen a tap landed on.
/// </summary>
public enum TouchArea
{
    Up,
    Down,
    Left,
    Right
}
