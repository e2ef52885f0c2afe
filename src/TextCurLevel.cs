/*
 * Writes the current Level into the attached Text on each enable.
 */
using UnityEngine;

public class TextCurLevel : MonoBehaviour {

	void Start () {
	
	}

	void OnEnable() {
		GetComponent<UnityEngine.UI.Text>().text = string.Empty + CharParameters.inst.Level;
	}
}
