using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour {
    public GameObject firePrefab;
    private AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Any collision spawns fire at the bottle's position and removes the bottle.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab, transform.position, Quaternion.identity);
        // The bottle is destroyed at once, so its clip plays from a source of its own.
        AudioSource.PlayClipAtPoint(audioSource.clip, transform.position);
        Destroy(gameObject);
    }
}
