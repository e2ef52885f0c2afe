/*
 * While the root Animator's KickHand flag is set, every half second this spends one shotgun round,
 * flashes the muzzle and casts five rays in a fan around -transform.right. Each ray that hits a
 * body rooted in CharLife deals 30 damage and spawns blood, any hit rigidbody is pushed, and other
 * hits leave sparks. Each frame it also copies the shotgun ammo count to PatronsText.
 */
using UnityEngine;

public class ShotGunController : MonoBehaviour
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
		PatronsText.patronsCount = CharParameters.inst.InventarPatronsShotgun;

		Switch(antr.GetBool("KickHand"));

		t1 += Time.deltaTime;

		if (!is_on)
		{
			return;
		}

		if (t1 > intr)
		{
			t1 = 0;

			// The timer resets before this check, so with no ammo the trigger waits a full
			// interval before checking again.
			if (CharParameters.inst.InventarPatronsShotgun <= 0)
			{
				return;
			}

			CharParameters.inst.InventarPatronsShotgun--;

			aud.Stop();
			aud.Play();
			fire.gameObject.SetActive(true);
			Invoke("FireOff", 0.1f);

			Vector3 start_pos = transform.position;

			if (transform.root.GetComponent<Rigidbody>())
			{
				start_pos -= transform.right + transform.right *
					transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5.0f;
			}

			Debug.DrawRay(start_pos, -transform.right * 100.0f);



			Drob(start_pos, -transform.right);

			// For an unscaled transform, offsets of 0.05 and 0.1 along forward tilt the pellets
			// about 3 and 6 degrees to each side; if all five hit, they deal 150.
			Drob(start_pos, -transform.right + transform.forward * 0.05f);
			Drob(start_pos, -transform.right + transform.forward * 0.1f);

			Drob(start_pos, -transform.right - transform.forward * 0.05f);
			Drob(start_pos, -transform.right - transform.forward * 0.1f);
		}
	}

	void Drob(Vector3 start_, Vector3 dir)
	{
		Transform tr = null;
		RaycastHit rh;

		if (Physics.Raycast(start_, dir, out rh, 100.0f))
		{
			if (rh.rigidbody != null)
			{
				if (rh.rigidbody.transform.root.GetComponent<CharLife>())
				{
					rh.rigidbody.transform.root.GetComponent<CharLife>().SetDamage(30, 1);

					tr = Instantiate(blood, rh.point, Quaternion.identity);
					Destroy(tr.gameObject, 0.5f);
				}
				if (rh.rigidbody != null)
				{
					// Pushes along -transform.right, not along dir, so every pellet shoves the
					// target the same way.
					rh.rigidbody.AddForce((-transform.right * 1.0f).normalized * 10000f);
				}
			}

			if (tr == null)
			{
				tr = Instantiate(sparks, rh.point, Quaternion.identity);
				Destroy(tr.gameObject, 0.3f);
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
