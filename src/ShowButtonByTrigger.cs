/*
 * Shows the assigned button while an enabled third-person controlled collider is inside this
 * trigger, hiding it at start and on exit.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShowButtonByTrigger : MonoBehaviour {

	public Transform button;

	// Use this for initialization
	void Start () {
		button.gameObject.SetActive(false);
	}

	void OnTriggerEnter(Collider c) {
		// Colliders without an enabled ThirdPersonUserControl are ignored.
		if(c.GetComponent<ThirdPersonUserControl>() && c.GetComponent<ThirdPersonUserControl>().enabled) {
			button.gameObject.SetActive(true);
		}
	}

	void OnTriggerExit(Collider c) {
		if(c.GetComponent<ThirdPersonUserControl>() && c.GetComponent<ThirdPersonUserControl>().enabled) {
			button.gameObject.SetActive(false);
		}
	}
}
