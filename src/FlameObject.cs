using UnityEngine;

public class FlameObject : MonoBehaviour, IFire {

    #region PrivateFields

    [SerializeField]
    private float health;
    private float fireResistance;

    [SerializeField]
    private float maxFireResistance;

    #endregion

    #region Properties

    public float MaxFireResistance
    {
        get
        {
            return maxFireResistance;
        }
    }

    public float FireResistance
    {
        get
        {
            return fireResistance;
        }
        set
        {
            fireResistance = value;
        }
    }

    #endregion

    #region UnityMethods

    // Use this for initialization
    void Start () {
        RenewFireResistance();
	}

    #endregion

    /// <summary>
    /// Damage wears down fireResistance first. Health drops only once resistance is zero or below,
    /// and such a hit completes the parent quest (once: later calls do nothing).
    /// </summary>
    public void DealFireDamage(float damage)
    {
        if(fireResistance > 0)
        {
            fireResistance -= damage;
        }
        else
        {
            health -= damage;
            GetComponentInParent<BaseQuest>().Completed(true);
            // The object is destroyed only when health goes below zero, not at exactly zero.
            if (health < 0)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Called at Start; calling it again lets the object resist fire anew.
    /// </summary>
    public void RenewFireResistance()
    {
        fireResistance = maxFireResistance;
    }

}
