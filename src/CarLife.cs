/*
 * Tracks a car's health from collision damage and burns the car once health reaches zero.
 * Collisions feed SetDamage, which turns on the fire state, and Update counts that state down. The
 * countdown takes the player out of the car shortly before the car explodes and is destroyed.
 */
using UnityEngine;

public class CarLife : MonoBehaviour {
    public Transform vzriv;
    public Transform sparks;

    float lifes = 500;
    bool pozhar;
    float destroy_time = 10;
    Transform fire;

    public float Lifes { get { return lifes; } }

    void Start () {
        if(GetComponentInChildren<UnityStandardAssets.Effects.ParticleSystemMultiplier>()) {
            fire = GetComponentInChildren<UnityStandardAssets.Effects.ParticleSystemMultiplier>().transform;
            fire.gameObject.SetActive(false);
        }
        transform.SetParent(null);
    }

    void Update () {
        if (pozhar) {
            destroy_time -= Time.deltaTime;
            // In the last second of burning, if the camera is active and this car is the enter
            // button's target, the player is taken out of the car.
            if(destroy_time < 1 && RCC_Camera.Instance && RCC_Camera.Instance.enabled && CarEnterBtn.inst.GetTargetCar() == transform) {
                //если машинка под управлением игрока, то выбрасываем тот его из этой машинки
                CarEnterBtn.inst.OnClick();
            }

            if(destroy_time < 0) {
                if (vzriv) {
                    Transform t = Instantiate(vzriv, transform.position, transform.rotation);
                    Destroy(t.gameObject, 1f);
                }
                pozhar = false;
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter(Collision c) {
        foreach (ContactPoint contact in c.contacts) {
            float v = 0;
            if (contact.otherCollider.GetComponent<Rigidbody>()) {
                // Damage is the relative speed times the other body's mass over 1000, so a 1500 kg
                // car closing at 10 m/s deals 15; hitting geometry without a Rigidbody deals half
                // of this car's own speed.
                v = (contact.otherCollider.GetComponent<Rigidbody>().velocity - GetComponent<Rigidbody>().velocity).magnitude * contact.otherCollider.GetComponent<Rigidbody>().mass / 1000;
            }
            else
                v = GetComponent<Rigidbody>().velocity.magnitude / 2;
            
            SetDamage(v);
            if(v > 5 && sparks) {
                Destroy(Instantiate(sparks, contact.point, sparks.rotation).gameObject, 0.5f);
            }

            // Only the first contact point of each collision is used.
            return;
        }
    }

    public void SetDamage(float v) {
        lifes -= v;
        if(lifes <= 0) {
            pozhar = true;
            if(fire)
                fire.gameObject.SetActive(true);
        }
    }
}
