using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestManager : BehaviourSingleton<QuestManager>
{
    public List<QuestCondition> m_Conditions = new List<QuestCondition>();

    /// <summary>
    /// Hands the arguments to each condition of type T not yet done, and marks done those they
    /// satisfy.
    /// </summary>
    public void InvokeCondition<T>(params object[] args) where T : QuestCondition
    {
        foreach (var condition in m_Conditions.OfType<T>().Where(c => !c.done))
        {
            if (condition.Check(args))
            {
                condition.done = true;
                Debug.Log("Quest condition done: " + condition.name);
            }
        }
    }
}
