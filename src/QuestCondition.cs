/// <summary>
/// Base of quest checks; QuestManager sets done once Check returns true.
/// </summary>
public abstract class QuestCondition : BalanceObject
{
    public bool done;

    public abstract bool Check(object[] args);
}
