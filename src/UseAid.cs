/*
 * A click spends one aid kit to set lives to Max_health times 100 (150 at 1.5). It acts only if a
 * kit is left and lives are below that level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseAid : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() => { Click(); });
	}

	void Click()
	{
		if (CharParameters.inst.InventarAids > 0 && CharParameters.inst.clf.lifes < CharParameters.inst.Max_health * 100)
		{
			CharParameters.inst.InventarAids--;
			CharParameters.inst.clf.lifes = CharParameters.inst.Max_health * 100;
		}
	}
}
