/*
 * Shows the player's money and state points as text. Both are refreshed whenever Funds reports a
 * change to either. It can also switch off every toggle in its ToggleGroup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class SceneGui : BehaviourSingleton<SceneGui>
{
    public Text m_MoneyText;
    public Text m_StatePointsText;

    void Start()
    {
        var funds = BehaviourSingleton<Funds>.instance;
        // Both handlers ignore the change amount and reread both totals from Funds.
        funds.ChangeMoneyEvent += change => UpdateFunds(funds.Money, funds.StatePoints);
        funds.ChangeStatePointsEvent += change => UpdateFunds(funds.Money, funds.StatePoints);
    }

    public void UpdateFunds(int money, int statePoints)
    {
        m_MoneyText.text = money.ToString();
        m_StatePointsText.text = statePoints.ToString();
    }

    public void DisableInventoryToggles()
    {
        GetComponent<ToggleGroup>().SetAllTogglesOff();
    }
}
