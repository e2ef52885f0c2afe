/*
 * Tells each collider entering or leaving this trigger, and its parents, that it entered or left
 * the water.
 */
using UnityEngine;

public class GameOverTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		other.SendMessageUpwards("OnEnterInWater", SendMessageOptions.DontRequireReceiver);

	}

	void OnTriggerExit(Collider other)
	{
		other.SendMessageUpwards("OnExitFromWater", SendMessageOptions.DontRequireReceiver);
	}
}
