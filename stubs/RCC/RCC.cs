// Stand-in for Realistic Car Controller, a vehicle-physics plug-in: it keeps what it is told and drives nothing.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool sleepingRigid;
    public bool AIController;
    public bool engineRunning;
    public float steerInput;
    public float gasInput;

    public void KillOrStartEngine() { engineRunning = !engineRunning; }

    public IEnumerator StartEngine()
    {
        yield return null;
        engineRunning = true;
    }
}

public class RCC_AICarController : MonoBehaviour
{
    public Transform target;
    public bool limitSpeed;
    public float maximumSpeed;
    public float nextWaypointPassRadius;

    public void SetTarget(Transform t) { target = t; }
}

public class RCC_Camera : MonoBehaviour
{
    public static RCC_Camera Instance;
    public GameObject playerCar;

    void Awake() { Instance = this; }

    public void SetPlayerCar(GameObject car) { playerCar = car; }
}

public class RCC_MobileButtons : MonoBehaviour
{
    public RCC_CarControllerV3[] vehicles;

    public void GetVehicles() { vehicles = FindObjectsOfType<RCC_CarControllerV3>(); }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 currentCarController;
}
