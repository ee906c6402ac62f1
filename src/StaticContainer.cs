/// <summary>
/// Static holder for a single global float, RunningTime, that any code can read or write.
/// </summary>
public class StaticContainer
{
    public static float RunningTime;
}
