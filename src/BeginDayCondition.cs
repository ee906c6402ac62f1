/// <summary>
/// Met when the day of this number starts.
/// </summary>
public class BeginDayCondition : QuestCondition
{
    public int Day;

    public override bool Check(object[] args)
    {
        return (int)args[0] == Day;
    }
}
