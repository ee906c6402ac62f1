/// <summary>
/// An asset that lists forbidden item templates.
/// </summary>
public class Directive : BalanceObject
{
    public class ForbiddenObject
    {
        public InventoryItemBase Object;
    }

    public ForbiddenObject[] ForbiddenObjects;
}
