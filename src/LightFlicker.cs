/*
 * Each frame while flicker is set, varies the Light's intensity between baseIntensity minus
 * flickerIntensity and baseIntensity.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    float baseIntensity;
    Light lightComp;
    public bool flicker = true;
    public float flickerIntensity = 0.5f;

    private void Awake()
    {
        lightComp = gameObject.GetComponent<Light>();
        baseIntensity = lightComp.intensity;
    }

    void Update()
    {
        if (flicker)
        {
            // A new random x each frame makes successive samples unrelated.
            float randomPerlinNoise = Mathf.PerlinNoise(Random.Range(0.0f, 1000.0f), Time.time);
            lightComp.intensity = Mathf.Lerp(baseIntensity - flickerIntensity, baseIntensity, randomPerlinNoise);
        }
    }
}
