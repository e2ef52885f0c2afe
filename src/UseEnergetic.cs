/*
 * A click spends one energetic to refill staminaParam to Max_stamina. It acts only if one is in
 * stock and stamina is below that maximum, so none is used up when the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseEnergetic : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	void Click()
	{
		if (CharParameters.inst.InventarEnergetics > 0 && CharParameters.inst.tpc.staminaParam < CharParameters.inst.Max_stamina)
		{
			CharParameters.inst.InventarEnergetics--;
			CharParameters.inst.tpc.staminaParam = CharParameters.inst.Max_stamina;
		}
	}
}
