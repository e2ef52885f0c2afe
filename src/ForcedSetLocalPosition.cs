/*
 * Rewrites this object's local position and rotation every physics step with values captured in
 * Start. Disabling the object recaptures them only if the stored position is zero.
 */
using UnityEngine;

public class ForcedSetLocalPosition : MonoBehaviour
{
	private Quaternion rot;
	Vector3 pos = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		if (pos == Vector3.zero)
		{
			pos = transform.localPosition;
			rot = transform.localRotation;
		}
	}

	void OnDisable()
	{
		Start();
	}

	void FixedUpdate()
	{
		transform.localPosition = pos;
		transform.localRotation = rot;
	}
}
