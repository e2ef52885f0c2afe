/*
 * Drives a non-player character on each physics step through its ThirdPersonCharacter. It stands
 * still until CharParameters.inst comes within 20 units, and rests while stamina is below 0.1.
 * Otherwise it steers toward target_pos, where Vector3.zero means no destination. Once per
 * interval it makes a decision. In combat it alternates melee strikes with pauses, or toggles
 * ranged fire, and picks the nearest character from CharLife.listChars. Outside combat it joins
 * any fighting AIChar within 50 units, or wanders to terrain points found by GetWayPoint.
 */
using UnityEngine;


public class AIChar : MonoBehaviour
{
    private const float pauseBetweenAtacke = 3f;

    public bool rangedWeapon;
    public float stopDistance;
    public bool isStay;

    /// <summary>
    /// Decision period in seconds: t1 accumulates fixedDeltaTime and the decision block runs when
    /// it reaches this value.
    /// </summary>
    private float interval = 1;
    private float t1;
    private Vector3 target_pos;

    public bool fighting_mode_ai;
    public Transform target_for_attake;

    private float speed = 0.3f;
    private float new_target_dist = 25;
    private bool attacking;
    private Transform person;

    public UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character { get; private set; }
    
    public bool Fighting_mode_ai { get { return fighting_mode_ai; } }

    void Start()
    {
        speed = 0.3f;
        character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        target_pos = Vector3.zero;
        // A random start offset spreads the first decision tick of each character over the
        // interval.
        t1 = interval * Random.value;
        person = CharParameters.inst.transform;
    }

    public void SetAttakedTarged(Transform t)
    {
        target_for_attake = t;
        FigthingOn();
    }


    /// <summary>
    /// Entering combat raises speed from the wandering 0.3 to 1 and re-randomizes the tick offset.
    /// </summary>
    public void FigthingOn()
    {
        fighting_mode_ai = true;
        t1 = interval * Random.value;
        speed = 1;
    }


    public void SetTarget(Transform t)
    {
        target_pos = t.position;
    }

    public void SetTarget(Vector3 t)
    {
        target_pos =t;
    }
	
    /// <summary>
    /// The sign of this counter encodes the melee phase: positive means striking and counting down,
    /// non-positive means resting and counting up. With interval 1 the values run 3→2→1→0, reset to
    /// -3, giving three strike ticks. They then run -3→-2→-1→0→1, reset to 3, giving four rest
    /// ticks.
    /// </summary>
    float timeBetweenAtacke=pauseBetweenAtacke;

