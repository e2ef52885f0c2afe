/*
 * After animation, bends this bone by ang_cur degrees about axis. The angle is held at ang_kof
 * while a living, non-ragdolled character is in MachineGunMode.
 */
using UnityEngine;

public class SpineRotate : MonoBehaviour
{
	private Animator antr;
	private CharLife cl;

	float ang_cur = 0;

	RagdollHelper rdhlper;

	public Vector3 axis = Vector3.right;
	public float ang_kof = -70.0f;

	private void Start()
	{
		rdhlper = GetComponentInParent<RagdollHelper>();

		antr = transform.root.GetComponent<Animator>();
		cl = transform.root.GetComponent<CharLife>();
	}

	void LateUpdate()
	{
		// Halving eases the bend out once the mode ends: -70, -35, -17.5.
		ang_cur /= 2.0f;

		if(antr.GetBool("MachineGunMode") && cl.lifes > 0 && !rdhlper.ragdolled)
		{
			ang_cur = ang_kof;
		}

		transform.rotation *= Quaternion.AngleAxis(ang_cur, axis.normalized);
	}
}
