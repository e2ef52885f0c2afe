/*
 * Base weapon state and attack cycle. StartAttack sets shooting and starts the Shooting coroutine.
 * While shooting, the coroutine either raises OnReloading and waits reloadingTime when empty, or
 * calls SingleAttack, then waits shootingFrequency. StopAttack clears the flag and stops the
 * stored coroutine. Subclasses override SingleAttack, and listeners subscribe to the two events.
 */
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    /// <summary>
    /// Inventory.NextWeapon treats these values as indices into the WeaponAsset list.
    /// </summary>
    public enum WeaponID
    {
        noWeapon,
        knife,
        pistol,
        automatic,
        shotgun,
        rocketgun,
        molotov,
    }

    public bool shooting;
    public bool reloading;
    public bool rotateSpine;
    public WeaponID weaponID;
    public event System.Action OnReloading;
    public event System.Action OnStaminaConsuming;

    /// <summary>
    /// Nothing in this class refills the magazine; it changes only through WeaponAmmo or
    /// subclasses.
    /// </summary>
    protected int weaponAmmo;
    public int maxWeaponAmmo;
    public float reloadingTime;
    public float range;
    public float damage;
    public float staminaConsuming;
    public float shootingFrequency = 2f;
    public int bulletsConsumedPerShot = 1;
    public int bulletsFiredPerShot = 1;
    protected IEnumerator shootingCoroutine;

    public int WeaponAmmo
    {
        get
        {
            return weaponAmmo;
        }
        set
        {
            weaponAmmo = value;
        }
    }

    public virtual void Start()
    {
	}

	// Update is called once per frame
	void Update ()
    {

    }

    public virtual void StartAttack(float strength)
    {
        shooting = true;
        // The enumerator is kept so StopAttack can stop this exact run.
        shootingCoroutine = Shooting(strength);
        StartCoroutine(shootingCoroutine);
    }

    public virtual void StopAttack()
    {
        shooting = false;

        if (shootingCoroutine != null)
        {
            StopCoroutine(shootingCoroutine);
        }
    }

    public virtual void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
    }

    public virtual IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            // A bulletsConsumedPerShot of 0 skips the empty check, so such a weapon never reloads.
            if(weaponAmmo <= 0 && bulletsConsumedPerShot != 0)
            {
                // When reloading is already flagged, the loop ends instead of raising the event
                // again.
                if (reloading)
                    yield break;
                OnReloadMethod();
                yield return new WaitForSeconds(reloadingTime);
            }
            else
            {
                SingleAttack(strength);
            }

            yield return new WaitForSeconds(shootingFrequency);
        }
    }

    protected virtual void OnReloadMethod()
    {
        if (OnReloading != null)
        {
            OnReloading();
        }
    }

    protected virtual void OnStaminaConsumingMethod()
    {
        if(OnStaminaConsuming != null)
        {
            OnStaminaConsuming();
        }
    }
}
