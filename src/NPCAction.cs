public class NPCAction : BalanceObject
{
    /// <summary>
    /// The items the action uses up.
    /// </summary>
    public InventoryItemBase[] ExpendItems;
}
