/*
 * Completes the parent quest successfully once a CharParameters object has stayed in this trigger
 * for time seconds. While it stays, a TextMesh under the parent shows the whole seconds left and
 * is turned to the camera.
 */
using UnityEngine;

public class HoldThePos : MonoBehaviour {

	public float time = 0;
	TextMesh tm;
	float maxTime;
	bool stay = false;

	void Start () {
		maxTime = time;
		tm = transform.parent.GetComponentInChildren<TextMesh> ();
		if (tm) tm.text = string.Empty;
	}
	
	void Update () {
		if (stay) {
			time -= Time.deltaTime;
			if (time < 0) {
				GetComponentInParent<BaseQuest> ().Completed (true);
			}
			if (tm) {
				tm.text = string.Empty + (int)time;
				tm.transform.LookAt (Camera.main.transform);
				tm.transform.Rotate (transform.up, 180);
			}
		}
	}

	void OnTriggerEnter(Collider c){
		if (c.GetComponent<CharParameters> ())
			stay = true;
	}

	void OnTriggerExit(Collider c){
		if (c.GetComponent<CharParameters> ()) {
			// Leaving resets the countdown, so the stay has to be unbroken.
			time = maxTime;
			stay = false;
			if (tm)
				tm.text = string.Empty;
		}
	}
}
