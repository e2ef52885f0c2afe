/*
 * Forces the Animator's MachineGunMode flag on every frame, so anything that clears it is
 * overridden on the next frame. SpineRotate reads that flag to bend the spine.
 */
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class AttackControllAI : MonoBehaviour
	{
		Animator anim;
		ThirdPersonCharacter linkThirdPersonCharacter;

		void Awake()
		{
			linkThirdPersonCharacter = GetComponent<ThirdPersonCharacter>();
			anim = GetComponent<Animator>();
		}

		void Start()
		{

		}

		void Update()
		{
			anim.SetBool("MachineGunMode", true);
		}
	}
}
