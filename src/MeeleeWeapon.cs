/*
 * Melee attack. Each SingleAttack spends stamina, then casts a ray from the weapon along the root
 * object's forward direction up to range. A hit on a rigidbody carrying CharLife deals damage
 * scaled by strength and adds a knockback push.
 */
using UnityEngine;

public class MeeleeWeapon : Weapon {
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update () {
	}

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

        Debug.DrawRay(transform.position, transform.root.forward);

        RaycastHit hit;

        if(Physics.Raycast(transform.position, transform.root.forward, out hit, range))
        {
            if (hit.rigidbody != null)
            {
                if (hit.rigidbody.GetComponent<CharLife>())
                {
                    hit.rigidbody.GetComponent<CharLife>().SetDamage(damage * strength, 0.2f);

                    if (hit.rigidbody != null)
                    {
                        // Direction is forward plus up, normalized; the magnitude is 15000 ×
                        // strength / 2, so strength 2 pushes with 15000.
                        hit.rigidbody.AddForce((transform.forward + Vector3.up * 1).normalized * 15000 * (strength/2));
                    }
                }
            }

            Debug.Log("single attack +" + gameObject.name);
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
}
