/// <summary>
/// What SwipeDetector.OnTouch reports.
/// </summary>
public struct AreaData
{
    public TouchArea Area;
}
