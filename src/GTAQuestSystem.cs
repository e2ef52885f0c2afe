/*
 * Relays a quest's result to subscribers of the static OnQuestCompleted and does nothing when
 * there are none. GetCurrentQuest returns whichever BaseQuest FindObjectOfType finds, or null.
 */
using UnityEngine;

public class GTAQuestSystem : MonoBehaviour
{
    public static GTAQuestSystem inst;
    public static event System.Action<bool> OnQuestCompleted;

    void Awake()
    {
        inst = this;
    }

    public BaseQuest GetCurrentQuest()
    {
        return FindObjectOfType<BaseQuest>();
    }

    public void QuestCompletedInter(bool result)
    {
        if (OnQuestCompleted != null)
            OnQuestCompleted(result);
    }
}
