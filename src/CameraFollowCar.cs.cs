/*
 * Smoothly trails a target rigidbody from behind and above during physics steps. Its smoothed
 * position and velocity chase the target's real ones, and the horizontal travel direction decides
 * which side is "behind". SetTarget or Start seeds the direction and position so the first frame
 * does not sweep in from the origin. Nothing moves while target is unset.
 */
using UnityEngine;


public class CameraFollowCar : MonoBehaviour
{
	public float dist = 8f;	
	public Rigidbody target;
    private Vector3 v_norm;
    private Vector3 def_p;
	private Vector3 look_pos = Vector3.zero;
    private Vector3 look_vel = Vector3.zero;
    public float camera_speed_kof = 2;
    public bool fixet_to_target;
    /// <summary>
    /// Static handle to the most recent instance, assigned in Awake.
    /// </summary>
    public static CameraFollowCar Inst;
    void screenShoote()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.CaptureScreenshot(Application.persistentDataPath + "/screen" + Random.Range(0, 11111).ToString() + ".png");
            Invoke("screenShoote", 5f);
        }
    }
    void Awake()
    {
        Inst = this;
    }
    
	void Start () 
	{
		v_norm = Vector3.forward;
		if(target)
        {
            
			v_norm = target.transform.forward;
            look_pos = target.transform.position;
        }
	}

    /// <summary>
    /// Re-seeds direction and smoothed position from the new target; t must be non-null.
    /// </summary>
    public void SetTarget(Rigidbody t)
    {
        target = t;
        v_norm = target.transform.forward;
        look_pos = target.transform.position;
    }

    void FixedUpdate () 
	{
		
        if(!target)
        {
            return;
        }
        // Exponential smoothing: each step closes kof × deltaTime of the gap. Inside FixedUpdate
        // deltaTime is the fixed step, so with kof 2 and a 0.02 step, 4% of the gap closes each
        // step.
        look_vel += (target.velocity - look_vel) * camera_speed_kof * Time.deltaTime;
        look_pos += (target.transform.position - look_pos) * camera_speed_kof * Time.deltaTime;
        
        // A zero horizontal velocity would normalize to zero, so the direction is kept and slowly
        // rotated instead.
        if(look_vel.magnitude > 0.1f && (look_vel.x != 0 || look_vel.z != 0))
        {
            v_norm = new Vector3(look_vel.normalized.x, 0, look_vel.normalized.z).normalized;
        }
        else
        {
            // Orbits at 5 degrees per second around Y while nearly stationary.
            v_norm = Quaternion.Euler(0, 5 * Time.deltaTime, 0) * v_norm;
        }
        // With dist 8 the camera sits 8 units behind and 3.2 above, shifted ahead by look_vel /
        // kof.
        transform.position = look_pos + look_vel / camera_speed_kof - v_norm * dist + Vector3.up * dist/2.5f;
        transform.LookAt(look_pos + look_vel);
        // Overrides the velocity-led look point to aim straight at the target.
        if(fixet_to_target)
        {
            transform.LookAt(target.transform.position);
        }
	}
}
