/*
 * Base for held items: at Start it reparents itself under parentTransform at zero local offset,
 * and virtual On and Off set or clear isOn.
 */
using UnityEngine;

public class ItemInHand : MonoBehaviour {

    #region ProtectedFields

    protected bool isOn;

    #endregion

    #region PublicFields

    public Transform parentTransform;

    #endregion

    #region UnityMethods

    // Use this for initialization
    void Start () {
        transform.SetParent(parentTransform);
        transform.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update () {
	
	}

    #endregion

    #region ItemMethods

    public virtual void On()
    {
        isOn = true;
    }

    public virtual void Off()
    {
        isOn = false;
    }

    #endregion

}
