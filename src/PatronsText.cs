/*
 * Writes the static patronsCount into this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PatronsText : MonoBehaviour
{
	public static int patronsCount;

	void Update()
	{
		GetComponent<Text>().text = "" + patronsCount;
	}
}
