/*
 * Throws a physical projectile. SingleAttack spends stamina, takes ammo, plays the sound, and
 * spawns itemPrefab 0.3 units ahead of the weapon along the root's forward direction. The
 * overridden Shooting loop waits throwingTimeOffset before each throw, then hides the held mesh
 * for shootingFrequency before showing it again.
 */
using System.Collections;
using UnityEngine;

public class ThrowingWeapon : Weapon
{
    public GameObject itemPrefab;
    public GameObject itemMesh;
    public float throwingTimeOffset;
    public Vector3 missileDirection;
    public float missileVelocityMagnitude;
    private AudioSource audioSource;

	// Use this for initialization
	public override void Start ()
    {
        base.Start();

        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

        if (weaponAmmo <= 0)
        {
            return;
        }

        weaponAmmo -= bulletsConsumedPerShot;

        audioSource.Stop();
        audioSource.Play();

        Vector3 missilePosition = transform.position;
        GameObject particle = Instantiate(itemPrefab, missilePosition + transform.root.forward * 0.3f, Quaternion.identity);
        // missileDirection x, y and z map to the root's forward, up and right; for example (1, 1,
        // 0) with magnitude 10 gives 10 forward plus 10 up.
        particle.GetComponent<Rigidbody>().velocity =(missileDirection.x * transform.root.forward + missileDirection.y * transform.root.up + missileDirection.z * transform.root.right) * missileVelocityMagnitude;
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
        // Stopping can interrupt the loop while the mesh is hidden, so it is shown here.
        ShowWeapon();
    }

    public override IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            if(weaponAmmo <= 0 && bulletsConsumedPerShot != 0)
            {
                // Unlike Weapon.Shooting, an empty magazine raises the reload event without
                // waiting reloadingTime, and the mesh is still hidden afterwards.
                OnReloadMethod();
            }
            else
            {
                yield return new WaitForSeconds(throwingTimeOffset);
                SingleAttack(strength);
            }

            HideWeapon();

            yield return new WaitForSeconds(shootingFrequency);

            ShowWeapon();
        }
    }

    protected void HideWeapon()
    {
        itemMesh.SetActive(false);
    }

    protected void ShowWeapon()
    {
        itemMesh.SetActive(true);
    }
}
