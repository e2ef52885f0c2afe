/*
 * Each physics step, this shows the CarEnterBtn found at Start and aims it at the first car within
 * two units that is nearly stopped and has no QuestMoveToPoint on its root, or hides the button
 * when no car qualifies.
 */
using UnityEngine;

public class CarDetecting : MonoBehaviour {

    CarEnterBtn carBtn;
    void Start () {
        carBtn = FindObjectOfType<CarEnterBtn>();
    }

    
    void FixedUpdate () {
        
        foreach (Collider c in Physics.OverlapSphere(transform.position, 2f)) {
            if (c.GetComponentInParent<RCC_CarControllerV3>() && !c.transform.root.GetComponent<QuestMoveToPoint>()) {

                if(c.GetComponentInParent<Rigidbody>().velocity.magnitude < 1) {
                    carBtn.transform.gameObject.SetActive(true);
                    carBtn.SetTarget(c.transform.root);
                    // Returning here skips the hide step below, so the button stays visible for
                    // this step.
                    return;
                }
            }
        }
        if (carBtn) {
            carBtn.transform.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider col) {
    }
    void OnTriggerExit(Collider col) {
    }
}
