/// <summary>
/// Which of Audio's two sources plays a sound: First is the looping music source, Second the
/// effects source.
/// </summary>
public enum SourceStream
{
    First,
    Second
}
