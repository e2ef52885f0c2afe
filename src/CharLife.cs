/*
 * Holds a character's health and fire resistance and keeps the character in a shared static list
 * while it is enabled. Damage comes from collisions, fire and direct calls. SetDamage knocks the
 * character down or plays a hit reaction. At zero health it ends the game for the
 * player-controlled character, or turns an AI into a ragdoll that drops money and is destroyed
 * after ten seconds. Health listeners are notified after every damage call on an object that has a
 * ThirdPersonCharacter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharLife : MonoBehaviour, IFire {
    public static List<Transform> listChars = new List<Transform>();
    public Transform money;

    float fireResistance = 0;

    public event System.Action<float, float> OnHealthChanged;

    /// <summary>
    /// Reuses the first slot that reads as null before appending, so entries for destroyed
    /// characters do not pile up in the list.
    /// </summary>
    void OnEnable () {
        bool addet = false;
        for (int i = 0; i < listChars.Count; i++) {
            if(listChars[i] == null) {
                listChars[i] = transform;
                addet = true;
                break;
            }
        }
        if (!addet) {
            listChars.Add(transform);
        }
    }

    void OnDisable () {
        if (listChars.Contains(transform)) {
            listChars.Remove(transform);
        }
    }

    float maxLife = 100;
    public float MaxLife {
        get {
            return maxLife;
        }
    }
    public float lifes = 10;

    public float maxFireResistance = 50;
    public float MaxFireResistance { get { return maxFireResistance; } }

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

    void Start () {
        transform.SetParent(null);
        RenewFireResistance();
    }
    
    void OnCollisionEnter (Collision c) {
        foreach (ContactPoint contact in c.contacts) {
            float v = 0;
            if (contact.otherCollider.transform.root.GetComponent<Rigidbody>()) {
                v = contact.otherCollider.transform.root.GetComponent<Rigidbody>().velocity.magnitude * contact.otherCollider.transform.root.GetComponent<Rigidbody>().mass / 1000;
            }
            else
                v = GetComponent<Rigidbody>().velocity.magnitude / 2;
            // Impacts of 5 or less are ignored; a 1000 kg body moving at 4 m/s gives 4 and does
            // nothing.
            if(v > 5)
                SetDamage(v);
            return;
        }
    }

    public void SetDamage (float v, float knockDownProbability = 1) {
        if (!GetComponent<ThirdPersonCharacter>())
            return;
        // With the default probability of 1 a hit knocks the character down; lower values give
        // that chance, and otherwise only the hit animation plays.
        if(Random.value < knockDownProbability) {
            GetComponent<ThirdPersonCharacter>().SetIsStandable(false);
        }
        else {
            GetComponent<Animator>().SetTrigger("ResivePunch");
        }
        lifes -= v;
        if (GetComponent<AIChar>()) {
            GetComponent<AIChar>().FigthingOn();
        }

        if (lifes <= 0) {
            GetComponent<ThirdPersonCharacter>().SetIsStandable(false);
            bool isPlayer = false;
            if (GetComponent<ThirdPersonUserControl>() && GetComponent<ThirdPersonUserControl>().enabled) {
                isPlayer = true;
            }
            else if (GetComponent<AttakeOnPlayer>()) {
                // Experience is granted only for a non-player character that has AttakeOnPlayer.
                CharParameters.inst.AddExp(100);
            }

            if (!isPlayer) {
                GetComponent<Collider>().enabled = false;
                Destroy(GetComponent<AIChar>());
                Destroy(GetComponent<ThirdPersonUserControl>());
                Destroy(GetComponent<ThirdPersonCharacter>());
                GetComponent<Animator>().enabled = false;
                Destroy(GetComponent<Rigidbody>());
                if (GetComponentInChildren<RagdollEnabler>()) {
                    GetComponentInChildren<RagdollEnabler>().ActivateRagdoll();
                }
                GetComponent<ThirdPersonCharacter>().SetIsStandable(false);
            }

            if (isPlayer) {
                GameMenu.Instance.OnEnd(false, 0, 0, WinnerPrize.EMPTY);
                // The handler restores health, scaled from the stored maximum, when a replay
                // succeeds; each player death adds another handler.
                GameMenu.Instance.OnReplaySuccess += delegate
                {
                    lifes = CharParameters.inst.Max_health * 100;
                };
                
            }
            else {
                Destroy(gameObject, 10);
                if (money) {
                    Instantiate(money, transform.position + Vector3.up, new Quaternion());
                }
                if (GetComponent<AttakeOnPlayer>()) {
                    Dostizhenia.inst.KilledPeople++;
                }
            }
        }

        if (OnHealthChanged != null)
            OnHealthChanged.Invoke(lifes, maxLife);
    }

    /// <summary>
    /// Fire damage first drains the resistance pool, which can go negative; only once the pool is
    /// at or below zero does damage reach health, with knockdown probability 1.
    /// </summary>
    public void DealFireDamage(float damage)
    {
        if (FireResistance > 0)
        {
            FireResistance -= damage;
        }
        else {
            SetDamage(damage, 1);
        }
    }

    public void RenewFireResistance()
    {
        FireResistance = MaxFireResistance;
    }
}
