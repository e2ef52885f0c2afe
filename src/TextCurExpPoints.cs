/*
 * Shows unspent upgrade points. Enabling saves them into exp_zapas and zeroes the four spent
 * counters, the baseline the upgrade buttons use to limit refunds. UpdVol refreshes the text after
 * each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurExpPoints : MonoBehaviour
{
	public static TextCurExpPoints inst;

	// Use this for initialization
	void Start()
	{
		inst = this;
	}

	public static int exp_zapas = 0;
	
	void OnEnable()
	{
		exp_zapas = CharParameters.inst.ExpirencePoints;
		ParamsEditHealth.spent = ParamsEditSpeed.spent = ParamsEditStamina.spent = ParamsEditStrangth.spent = 0;
		GetComponent<Text>().text = "" + CharParameters.inst.ExpirencePoints;
	}

	public void UpdVol()
	{
		GetComponent<Text>().text = "" + CharParameters.inst.ExpirencePoints;
	}
}
