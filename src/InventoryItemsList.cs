/*
 * Keeps a list of item assets.
 */
using System.Collections.Generic;

public class InventoryItemsList : BalanceObject
{
    public List<InventoryItemBase> Items;
}
