/*
 * Destroys its whole game object when any quest completes, listening only while enabled.
 */
using UnityEngine;

public class IsQuestCompleteThenDestroyGO : MonoBehaviour {
	
    void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void QuestComplete(bool result)
    {
        Destroy(gameObject);
    }
}
