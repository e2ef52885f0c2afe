/*
 * A fire volume that removes itself once it has existed longer than lifeTime seconds. While it
 * overlaps an object with an IFire component, it deals damage to that object on every physics
 * step. When the object's FireResistance is at or below zero, a copy of this fire is attached at
 * the object's origin, so the flames spread.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour {

    #region PublicFields

    public float damage;
    public float lifeTime;

    #endregion

    #region PrivateFields

    private float currentLifeTime;

    #endregion

    #region UnityMethods

    // Use this for initialization
    void Start() {
    }

	// Update is called once per frame
	void Update () {
        currentLifeTime += Time.deltaTime;
        if(lifeTime < currentLifeTime)
        {
            Destroy(gameObject);
        }
	}

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<IFire>() != null)
        {
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);

            // The child check keeps one attached fire per target; without it every step of contact
            // would spawn another copy.
            if (other.gameObject.GetComponent<IFire>().FireResistance <= 0 && other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                GameObject fire = Instantiate(gameObject, Vector3.zero, new Quaternion());
                fire.transform.SetParent(other.gameObject.transform);
                fire.transform.localPosition = Vector3.zero;
            }
        }
    }

    #endregion
}
