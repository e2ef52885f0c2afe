using UnityEngine;

public class RagdollHelper : MonoBehaviour
{
	// True while the character lies knocked down or dead.
	public bool ragdolled;
}
