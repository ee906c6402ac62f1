/*
 * Global balance asset, reached as BalanceSingleton<GameSettings>.instance, that holds day timing,
 * the calendar start, shared NPC actions and economy values. Values that depend on difficulty are
 * stored as lists with one entry per mode. They are read through properties that index by
 * CURRENT_MODE, so every list needs an entry for each mode in use. Dialogue variables are looked
 * up by name and resolved per mode in the same way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using FullInspector;

using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

using Button = UnityEngine.UI.Button;

public class GameSettings : BalanceSingleton<GameSettings>
{
    /// <summary>
    /// Hour fields are whole hours that the inspector limits to 0 through 24.
    /// </summary>
    [InspectorName("Час окончания дня")]
    [Range(0, 24)]
    public int m_DayEndHour;

    [InspectorName("Иконка поломки")]
    public Image m_BrokeIcon;

    [InspectorName("WTF иконка")]
    public Sprite m_WTFIcon;

    [InspectorName("Действие проверки шантажа")]
    public readonly NPCCheckBlackmailAction CheckBlackmailAction;

    public readonly ShopItems m_ShopItems;
    public readonly NPCTypesSettings m_NpcTypes;
    public InventoryItemsList GeneratedAllItems;

    [InspectorName("Действие на починку")]
    [InspectorHeader("Глобальные NPCActions")]
    [InspectorMargin(8)]
    public NPCAction m_RepairedAction;

    [InspectorName("Осмотреть")]
    public NPCAction m_SeeIt;

    [InspectorName("Открыть дверь")]
    public NPCAction m_OpenDoorAction;

    [InspectorName("Ругаться на игрока")]
    public NPCAction m_OffenceAction;

    [InspectorName("Ненависть на игрока")]
    public NPCAction m_HatePlayer;

    [InspectorName("Экшены для диалогов")]
    public NPCAction[] m_DialogueActions;

    [InspectorName("Выезд из квартиры")]
    public NPCAction m_MoveOutAction;

    [InspectorName("Выезд из квартиры (социальный)")]
    public NPCAction m_MoveOutSocialAction;

    [InspectorName("Скорбь по ушедшим")]
    public NPCAction m_CryAction;

    [InspectorName("Ждем полицейских")]
    public NPCAction m_WaitCops;

    [InspectorName("Обнаружил пропажу")]
    public NPCAction m_SearchSomething;

    [InspectorName("Что то случилось")]
    public NPCAction m_What;

    [InspectorMargin(8)]
    [InspectorHeader("NON CONSTANT(0 - normal, 1 - easy, etc)")]
    [InspectorName("ТЕКУЩАЯ СЛОЖНОСТЬ")]
    public int CURRENT_MODE;

    [InspectorMargin(8)]
    [InspectorName("Плата за лечение")]
    public readonly List<int> _HealthCost;

    [InspectorName("Лимит краж")]
    public readonly List<int> _StealLimit;

    [InspectorName("Коэффициент продажи")]
    public readonly List<int> _PriceCoef;

    [InspectorName("Коэффициент покупки запрещёнки")]
    public readonly List<int> _ForbiddenPriceCoef;

    [InspectorName("Коэффициент продажи запрещёнки")]
    public readonly List<float> _ForbiddenPriceCoefPlayer;

    [InspectorName("Награда за собранную в досье информацию")]
    public readonly List<int> _InfoReward;

    [InspectorName("Наказание за неверный рапорт")]
    public readonly List<int> _ReportPenalty;

    [InspectorName("Награда за верный рапорт")]
    public readonly List<int> _ReportAward;

    [InspectorName("Наказание за неверную характеристику")]
    public readonly List<int> _CharacteristicPenalty;

    [InspectorName("Награда за верную характеристику")]
    public readonly List<int> _CharacteristicAward;

    [InspectorName("Коэффициент за каждую информацию в характеристике")]
    public readonly List<int> _CharacteristicAwardCoefficient;

    [InspectorName("Плата за шантаж")]
    public readonly List<InventoryItemMoney> _BlackmailPaidItem;

    [InspectorMargin(8)]
    public readonly List<DialogueVar> DialogueVariables;

    /// <summary>
    /// Starting balances that Funds copies into its fields in Start.
    /// </summary>
    public readonly int initalMoney = 1000;
    public readonly int initialStatePoints = 300;

    [InspectorName("Длительность суток(мин)")]
    public readonly float dayLenght = 3f;

    [InspectorName("Год")]
    public int m_StartYear = 1984;

    [InspectorName("Месяц")]
    public int m_StartMonth = 1;

    [InspectorName("День")]
    public int m_StartDay = 1;

    [Range(0, 24)]
    [InspectorName("Час начала дня")]
    public int m_DayStartHour = 6;
    
    [Range(0, 24)]
    [InspectorName("Час рассвета")]
    public int m_DawnHour = 6;

    [Range(0, 24)]
    [InspectorName("Час заката")]
    public int m_SundownHour = 18;

    public float m_WTFDelay = 10f;

    [InspectorName("Время проверки характеристики и рапорта")]
    public GameTime ReportCheckTime = new GameTime { seconds = 3600 };

    public float timeKoefficient
    {
        // Game seconds per real second: the 86400 seconds of a day divided by the day length in
        // real seconds; with the default of 3 minutes, 86400 / 180 = 480.
        get { return 24 * 60 * 60 / (dayLenght * 60f); }
    }

    public float FindDialogueVar(string name)
    {
        // Linear search for an exact name match. A miss returns -1, so a stored value of -1 cannot
        // be told apart from a missing variable.
        DialogueVar variable = DialogueVariables.FirstOrDefault(v => v.name == name);
        return variable == null ? -1f : variable.GetValue();
    }

    /// <summary>
    /// Named list with one float per mode; GetValue reads the entry at the current mode.
    /// </summary>
    public class DialogueVar
    {
        public readonly string name;
        public readonly List<float> val;

        public float GetValue()
        {
            return val[BalanceSingleton<GameSettings>.instance.CURRENT_MODE];
        }
    }

    /// <summary>
    /// Each property reads its list at call time, so a change to CURRENT_MODE takes effect on the
    /// next read.
    /// </summary>
    public int HealthCost { get { return _HealthCost[CURRENT_MODE]; } }
    public int StealLimit { get { return _StealLimit[CURRENT_MODE]; } }
    public int PriceCoef { get { return _PriceCoef[CURRENT_MODE]; } }
    public int ForbiddenPriceCoef { get { return _ForbiddenPriceCoef[CURRENT_MODE]; } }
    public float ForbiddenPriceCoefPlayer { get { return _ForbiddenPriceCoefPlayer[CURRENT_MODE]; } }
    public int InfoReward { get { return _InfoReward[CURRENT_MODE]; } }
    public int ReportPenalty { get { return _ReportPenalty[CURRENT_MODE]; } }
    public int ReportAward { get { return _ReportAward[CURRENT_MODE]; } }
    public int CharacteristicPenalty { get { return _CharacteristicPenalty[CURRENT_MODE]; } }
    public int CharacteristicAward { get { return _CharacteristicAward[CURRENT_MODE]; } }
    public int CharacteristicAwardCoefficient { get { return _CharacteristicAwardCoefficient[CURRENT_MODE]; } }
    public InventoryItemMoney BlackmailPaidItem { get { return _BlackmailPaidItem[CURRENT_MODE]; } }
}