    void FixedUpdate()
    {

        if (isStay)
        {
            if(Vector3.Distance(person.position,transform.position)<=20)
            {
                isStay = false;
            }
            character.Move(Vector3.zero, false, false);
            return;
        }
        // Low stamina halts movement and cancels any attack before the combat logic can run.
        if (character.staminaParam < 0.1f)
        {
            character.Move(Vector3.zero, false, false);
            character.Attake(0);
            return;
        }
        if (fighting_mode_ai) //Боевой режим ИИ
        {
            if (target_for_attake == null)
                target_pos = Vector3.zero;
            else
                target_pos = target_for_attake.position;

            // A target without a Rigidbody is dropped, but target_pos already took its position
            // this step.
            if (target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() == null)
            {
                target_for_attake = null;
            }
        }

        if (target_pos != Vector3.zero)
        {
			// Height is removed so steering stays horizontal.
			Vector3 m =  target_pos - transform.position;
			m.y=0;
			if(!rangedWeapon)
			{
            	if(m.magnitude<1)character.Move(m.normalized * speed/2, false, false);
				else character.Move(m.normalized * speed, false, false);
			}
			else
			{
				// Inside stopDistance the unnormalized offset is scaled, so the approach slows as
				// the gap shrinks: 2 units away at speed 1 gives a move of magnitude 0.5.
				if(m.magnitude<stopDistance)character.Move(new Vector3(m.x*speed/4,m.y*speed/4,m.z*speed/4), false, false);
				else character.Move(m.normalized * speed, false, false);
			}
        }
        else
        {
            character.Move(Vector3.zero, false, false);
        }

        t1 += Time.fixedDeltaTime;
        if (t1 < interval) return;
        t1 = 0;
        if (fighting_mode_ai) //Боевой режим ИИ
        {
			if(!rangedWeapon){
	            // A melee strike needs the target within 1 unit and still carrying a Rigidbody.
	            // Otherwise the counter drifts toward the rest phase.
	            if (Vector3.Distance(target_pos, transform.position) < 1 && target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() != null)
	            {
	                if (timeBetweenAtacke > 0)
	                {
	                    character.Attake(1);
	                    timeBetweenAtacke -= interval;
	                    if (timeBetweenAtacke <= 0) timeBetweenAtacke = -pauseBetweenAtacke;
	                }
	                else
	                {
	                    character.Attake(0);
	                    timeBetweenAtacke += interval;
	                    if (timeBetweenAtacke > 0) timeBetweenAtacke = pauseBetweenAtacke;
	                }
	            }
	            else
	            {
	                character.Attake(0);
	                timeBetweenAtacke += interval;
	                if (timeBetweenAtacke > 0) timeBetweenAtacke = pauseBetweenAtacke;
	            }
			}
			else
			{
				if (Vector3.Distance(target_pos, transform.position) < stopDistance && target_for_attake != null && target_for_attake.GetComponent<Rigidbody>() != null)
	            {
					// Fire flips on one tick and off the next, depending on the weapon's current
					// shooting state.
					if(!character.currentWeapon.shooting) character.Attake();
						else character.StopAttake();
	            }
			}
			
            if (target_for_attake == null) //Если цел для атаки не назначена
            {
                Vector3 p1 = transform.position;
                // Keeps the closest character within 100 units other than itself. The tr check
                // skips destroyed entries.
                foreach (Transform tr in CharLife.listChars)
                {
                    if (tr && Vector3.Distance(p1, tr.position) <= 100)//если цель ближе
                        if (tr != transform)
                        {
                            if (target_for_attake == null) target_for_attake = tr;
                            else if (Vector3.Distance(target_for_attake.position, transform.position) > Vector3.Distance(tr.position, transform.position))//если дальше то,
                            {
                                target_for_attake = tr;
                            }


                        }
                }

            }


        }
        else
        {
            if (target_for_attake == null)
            {
                Vector3 p1 = transform.position;
                foreach (Transform tr in CharLife.listChars)
                {
                    // A calm character enters combat when any fighting AIChar is within 50 units.
                    if (tr && Vector3.Distance(p1, tr.position) <= 50)//если цель ближе
                    {
                        AIChar ai = tr.GetComponent<AIChar>();
                        if (tr != transform && ai && ai.Fighting_mode_ai)
                        {
                            FigthingOn();
                        }
                    }
                }
            }



            // The arrival check includes height, so a waypoint is cleared only when it is within 1
            // unit in 3D.
            if ((target_pos - transform.position).magnitude < 1) target_pos = Vector3.zero;
            if (target_pos == Vector3.zero)
            {
                // Tries straight ahead at full distance, then up to ten random horizontal
                // directions at 20% to 100% of it. If all fail, target_pos stays zero and the
                // character stands until the next tick.
                target_pos = GetWayPoint(transform.forward, new_target_dist);


                int j = 0;
                while (target_pos == Vector3.zero && j < 10)
                {
                    j++;
                    target_pos = GetWayPoint(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized, new_target_dist * Random.Range(0.2f, 1f));
                }
            }
        }





    }




    /// <summary>
    /// Returns zero when anything lies within dist along dir from one unit above the feet.
    /// Otherwise it casts 2 units down from the far end and accepts the hit only if its root is the
    /// main terrain.
    /// </summary>
    Vector3 GetWayPoint(Vector3 dir, float dist = 10)
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up, dir, dist))
            return Vector3.zero;

        if (Physics.Raycast(transform.position + Vector3.up + dir * dist, Vector3.down, out hit, 2) && hit.collider.transform.root == MainTerrain.transformMainTerrain)
        {
            return hit.point;
        }
        return Vector3.zero;

    }


    /// <summary>
    /// FigthingOn overwrites any value set here with 1.
    /// </summary>
    public float SpeedCharacter
    {
        get { return speed; }
        set { speed = value; }
    }
}
