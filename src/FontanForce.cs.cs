/*
 * Lifts any rigidbody that sits just above it, as a fountain jet.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {

    void Start()
    {
        RaycastHit hitt;
        // Snaps onto the ground if it lies within 1 unit below.
        if(Physics.Raycast(transform.position, Vector3.down, out hitt, 1f))
        {
            transform.position = hitt.point;
        }
    }

    void FixedUpdate()
    {
        
        RaycastHit hit;
        if(Physics.Raycast(transform.position, Vector3.up, out hit, 2))
        {
            if (hit.collider.transform.root.GetComponent<Rigidbody>())
            {
                // Applied every physics step, so the push is continuous while something sits in
                // range.
                hit.collider.transform.root.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * 1000f, hit.point, ForceMode.Impulse);
            }
        }
    }
}
