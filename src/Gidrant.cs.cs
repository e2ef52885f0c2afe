/*
 * Spawns fontan once its FixedJoint is gone.
 */
using UnityEngine;

public class Gidrant : MonoBehaviour {

    public Transform fontan;
    
	void Start () {
        
	}
	
	void Update () {
		
        if(GetComponent<FixedJoint>() == null)
        {
            Instantiate(fontan, transform.position, fontan.rotation);
            // Removing only this script stops repeat spawns.
            Destroy(this);
        }
	}
}
