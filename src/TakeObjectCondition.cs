/// <summary>
/// Met when the item moves the given way: -1 into the bag, +1 into a container.
/// </summary>
public class TakeObjectCondition : QuestCondition
{
    public InventoryItemBase Item;
    public int Direction;

    public override bool Check(object[] args)
    {
        return ((InventoryItemBase)args[0]).name == Item.name && (int)args[1] == Direction;
    }
}
