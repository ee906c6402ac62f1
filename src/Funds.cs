/*
 * Tracks the player's money and state points, raising change events, and keeps per-day tallies of
 * awards and penalties by source, which the daily profit and cost properties sum. Income goes
 * through source-specific Add methods so that the balance and the matching tally move together.
 * Purchases go through Buy, which checks the balance first and reports success to a callback that
 * records the spend. Tallies reset on each TimeManager day start. The whole state is saved and
 * restored as a fixed-order queue through SaveLoadHandler, registered in Awake.
 */
using System;
using System.Collections.Generic;

using FullInspector;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class Funds : BehaviourSingleton<Funds>, SaveLoadHandler
{
    /// <summary>
    /// Backing field for the money balance; it can go negative, and the money setter opens the
    /// fired window when it does.
    /// </summary>
    private int m_Money;
    private bool m_PlayerWarned;
    /// <summary>
    /// Backing field for state points, which the statePoints setter clamps at zero.
    /// </summary>
    private int m_StatePoints;
    /// <summary>
    /// Listeners receive the signed change, new value minus old value, not the new balance.
    /// </summary>
    public event Action<int> ChangeMoneyEvent;
    public event Action<int> ChangeStatePointsEvent;
    
    /// <summary>
    /// Award tallies hold positive sums; penalty tallies hold negative sums because negative
    /// amounts are added as they are.
    /// </summary>
    private int m_DailyQuestsAward;
    private int m_DailyQuestsPenalties;
    private int m_DailyQuestsAwardSP;
    private int m_DailyQuestsPenaltiesSP;
    
    private int m_DailyDialoguesAward;
    private int m_DailyDialoguesPenalties;
    private int m_DailyDialoguesAwardSP;
    private int m_DailyDialoguesPenaltiesSP;

    private int m_DailySalesNpc;
    private int m_DailyPurchasesNpc;

    private int m_DailyReportsAward;
    private int m_DailyReportsPenalty;

    private int m_DailyCharacteristicsAward;
    private int m_DailyCharacteristicsPenalty;

    private int m_DailyBlackmailAward;

    private int m_DailyDossierAwardSP;

    private int m_DailyPurchases;
    private int m_DailyPurchasesSP;

    private int m_DailyApartmentsRepairs;

    /// <summary>
    /// Writes 22 values in a fixed order, and OnLoad must dequeue the same types in the same order,
    /// so a new field has to be added to both at the same position.
    /// </summary>
    void SaveLoadHandler.OnSave(Queue<object> data)
    {
        data.Enqueue(m_Money);
        data.Enqueue(m_PlayerWarned);
        data.Enqueue(m_StatePoints);
        
        data.Enqueue(m_DailyQuestsAward);
        data.Enqueue(m_DailyQuestsPenalties);
        data.Enqueue(m_DailyQuestsAwardSP);
        data.Enqueue(m_DailyQuestsPenaltiesSP);

        data.Enqueue(m_DailyDialoguesAward);
        data.Enqueue(m_DailyDialoguesPenalties);
        data.Enqueue(m_DailyDialoguesAwardSP);
        data.Enqueue(m_DailyDialoguesPenaltiesSP);

        data.Enqueue(m_DailySalesNpc);
        data.Enqueue(m_DailyPurchasesNpc);

        data.Enqueue(m_DailyReportsAward);
        data.Enqueue(m_DailyReportsPenalty);

        data.Enqueue(m_DailyCharacteristicsAward);
        data.Enqueue(m_DailyCharacteristicsPenalty);
        
        data.Enqueue(m_DailyBlackmailAward);

        data.Enqueue(m_DailyDossierAwardSP);

        data.Enqueue(m_DailyPurchases);
        data.Enqueue(m_DailyPurchasesSP);

        data.Enqueue(m_DailyApartmentsRepairs);
    }
    void SaveLoadHandler.OnLoad(Queue<object> data)
    {
        // Assigns the backing fields directly, so no change events fire and the negative-money
        // check does not run; the GUI is refreshed explicitly at the end instead.
        m_Money = (int)data.Dequeue();
        m_PlayerWarned = (bool)data.Dequeue();
        m_StatePoints = (int)data.Dequeue();

        m_DailyQuestsAward = (int)data.Dequeue();
        m_DailyQuestsPenalties = (int)data.Dequeue();
        m_DailyQuestsAwardSP = (int)data.Dequeue();
        m_DailyQuestsPenaltiesSP = (int)data.Dequeue();
        
        m_DailyDialoguesAward = (int)data.Dequeue();
        m_DailyDialoguesPenalties = (int)data.Dequeue();
        m_DailyDialoguesAwardSP = (int)data.Dequeue();
        m_DailyDialoguesPenaltiesSP = (int)data.Dequeue();

        m_DailySalesNpc = (int)data.Dequeue();
        m_DailyPurchasesNpc = (int)data.Dequeue();

        m_DailyReportsAward = (int)data.Dequeue();
        m_DailyReportsPenalty = (int)data.Dequeue();

        m_DailyCharacteristicsAward = (int)data.Dequeue();
        m_DailyCharacteristicsPenalty = (int)data.Dequeue();

        m_DailyBlackmailAward = (int)data.Dequeue();

        m_DailyDossierAwardSP = (int)data.Dequeue();

        m_DailyPurchases = (int)data.Dequeue();
        m_DailyPurchasesSP = (int)data.Dequeue();

        m_DailyApartmentsRepairs = (int)data.Dequeue();
        
        SceneGui.instance.UpdateFunds(m_Money, m_StatePoints);
    }
    string SaveLoadHandler.HandlerID()
    {
        // The saved block for this handler is keyed by the unique id of its game object.
        return SaveLoadManager.GetUID(gameObject);
    }

    /// <summary>
    /// Sums the money award tallies; the blackmail tally is included whatever its sign, because
    /// AddBlackmailMoney does not split by sign.
    /// </summary>
    public int dailyProfitMoney
    {
        get
        {
            return m_DailyQuestsAward + m_DailyDialoguesAward + m_DailySalesNpc + m_DailyCharacteristicsAward + m_DailyReportsAward + m_DailyBlackmailAward;
        }
    }
    public int dailyProfitSP
    {
        get
        {
            return m_DailyQuestsAwardSP + m_DailyDialoguesAwardSP + m_DailyDossierAwardSP;
        }
    }
    /// <summary>
    /// Returns the raw repairs tally, which is zero or negative because BuyRepair subtracts each
    /// cost.
    /// </summary>
    public int dailyExpendituresMoney { get { return m_DailyApartmentsRepairs; } }
    /// <summary>
    /// Penalty and purchase tallies are stored as negative numbers, so the sum is negated. For
    /// example, a quest penalty of -50 and a furniture purchase of 120 give -50 + -120 = -170,
    /// returned as 170.
    /// </summary>
    public int dailyCostsMoney
    {
        get
        {
            return -(m_DailyApartmentsRepairs + m_DailyQuestsPenalties + m_DailyDialoguesPenalties + m_DailyPurchases + m_DailyPurchasesNpc + m_DailyCharacteristicsPenalty + m_DailyReportsPenalty);
        }
    }
    /// <summary>
    /// Negated for the same reason as dailyCostsMoney, so state point costs come out positive.
    /// </summary>
    public int dailyCostsSP
    {
        get
        {
            return -(m_DailyQuestsPenaltiesSP + m_DailyDialoguesPenaltiesSP + m_DailyPurchasesSP);
        }
    }
    /// <summary>
    /// Money and money read the same field; only the lower-case property has the private setter
    /// that raises events.
    /// </summary>
    public int Money { get { return m_Money; } }
    public int StatePoints { get { return m_StatePoints; } }

    private void Awake()
    {
        // Registers for saving and loading before Start runs.
        SaveLoadManager.Handle(this);
    }

    private void Start()
    {
        // Sets the starting balances from GameSettings through the fields directly, so no change
        // events fire.
        m_Money = BalanceSingleton<GameSettings>.instance.initalMoney;
        m_StatePoints = BalanceSingleton<GameSettings>.instance.initialStatePoints;
        // The handler ignores the day number and clears every daily tally.
        BehaviourSingleton<TimeManager>.instance.DayStartedEvent += day =>
        {
            ResetDailyValues();
        };
    }

    public void ResetDailyValues()
    {
        m_DailyQuestsAward = 0;
        m_DailyQuestsPenalties = 0;
        m_DailyQuestsAwardSP = 0;
        m_DailyQuestsPenaltiesSP = 0;

        m_DailyDialoguesAward = 0;
        m_DailyDialoguesPenalties = 0;
        m_DailyDialoguesAwardSP = 0;
        m_DailyDialoguesPenaltiesSP = 0;

        m_DailySalesNpc = 0;
        m_DailyPurchasesNpc = 0;

        m_DailyReportsAward = 0;
        m_DailyReportsPenalty = 0;

        m_DailyCharacteristicsAward = 0;
        m_DailyCharacteristicsPenalty = 0;

        m_DailyBlackmailAward = 0;

        m_DailyDossierAwardSP = 0;

        m_DailyPurchases = 0;
        m_DailyPurchasesSP = 0;

        m_DailyApartmentsRepairs = 0;
    }

    public int money
    {
        get { return m_Money; }
        private set
        {
            // The difference is taken before assignment so listeners get the signed change; for
            // example, going from 1000 to 900 sends -100.
            int difference = value - m_Money;
            m_Money = value;
            if (difference != 0 && ChangeMoneyEvent != null)
            {
                ChangeMoneyEvent(difference);
            }
            // Any assignment that leaves the balance below zero opens FiredWindow, including one
            // that raises the balance but keeps it negative.
            if (m_Money < 0)
            {
                FiredWindow.Show(233);
            }
        }
    }

    public int statePoints
    {
        get { return m_StatePoints; }
        private set
        {
            int difference = value - m_StatePoints;
            // Negative results are clamped to zero while the event reports the unclamped
            // difference; for example, 30 minus 50 stores 0 and sends -50.
            m_StatePoints = value < 0 ? 0 : value;
            if (difference != 0 && ChangeStatePointsEvent != null)
            {
                ChangeStatePointsEvent(difference);
            }
        }
    }

    public bool CanBuy(int price, InventoryItemBase.CurrencyInShop _currency = InventoryItemBase.CurrencyInShop.Money)
    {
        // Any currency other than Money is checked against state points.
        return _currency == InventoryItemBase.CurrencyInShop.Money ? price <= money : price <= statePoints;
    }

    #region AddMoney

    /// <summary>
    /// Each Add method changes the balance through the setter, then files the amount under the
    /// award tally if it is zero or more, or under the penalty tally if it is negative.
    /// </summary>
    public void AddQuestMoney(int value)
    {
        money += value;
        if (value >= 0)
        {
            m_DailyQuestsAward += value;
        }
        else
        {
            m_DailyQuestsPenalties += value;
        }
    }

    /// <summary>
    /// Same split for state points; the tally keeps the full amount even when the balance was
    /// clamped at zero.
    /// </summary>
    public void AddQuestSP(int value)
    {
        statePoints += value;
        if (value >= 0)
        {
            m_DailyQuestsAwardSP += value;
        }
        else
        {
            m_DailyQuestsPenaltiesSP += value;
        }
    }

    public void AddDialogueMoney(int value)
    {
        money += value;
        if (value >= 0)
        {
            m_DailyDialoguesAward += value;
        }
        else
        {
            m_DailyDialoguesPenalties += value;
        }
    }

    public void AddDialogueSP(int value)
    {
        statePoints += value;
        if (value >= 0)
        {
            m_DailyDialoguesAwardSP += value;
        }
        else
        {
            m_DailyDialoguesPenaltiesSP += value;
        }
    }

    /// <summary>
    /// Negative amounts are counted as purchases from NPCs.
    /// </summary>
    public void AddNpcSaleMoney(int value)
    {
        money += value;
        if (value >= 0)
        {
            m_DailySalesNpc += value;
        }
        else
        {
            m_DailyPurchasesNpc += value;
        }
    }

    public void AddReportMoney(int value)
    {
        money += value;
        if (value >= 0)
        {
            m_DailyReportsAward += value;
        }
        else
        {
            m_DailyReportsPenalty += value;
        }
    }

    public void AddCharacteristicMoney(int value)
    {
        money += value;
        if (value >= 0)
        {
            m_DailyCharacteristicsAward += value;
        }
        else
        {
            m_DailyCharacteristicsPenalty += value;
        }
    }

    /// <summary>
    /// There is no sign split here, so every amount lands in the blackmail award tally.
    /// </summary>
    public void AddBlackmailMoney(int value)
    {
        money += value;
        m_DailyBlackmailAward += value;
    }

    /// <summary>
    /// Like blackmail, every amount, of either sign, goes into the dossier award tally.
    /// </summary>
    public void AddDossierSP(int value)
    {
        statePoints += value;
        m_DailyDossierAwardSP += value;
    }

    /// <summary>
    /// Changes only the balance, so the amount appears in none of the daily profit or cost totals.
    /// </summary>
    public void AddMoney(int val)
    {
        money += val;
    }

    public void AddStatePoints(int _value)
    {
        statePoints += _value;
    }

    #endregion

    /// <summary>
    /// Records the price as a negative tally for the chosen currency, but only when Buy succeeds;
    /// the caller is not told the outcome.
    /// </summary>
    public void BuyFurniture(int value, string furnitureName, InventoryItemBase.CurrencyInShop _currency = InventoryItemBase.CurrencyInShop.Money)
    {
        Buy(value, 
            purchased =>
            {
                if (purchased)
                {
                    switch (_currency)
                    {
                        case InventoryItemBase.CurrencyInShop.Money:
                            m_DailyPurchases -= value;
                            break;
                        case InventoryItemBase.CurrencyInShop.StatePoints:
                            m_DailyPurchasesSP -= value;
                            break;
                    }
                }
            }, _currency);
    }

    /// <summary>
    /// On success the repair cost goes into the repairs tally; the outcome is always passed on, so
    /// buyCallback must not be null.
    /// </summary>
    public void BuyRepair(int value, int apartment, Action<bool> buyCallback)
    {
        Buy(value, purchased =>
        {
            if (purchased)
            {
                m_DailyApartmentsRepairs -= value;
            }
            buyCallback(purchased);
        });
    }

    /// <summary>
    /// Returns true only when CanBuy passed and the price was deducted from the chosen currency.
    /// </summary>
    private bool Buy(int price, InventoryItemBase.CurrencyInShop _currency = InventoryItemBase.CurrencyInShop.Money)
    {
        var result = false;
        if (CanBuy(price, _currency))
        {
            if (_currency == InventoryItemBase.CurrencyInShop.Money)
            {
                money -= price;
            }
            else
            {
                statePoints -= price;
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Deducts with no balance check, so this can push money below zero and open the fired window.
    /// </summary>
    public void FightPenalty(int healthCost)
    {
        money -= healthCost;
    }

    /// <summary>
    /// Runs synchronously: the callback is invoked before this method returns.
    /// </summary>
    private void Buy(int price, Action<bool> buyCallback, InventoryItemBase.CurrencyInShop _currency = InventoryItemBase.CurrencyInShop.Money)
    {
        buyCallback(Buy(price, _currency));
    }
}
