/// <summary>
/// The blackmail payment.
/// </summary>
public class InventoryItemMoney : InventoryItem
{
}
