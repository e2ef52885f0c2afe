/*
 * Repeats RangedWeapon's stamina, ammo, sound and flash steps, but a ray hit within range only
 * spawns the explosion prefab at the hit point. No damage is dealt here, and a miss spawns
 * nothing.
 */
using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;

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

        fire.gameObject.SetActive(true);
        Invoke("FireOff", 0.1f);

        RaycastHit hit;
        Vector3 pos = fireSpot.position;

        Debug.DrawRay(pos, -fireSpot.right * 100);

        if (Physics.Raycast(pos, -fireSpot.right, out hit, range))
        {
            Instantiate(explosion, hit.point, new Quaternion());
        }
    }
}
