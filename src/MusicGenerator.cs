/*
 * Crossfades two exposed mixer parameters, ActionVolume and NoActionVolume, according to cur_temp.
 * Both start at -80 dB. Each frame the wanted layer rises toward 0 first, and only once it reaches
 * 0 does the other fall toward -80. Set assigns the temperature directly, and Space toggles it.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicGenerator : MonoBehaviour {
    public AudioMixerGroup action;
    public AudioMixerGroup no_action;
    private float cur_temp;
    private float target_temp;
    private float speed_change = 0.1f;

	// Use this for initialization
	void Start () {
        action.audioMixer.SetFloat("ActionVolume", -80f );
        action.audioMixer.SetFloat("NoActionVolume", -80f);
    }
	
	// Update is called once per frame
	void Update () {
        float vol_action;
        float vol_no_action;
        // Values below 0.2 select the calm layer.
        if (cur_temp < 0.2f) {
            action.audioMixer.GetFloat("ActionVolume", out vol_action);
            action.audioMixer.GetFloat("NoActionVolume", out vol_no_action);
            if (vol_no_action < 0) {
                // Step is 80 × deltaTime × 0.1, about 8 dB per second, so a full fade from -80 to
                // 0 takes roughly ten seconds.
                action.audioMixer.SetFloat("NoActionVolume", vol_no_action + 80f * Time.deltaTime * speed_change);
            } else if (vol_action > -80) {
                action.audioMixer.SetFloat("ActionVolume", vol_action - 80f * Time.deltaTime * speed_change);
            }
        } else {
            action.audioMixer.GetFloat("NoActionVolume", out vol_no_action);
            action.audioMixer.GetFloat("ActionVolume", out vol_action);
            if (vol_action < 0) {
                action.audioMixer.SetFloat("ActionVolume", vol_action + 80f * Time.deltaTime * speed_change);
            } else if (vol_no_action > -80) {
                action.audioMixer.SetFloat("NoActionVolume", vol_no_action - 80f * Time.deltaTime * speed_change);
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Compares with exactly 0, so any nonzero value from Set becomes 0.
            if (cur_temp == 0) {
                cur_temp = 1;
            } else {
                cur_temp = 0;
            }
        }
	}

    public void Set(float temp) {
        cur_temp = target_temp = temp;
    }
}
