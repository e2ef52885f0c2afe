using UnityEngine;

public class RagdollEnabler : MonoBehaviour
{
	/// <summary>
	/// Lets the bodies below go loose with their colliders on.
	/// </summary>
	public void ActivateRagdoll()
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = false;
			if (body.GetComponent<Collider>())
				body.GetComponent<Collider>().enabled = true;
		}
		GetComponentInParent<RagdollHelper>().ragdolled = true;
	}
}
