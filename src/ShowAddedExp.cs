/*
 * Flashes "+exp" on the attached Text through the static instance, hiding it again about a second
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowAddedExp : MonoBehaviour {
	public static ShowAddedExp inst;
	private float timeLast;
	private Text txt;

	void Awake() {
		inst = this;
		txt = GetComponent<Text>();
		txt.text = string.Empty;
		txt.enabled = false;
	}

	public void ShowAddedExpText(int exp) {
		timeLast = Time.time;
		txt.enabled = true;
		txt.text = "+" + exp;
	}

	void Update() {
		// Each new call restarts this one-second window.
		if(Time.time > timeLast + 1f) {
			txt.enabled = false;
		}
	}
}
