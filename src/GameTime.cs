/// <summary>
/// Holds a count of game seconds.
/// </summary>
public class GameTime
{
    public int seconds;
}
