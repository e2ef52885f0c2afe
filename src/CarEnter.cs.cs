/*
 * Switches the player between walking and driving the car passed to SetTarget, which must be set
 * before OnClick. Whether RCC_Camera is enabled serves as the "in car" flag, so each click flips
 * the controller objects, cameras, character visibility and car control state together. Listeners
 * receive the character's CharLife and the car's CarLife through OnGetInTheCar or OnGetOutTheCar.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CarEnterBtn : MonoBehaviour 
{
	public GameObject carController;
	public GameObject charController;
    /// <summary>
    /// Concrete subclass of the two-argument UnityEvent, so the events can be declared as fields
    /// and have listeners added.
    /// </summary>
    public class EventCar : UnityEngine.Events.UnityEvent<CharLife, CarLife> { }
    public EventCar OnGetInTheCar = new EventCar();
    public EventCar OnGetOutTheCar = new EventCar();

    private Transform target;
    public static CarEnterBtn inst;

    public Transform GetTargetCar()
    {
        return target;
    }
    
    /// <summary>
    /// Starts on foot: car controls hidden, character controls shown.
    /// </summary>
    void Start()
	{
        inst = this;
        carController.SetActive(false);
		charController.SetActive(true);
	}
    public void OnClick()
    {
        // An enabled RCC camera means the player is driving, so this branch exits the car.
        if (RCC_Camera.Instance.enabled)
		{
			carController.SetActive(false);
			charController.SetActive(true);
			
            RCC_Camera.Instance.enabled = false;
			RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = true;

			RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.gameObject.SetActive(true);
			// Reappears 2 units to the car's right.
			RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.position = target.position + target.right * 2;

            var controller = target.GetComponent<RCC_CarControllerV3>();

            // Shuts the car down and zeroes its inputs so it does not keep driving without a
            // player.
            if (controller)
            {
                controller.KillOrStartEngine();
                controller.canControl = false;
                controller.sleepingRigid = true;
                controller.steerInput = 0f;
                controller.gasInput = 0f;
            }

            OnGetOutTheCar.Invoke(CharParameters.inst.GetComponent<CharLife>(), target.GetComponent<CarLife>());
            // Above speed 10, the character's child rigidbodies get the car's velocity added
            // regardless of mass, and SetIsStandable(false) is applied.
            if (target.GetComponent<Rigidbody>().velocity.magnitude > 10)
            {
                CharParameters.inst.GetComponent<ThirdPersonCharacter>().SetIsStandable(false);
                Rigidbody[] rgs = CharParameters.inst.GetComponentsInChildren<Rigidbody>();
                for (int i = 0; i < rgs.Length; i++)
                    rgs[i].AddForce(target.GetComponent<Rigidbody>().velocity, ForceMode.VelocityChange);
            }
		}
		else
		{
			// Entering: hides the character root and hands the camera, engine and UI inputs to the
			// car.
			charController.SetActive(false);
			carController.SetActive(true);

            RCC_Camera.Instance.enabled = true;
            RCC_Camera.Instance.SetPlayerCar(target.gameObject);
			RCC_Camera.Instance.GetComponent<CameraFollowChar>().enabled = false;
		
			RCC_Camera.Instance.GetComponent<CameraFollowChar>().target.transform.root.gameObject.SetActive(false);
            var controller = target.GetComponent<RCC_CarControllerV3>();
            if (controller)
            {
                controller.StartCoroutine(controller.StartEngine());
                controller.canControl = true;
                controller.sleepingRigid = false;

                // Refreshes the mobile buttons and points the dashboard at this controller so
                // input reaches it.
                FindObjectOfType<RCC_MobileButtons>().GetVehicles();
                FindObjectOfType<RCC_DashboardInputs>().currentCarController = controller;
            }
            var aiController = target.GetComponent<RCC_AICarController>();
            // Removes AI driving so only player input steers; its leftover inputs are zeroed.
            if (aiController)
            {
                Destroy(aiController);
                controller.AIController = false;
                controller.steerInput = 0f;
                controller.gasInput = 0f;
            }

            OnGetInTheCar.Invoke(CharParameters.inst.GetComponent<CharLife>(), target.GetComponent<CarLife>());
        }

    }


    public void SetTarget(Transform t)
    {
        target = t;
    }


}
