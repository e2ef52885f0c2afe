/*
 * While enabled, every 0.01 s shows Max_health times ten, truncated, so 1.25 reads 12.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextCurMaxHealth : MonoBehaviour
{
	Text txt;
	void OnEnable()
	{
		txt = GetComponent<Text>();
		InvokeRepeating("Work", 0.0f, 0.01f);
	}

	void OnDisable()
	{
		CancelInvoke("Work");
	}

	void Work()
	{
		txt.text = "" + (int)(CharParameters.inst.Max_health * 10);
	}
}
