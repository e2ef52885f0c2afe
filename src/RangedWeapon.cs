/*
 * Hitscan gun. SingleAttack spends stamina, and if the magazine holds ammo it removes
 * bulletsConsumedPerShot, restarts the shot sound and shows the muzzle flash for 0.1 s. It then
 * casts a ray from fireSpot along its negative right axis, up to range.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
    public Transform fire;
    public Transform sparks;
    public Transform blood;
    public Transform fireSpot;
    protected AudioSource audioSource;

    // Use this for initialization
    public override void Start () {
        base.Start();

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update () {
	
	}

    public override void SingleAttack(float strength)
    {
        // Stamina is spent before the ammo check, so even a dry trigger pull consumes it.
        OnStaminaConsumingMethod();

        if (weaponAmmo <= 0)
        {
            return;
        }

        weaponAmmo -= bulletsConsumedPerShot;

        audioSource.Stop();
        audioSource.Play();

        fire.gameObject.SetActive(true);
        // FireOff is invoked by name after 0.1 s to hide the flash again.
        Invoke("FireOff", 0.1f);
        Transform particle = null;


        RaycastHit hit;
        Vector3 pos = fireSpot.position;

        Debug.DrawRay(pos, -fireSpot.right * 100);

        if (Physics.Raycast(pos, -fireSpot.right, out hit, range))
        {
            if (hit.rigidbody != null)
            {
                // CharLife is looked up on the hit body's root object, so a hit on any child
                // rigidbody damages that root's character.
                if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                {
                    hit.rigidbody.transform.root.GetComponent<CharLife>().SetDamage(damage, 0.2f);
                    particle = Instantiate(blood, hit.point, new Quaternion());
                    Destroy(particle.gameObject, 0.5f);
                }

                if (hit.rigidbody != null)
                {
                    // Any hit rigidbody is pushed with 10000 along the weapon's negative right
                    // axis, whether or not it took damage.
                    hit.rigidbody.AddForce((-transform.right * 1).normalized * 10000);
                }

                Debug.Log("single attack " + gameObject.name);
            }

            // Sparks appear only where no blood was spawned, so every hit shows one effect.
            if (particle == null)
            {
                particle = Instantiate(sparks, hit.point, new Quaternion());
                Destroy(particle.gameObject, 0.3f);
            }


        }
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }

    protected void FireOff()
    {
        fire.gameObject.SetActive(false);
    }
}
