/*
 * Tests for the rules underneath the features: how funds sort amounts into daily totals and clamp
 * state points, when purchases go through, inventory merging and save round trips, key-binding
 * limits, and dossier and directive checks. They mostly call component methods directly rather
 * than through Step, starting from the same freshly built scene with 1000 money and 300 state
 * points.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths the features rest on.
/// </summary>
public class RuleTests : SceneTests
{
    /// <summary>
    /// Clones the named template item so the test can set its count without altering the template.
    /// </summary>
    static InventoryItemBase Item(string name, int count)
    {
        var item = InventoryItemBase.FindItem(name).Clone();
        item.count = count;
        return item;
    }

    [Fact]
    public void FundsSplitBySignExceptBlackmailAndClampStatePoints()
    {
        funds.AddNpcSaleMoney(-40);
        funds.AddCharacteristicMoney(-10);
        funds.AddBlackmailMoney(-5);
        // Sale and characteristic losses count as 40 + 10 = 50 in costs, but a negative blackmail
        // amount is booked as -5 profit.
        Assert.Equal(new[] { -5, 50 }, new[] { funds.dailyProfitMoney, funds.dailyCostsMoney });
        var changes = new List<int>();
        funds.ChangeStatePointsEvent += changes.Add;
        funds.AddStatePoints(-310);
        Assert.Equal(0, funds.StatePoints);
        // State points clamp at 0 from 300, while the event still reports the requested -310.
        Assert.Equal(new[] { -310 }, changes);
    }

    [Fact]
    public void PurchasesChargeOnlyWhatCanBePaid()
    {
        var paid = new List<bool>();
        funds.BuyRepair(2000, 1, paid.Add);
        funds.BuyRepair(200, 1, paid.Add);
        funds.BuyFurniture(100, "chair", InventoryItemBase.CurrencyInShop.StatePoints);
        // A 2000 repair is refused against 1000 money; the 200 repair succeeds and reports true.
        Assert.Equal(new[] { false, true }, paid);
        // Money is 1000 - 200 = 800 and state points 300 - 100 = 200; expenditures are recorded as
        // negative, costs as positive.
        Assert.Equal(new[] { 800, 200, -200, 200 }, new[] { funds.Money, funds.StatePoints, funds.dailyExpendituresMoney, funds.dailyCostsMoney });
        Assert.Equal(100, funds.dailyCostsSP);
        // 201 exceeds the remaining 200 state points.
        Assert.False(funds.CanBuy(201, InventoryItemBase.CurrencyInShop.StatePoints));
    }

    [Fact]
    public void MoneyBelowZeroOpensTheFiredWindow()
    {
        var fired = Object.FindObjectOfType<FiredWindow>();
        funds.FightPenalty(900);
        Assert.Equal(100, funds.Money);
        Assert.False(fired.m_Window.activeSelf);
        // 100 - 101 takes money to -1, the first value below zero, which opens the fired window.
        funds.FightPenalty(101);
        Assert.True(fired.m_Window.activeSelf);
    }

    [Fact]
    public void InventoryMergesByNameDropsEmptyStacksAndLoadsByName()
    {
        var inventory = new Inventory<InventoryItemBase>();
        inventory.Add(Item("bread", 2));
        var stack = inventory.Add(Item("bread", 1));
        // Adding bread a second time merges into the existing stack, so the inventory holds 1
        // stack of 3.
        Assert.Equal(new[] { 1, 3 }, new[] { inventory.Count, stack.count });
        var data = new Queue<object>();
        inventory.OnSave(data);
        var loaded = new Inventory<InventoryItemBase>();
        loaded.OnLoad(data);
        Assert.Equal(3, loaded.Find("bread").count);
        // Loading restores items by name as fresh instances, not the shared template.
        Assert.NotSame(InventoryItemBase.FindItem("bread"), loaded.Find("bread"));
        inventory.Remove(stack, 3);
        // Removing the whole count drops the stack.
        Assert.Equal(0, inventory.Count);
    }

    [Fact]
    public void KeyBindingsStayUniqueAndKnowThreeMouseButtons()
    {
        KB.BindKey(KB.KeyTypes.CameraUp, KeyCode.S);
        KB.BindMouse(KB.KeyTypes.CameraUp, 3);
        // S already belongs to another action and mouse button 3 is not recognised, so both binds
        // are rejected and W stays.
        Assert.Equal(KeyCode.W, KB.KC(KB.KeyTypes.CameraUp));
        KB.BindMouse(KB.KeyTypes.CameraUp, 1);
        Assert.Equal(KeyCode.Mouse1, KB.KC(KB.KeyTypes.CameraUp));
        KB.BindKey(KB.KeyTypes.CameraUp, KeyCode.W);
    }

    [Fact]
    public void TheAgitMachineSavesNothingWithoutItsNpc()
    {
        SaveLoadHandler machine = s.agit;
        s.agit.Npc = null;
        var data = new Queue<object>();
        machine.OnSave(data);
        // Without an NPC the machine writes nothing into the save queue.
        Assert.Empty(data);
    }

    [Fact]
    public void DirectivesForbidByNameAndTheDossierTakesAClueOnce()
    {
        Step("publish");
        var directives = BehaviourSingleton<Directives>.instance;
        Assert.True(directives.IsItemForbidden(Item("vodka", 1)));
        Assert.False(directives.IsItemForbidden(Item("bread", 1)));
        var dossier = BehaviourSingleton<Dossier>.instance;
        Assert.True(dossier.AddItem(s.resident, Item("letter", 1)));
        Assert.False(dossier.AddItem(s.resident, Item("letter", 1)));
        Assert.False(dossier.AddItem(s.resident, Item("radio", 1)));
        // Only the first letter counts: the duplicate and the radio are refused, so state points
        // rise once, from 300 to 320.
        Assert.Equal(320, funds.StatePoints);
    }
}
