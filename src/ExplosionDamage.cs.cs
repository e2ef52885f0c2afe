/*
 * Applies one burst of distance-scaled damage when spawned.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour
{
	public float explosionRange;
	public float explosionDamage;

    void Awake()
    {
        // Each collider is handled separately, so an object with several colliders is damaged once
        // per collider.
        var colls = Physics.OverlapSphere(transform.position, explosionRange);
        foreach(var v in colls)
        {
            if(v.transform.root.GetComponent<CarLife>())
            {
                // Cars take 4×: damage 10 at distance 2 gives 20 to a car, 5 to a character.
                v.transform.root.GetComponent<CarLife>().SetDamage(explosionDamage * 4 / Vector3.Distance(v.transform.position, transform.position));
            }
            if (v.transform.root.GetComponent<CharLife>())
            {
                v.transform.root.GetComponent<CharLife>().SetDamage(explosionDamage / Vector3.Distance(v.transform.position, transform.position), 1f);
            }
        }
    }

    void Update()
    {
        
    }
}
