/*
 * Fails the current quest when the character or car on this object reaches zero lives or fewer. It
 * then hides the map indicator and disables itself. While enabled it listens for quest completion,
 * and any completion removes this component.
 */
using UnityEngine;

public class IsDieThenQuestFail : MonoBehaviour {
    CharLife charLife;
    CarLife carLife;
    IndicateObjOnMap indicateObjOnMap;
    /// <summary>
    /// Components missing from the object stay null, and the checks for them are skipped.
    /// </summary>
    void Awake()
    {
        charLife = GetComponent<CharLife>();
        carLife = GetComponent<CarLife>();
        indicateObjOnMap = GetComponent<IndicateObjOnMap>();
    }
	void Update () {
        if (charLife && charLife.lifes <= 0)
        {
            GTAQuestSystem.inst.GetCurrentQuest().Completed(false);
            if (indicateObjOnMap)
            {
                indicateObjOnMap.enabled = false;
            }
            // Disabling stops further checks, and OnDisable also unsubscribes from quest
            // completion.
            this.enabled = false;
        }
        if (carLife && carLife.Lifes <= 0)
        {
            GTAQuestSystem.inst.GetCurrentQuest().Completed(false);
            if (indicateObjOnMap)
            {
                indicateObjOnMap.enabled = false;
            }
            this.enabled = false;
        }
	}

    void OnEnable()
    {
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        if (indicateObjOnMap)
        {
            indicateObjOnMap.enabled = false;
        }
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void QuestComplete(bool result)
    {
        // Only this component is destroyed, not its game object, whether the quest succeeded or
        // failed.
        Destroy(this);
    }
}
