/*
 * Keeps a capped set of AI traffic cars around the main camera and acts once per tick. Each tick
 * tests one waypoint and spawns a car there if the point lies in a ring ahead of the camera and
 * links to exactly one next point. It then tests one spawned car and drops it if it was destroyed
 * or is too far away. Both cursors wrap around, so the waypoints and the cars are swept over
 * successive ticks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarGenerator : MonoBehaviour {
    public Transform[] cars;
    float tt1;
    CarWayPoint[] otmetki; //список всех контрольных точек на карте
    int i_otm; //номер текущей обрабатываемой точки

    int i_car; //номер текущей обрабатываемой машинки
    [SerializeField]
    int limit = 7;
    [SerializeField]
    float spawnDistance = 100;

    List<Transform> carsList = new List<Transform>();

    float tick_time = 0.02f;

    void Start () {
        otmetki = FindObjectsOfType<CarWayPoint>();
        foreach(CarWayPoint o in otmetki) {
            // Only the Renderer is destroyed, so the waypoints stay in the scene as invisible
            // markers.
            Destroy(o.GetComponent<Renderer>());
        }
    }

    void Update () {
        tt1 += Time.deltaTime;
        if(tt1 < tick_time) {
            return; //раз в 20 мсек выполняемся
        }

        if(Camera.main == null) return;
        
        tt1 = 0;
        if(carsList.Count < limit) {

            if(i_otm >= otmetki.Length) {
                i_otm = 0;
            }
            
            //Когда контрольная точка находится в определённом радиусе, и когда она - стартовая - в неё можно добавлять машинки к общему трафику
            if(Vector3.Distance(otmetki[i_otm].transform.position, Camera.main.transform.position) < spawnDistance && 
                Vector3.Distance(otmetki[i_otm].transform.position, Camera.main.transform.position) > spawnDistance / 2 && 
                otmetki[i_otm].list_otm.Count == 1) {

                // The normalized local z is the cosine of the angle from the camera's forward
                // axis, so 0.4 keeps points within about 66 degrees ahead; a point directly to the
                // side gives 0.
                if(Camera.main.transform.InverseTransformPoint(otmetki[i_otm].transform.position).normalized.z > 0.4f) {
                    AddCar(otmetki[i_otm].transform);
                }
            }
            i_otm++;


        }

        if (carsList.Count > 0) {
            if(i_car >= carsList.Count) {
                i_car = 0;
            }
            if(carsList[i_car] == null) {
                carsList.RemoveAt(i_car);
            }
            else if(Vector3.Distance(carsList[i_car].position, Camera.main.transform.position) > spawnDistance * 1.5f) {
                Destroy(carsList[i_car].gameObject);
                carsList.RemoveAt(i_car);
            }
            i_car++;

        }
    }

    void AddCar (Transform otmetka) {
        RaycastHit hit;
        // The car is placed on ground found within five units below the waypoint; without a hit
        // nothing spawns here.
        if (Physics.Raycast(otmetka.position, Vector3.down, out hit, 5)) {
            Transform aiCar = Instantiate(cars[Random.Range(0, cars.Length)], hit.point, otmetka.rotation);
            aiCar.LookAt(otmetka.GetComponent<CarWayPoint>().list_otm[0].transform.position);
            RCC_AICarController RCCcom = aiCar.gameObject.GetComponent<RCC_AICarController>();
            if (!RCCcom) {
                RCCcom = aiCar.gameObject.AddComponent<RCC_AICarController>();
            }
            RCCcom.SetTarget(otmetka.GetComponent<CarWayPoint>().GetNext().transform);
            RCCcom.limitSpeed = true;
            RCCcom.maximumSpeed = 60;
            RCCcom.nextWaypointPassRadius = 1;
            aiCar.GetComponent<Rigidbody>().velocity = aiCar.forward * 10;
            carsList.Add(aiCar);
            // A negative timer delays the next tick to about 70 ms after a spawn instead of 20 ms.
            tt1 = -0.05f;
        }
    }

 }
