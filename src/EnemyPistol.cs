/*
 * Fires a pistol while the root Animator's KickHand flag is set. Every half second it plays the
 * shot sound, shows the muzzle object for 0.1 s and casts a 100-unit ray along -transform.right. A
 * hit on a body whose root has CharLife takes 50 damage and spawns blood, and any hit rigidbody is
 * pushed. Hits that spawn no blood spawn sparks, and no ammunition is counted.
 */
using UnityEngine;

public class EnemyPistol : MonoBehaviour
{
	public Transform fire;
	public Transform sparks;
	public Transform blood;

	float t1;
	AudioSource aud;
	Animator antr;
	bool is_on;
	float intr = 0.5f;

	void Start()
	{
		antr = transform.root.GetComponent<Animator>();
		aud = GetComponent<AudioSource>();
	}

	void Update()
	{
		Switch(antr.GetBool("KickHand"));

		t1 += Time.deltaTime;

		if (!is_on)
		{
			return;
		}

		// t1 keeps counting while the flag is off, so the first shot can come on the first frame
		// after KickHand turns on.
		if (t1 > intr)
		{
			t1 = 0;

			aud.Stop();
			aud.Play();
			fire.gameObject.SetActive(true);
			Invoke("FireOff", 0.1f);

			Transform tr = null;
			RaycastHit rh;

			Vector3 start_pos = transform.position;
			if (transform.root.GetComponent<Rigidbody>())
			{
				// Starts the ray ahead of the muzzle, in the firing direction, by 1 plus a fifth
				// of the root body's speed; at speed 10 the offset is 3 units.
				start_pos -= transform.right + transform.right * 
					transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5.0f;
			}

			Debug.DrawRay(start_pos, -transform.right * 100.0f);

			if(Physics.Raycast(start_pos, -transform.right, out rh, 100.0f))
			{
				if(rh.rigidbody != null)
				{
					if(rh.rigidbody.transform.root.GetComponent<CharLife>())
					{
						rh.rigidbody.transform.root.GetComponent<CharLife>().SetDamage(50, 1);

						tr = Instantiate(blood, rh.point, Quaternion.identity);
						Destroy(tr.gameObject, 0.5f);
					}
					if (rh.rigidbody != null)
					{
						rh.rigidbody.AddForce((-transform.right * 1.0f).normalized * 10000.0f);
					}

					print("Udar");
				}

				if(tr == null)
				{
					tr = Instantiate(sparks, rh.point, Quaternion.identity);
					Destroy(tr.gameObject, 0.3f);
				}
			}
        }
	}

	void FireOff()
	{
		fire.gameObject.SetActive(false);
	}

	void Switch(bool bv)
	{
		if (bv == is_on)
		{
			return;
		}

		if (bv == true)
		{
			On();
		}
		else
		{
			Off();
		}
	}

	void On()
	{
		is_on = true;
	}

	void Off()
	{
		is_on = false;
	}
}
