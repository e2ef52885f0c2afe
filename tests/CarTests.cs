/*
 * Scene tests for cars and street objects: each builds a small scene with Make and Live, advances
 * it with Run or PlayerLoop.Frame, then checks the resulting state. Rig fills the three fields
 * with the walking player, the enter button and the camera rig, and only the two tests that call
 * it use them. Car gives every car a Collider, Rigidbody and CarLife weighing 1000. The tests
 * cover getting in and out of a car, the chase camera, traffic from waypoints, waypoint links,
 * crash damage, the Gidrant joint and a water trigger.
 */
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.Effects;
using Xunit;

public class CarTests : SceneTest
{
    CharParameters player;
    CarEnterBtn button;
    RCC_Camera rccCamera;

    static GameObject Car(Vector3 position, params System.Type[] types)
    {
        GameObject car = Make(position, null, typeof(Collider), typeof(Rigidbody), typeof(CarLife));
        foreach (System.Type t in types) car.AddComponent(t);
        car.GetComponent<Rigidbody>().mass = 1000;
        return car;
    }

    // The walking player, the enter button with its two control panels and the camera rig.
    void Rig()
    {
        Ground();
        player = Player(new Vector3(0, 1, 0));
        player.gameObject.AddComponent<CarDetecting>();
        player.gameObject.AddComponent<RagdollHelper>();
        Live(player.gameObject);
        button = Make(Vector3.zero, null, typeof(CarEnterBtn)).GetComponent<CarEnterBtn>();
        button.carController = Live(Make(Vector3.zero, null));
        button.charController = Live(Make(Vector3.zero, null));
        Live(button.gameObject);
        GameObject camera = Make(Vector3.zero, null, typeof(Camera), typeof(RCC_Camera), typeof(CameraFollowChar), typeof(RCC_MobileButtons), typeof(RCC_DashboardInputs));
        rccCamera = camera.GetComponent<RCC_Camera>();
        // Starts disabled so that the first test can see a click on the enter button turn it on.
        rccCamera.enabled = false;
        camera.GetComponent<CameraFollowChar>().target = player.transform;
        Live(camera);
    }

    [Fact]
    public void EnterButtonShowsNearAStillCarAndHandsTheControlsOverAndBack()
    {
        Rig();
        GameObject car = Live(Car(new Vector3(1.5f, 1, 0), typeof(RCC_CarControllerV3), typeof(RCC_AICarController)));
        RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
        Run(0.1f);
        Assert.True(button.gameObject.activeSelf);
        // A speed of 2 must hide the button within one frame: it shows only beside a still car.
        car.GetComponent<Rigidbody>().velocity = Vector3.forward * 2;
        PlayerLoop.Frame();
        Assert.False(button.gameObject.activeSelf);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Puts the car back after that frame at speed 2, so the next check differs only by the
        // added QuestMoveToPoint.
        car.transform.position = new Vector3(1.5f, 1, 0);
        QuestMoveToPoint mark = car.AddComponent<QuestMoveToPoint>();
        PlayerLoop.Frame();
        Assert.False(button.gameObject.activeSelf);
        Object.Destroy(mark);
        Run(0.1f);
        Assert.True(button.gameObject.activeSelf);

        // The first click enters the car: the camera, panels, dashboard and mobile buttons switch
        // to this controller and AI control is off; 0.1 s later the engine runs and
        // RCC_AICarController is gone.
        button.OnClick();
        Assert.True(rccCamera.enabled);
        Assert.Equal(car, rccCamera.playerCar);
        Assert.False(rccCamera.GetComponent<CameraFollowChar>().enabled);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(button.carController.activeSelf && !button.charController.activeSelf);
        Assert.True(controller.canControl && !controller.AIController);
        Assert.Equal(controller, Find<RCC_DashboardInputs>().currentCarController);
        Assert.Contains(controller, Find<RCC_MobileButtons>().vehicles);
        Run(0.1f);
        Assert.True(controller.engineRunning);
        Assert.Null(car.GetComponent<RCC_AICarController>());

        button.OnClick();
        Assert.True(player.gameObject.activeSelf && !rccCamera.enabled);
        // (3.5, 1, 0) is the car's (1.5, 1, 0) moved 2 units along +x, its right side while it has
        // no rotation; leaving a still car must not ragdoll the player.
        Assert.Equal(new Vector3(3.5f, 1, 0), player.transform.position);
        Assert.False(controller.canControl || controller.engineRunning);
        Assert.False(player.GetComponent<RagdollHelper>().ragdolled);

        // The player gets back in while the car is still, and only then is it set moving at 20
        // along +x, so the next exit must ragdoll the player with the car's velocity.
        button.OnClick();
        car.GetComponent<Rigidbody>().velocity = Vector3.right * 20;
        button.OnClick();
        Assert.True(player.GetComponent<RagdollHelper>().ragdolled);
        Assert.Equal(Vector3.right * 20, player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void ChaseCameraTrailsItsTargetBehindAndAbove()
    {
        Ground();
        Rigidbody target = Live(Make(new Vector3(0, 1, 0), null, typeof(Collider), typeof(Rigidbody))).GetComponent<Rigidbody>();
        target.velocity = Vector3.right * 10;
        CameraFollowCar chase = Make(Vector3.zero, null, typeof(CameraFollowCar)).GetComponent<CameraFollowCar>();
        chase.target = target;
        Live(chase.gameObject);
        Run(4);
        Vector3 offset = chase.transform.position - target.transform.position;
        // Precision 0 and 1 round to whole units and tenths: about 8 behind the target, against
        // its motion, and 3.2 above; a dot above 0.9 keeps the view within about 26 degrees.
        Assert.Equal(-8, offset.x, 0);
        Assert.Equal(3.2f, offset.y, 1);
        Assert.True(Vector3.Dot(chase.transform.forward, -offset.normalized) > 0.9f);
    }

    static CarWayPoint Waypoint(Vector3 position, Transform parent = null)
    {
        return Live(Make(position, parent, typeof(CarWayPoint), typeof(Renderer))).GetComponent<CarWayPoint>();
    }

    [Fact]
    public void TrafficAppearsAtStartingWaypointsAheadUpToTheLimitAndGoesFarAway()
    {
        Ground(false);
        GameObject camera = Live(Make(new Vector3(0, 1, 0), null, typeof(Camera)));
        CarWayPoint next = Waypoint(new Vector3(0, 1, 90));
        // Four waypoints at x 0 link once to next at z 90; the fifth, at x 5, lists next twice.
        foreach (float z in new[] { 70f, 30f, -70f, 130f })
            Waypoint(new Vector3(0, 1, z)).list_otm.Add(next);
        Waypoint(new Vector3(5, 1, 70)).list_otm.AddRange(new[] { next, next });
        // The prefab holds only a Rigidbody, so the RCC_AICarController on each counted car does
        // not come from it.
        Rigidbody car = Prefab<Rigidbody>("car", typeof(Rigidbody));
        CarGenerator generator = Make(Vector3.zero, null, typeof(CarGenerator)).GetComponent<CarGenerator>();
        generator.cars = new[] { car.transform };
        Live(generator.gameObject);
        Run(2);
        RCC_AICarController[] traffic = Object.FindObjectsOfType<RCC_AICarController>();
        Assert.Equal(7, traffic.Length);
        // next was made with a Renderer like every waypoint, yet is expected to have lost it once
        // the scene runs.
        Assert.Null(next.GetComponent<Renderer>());
        foreach (RCC_AICarController ai in traffic)
        {
            Assert.Equal(next.transform, ai.target);
            Assert.Equal(0, ai.transform.position.x);
            Assert.InRange(ai.transform.position.z, 70, 91);
            Assert.True(ai.GetComponent<Rigidbody>().velocity.z > 9.9f);
        }
        // At z -300 the camera is at least 370 units from any car between z 70 and 91; a second
        // later no traffic may remain.
        camera.transform.position = new Vector3(0, 1, -300);
        Run(1);
        Assert.Empty(Object.FindObjectsOfType<RCC_AICarController>());
    }

    [Fact]
    public void WaypointGivesOneOfItsLinksAndClonesItselfAsTheNextStop()
    {
        Transform road = Live(Make(Vector3.zero, null)).transform;
        CarWayPoint a = Waypoint(new Vector3(1, 0, 2), road), b = Waypoint(Vector3.zero), c = Waypoint(Vector3.one);
        a.list_otm.AddRange(new[] { b, c });
        Assert.Contains(a.GetNext(), a.list_otm);
        // CloneWaypoint is private and looked up by name, so renaming it makes GetMethod return
        // null and this line throw.
        typeof(CarWayPoint).GetMethod("CloneWaypoint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(a, null);
        CarWayPoint clone = a.list_otm[2];
        Assert.Empty(clone.list_otm);
        Assert.Equal(3, a.list_otm.Count);
        Assert.Equal("Waypoint", clone.name);
        Assert.Equal(road, clone.transform.parent);
        Assert.Equal(a.transform.position, clone.transform.position);
    }

    [Fact]
    public void CollisionsDamageTheCarWhichBurnsExplodesAndEjectsThePlayer()
    {
        Rig();
        GameObject left = Live(Car(new Vector3(-1.5f, 1, 0), typeof(RCC_CarControllerV3)));
        Run(0.1f);
        button.OnClick();
        button.OnClick();
        left.GetComponent<CarLife>().SetDamage(500);
        player.transform.position = new Vector3(20, 1, 0);
        GameObject car = Car(new Vector3(21.5f, 1, 0), typeof(RCC_CarControllerV3));
        GameObject flames = Make(Vector3.zero, car.transform, typeof(ParticleSystemMultiplier));
        car.GetComponent<CarLife>().vzriv = Prefab<Transform>("boom", typeof(Light));
        Live(car);
        Run(1);
        button.OnClick();
        int outs = 0;
        // The listener is added after entering, so outs counts only exits from here on; the end
        // expects exactly one.
        button.OnGetOutTheCar.AddListener((c, l) => outs++);
        Assert.False(flames.activeSelf);
        // A truck 25 times heavier than the car, 3 units ahead along z and driving at 20 toward
        // it; within 0.2 s the hit must light the flames.
        GameObject truck = Live(Make(new Vector3(21.5f, 1, 3), null, typeof(Collider), typeof(Rigidbody)));
        truck.GetComponent<Rigidbody>().mass = 25000;
        truck.GetComponent<Rigidbody>().velocity = Vector3.forward * -20;
        float start = Time.time, ejected = 0;
        Run(0.2f);
        Assert.True(flames.activeSelf);
        // Runs one frame per pass until the car is gone or 11 s have passed; ejected keeps the
        // first time after start at which the player is active again, 0 until then.
        while (car != null && Time.time < start + 11)
        {
            PlayerLoop.Frame();
            if (ejected == 0 && player.gameObject.activeSelf) ejected = Time.time - start;
        }
        Assert.InRange(ejected, 9, 10);
        Assert.True(car == null && player.gameObject.activeSelf && outs == 1);
        Assert.NotNull(Find<Light>());
    }

    [Fact]
    public void HydrantKnockedOffItsJointStartsAFountainThatLiftsBodies()
    {
        Ground();
        GameObject hydrant = Make(new Vector3(0, 1, 0), null, typeof(Collider), typeof(Rigidbody), typeof(FixedJoint), typeof(Gidrant));
        // The joint must hold through 0.5 s at rest, then break within 0.3 s when a car of 1000
        // starts 3 units away at 10 along +x.
        hydrant.GetComponent<FixedJoint>().breakForce = 5000;
        hydrant.GetComponent<Gidrant>().fontan = Prefab<Transform>("fontan", typeof(FontanForce));
        Live(hydrant);
        GameObject car = Live(Car(new Vector3(-3, 1, 0)));
        Run(0.5f);
        Assert.NotNull(hydrant.GetComponent<Gidrant>());
        car.GetComponent<Rigidbody>().velocity = Vector3.right * 10;
        Run(0.3f);
        // Once the joint has broken, the Gidrant component is gone, a FontanForce object stands at
        // height 0.5 and the freed body moves upward.
        Assert.Null(hydrant.GetComponent<Gidrant>());
        Assert.Equal(0.5f, Find<FontanForce>().transform.position.y, 3);
        Assert.True(hydrant.GetComponent<Rigidbody>().velocity.y > 0);
    }

    [Fact]
    public void PlayerEnteringWaterDiesAndTheGameEnds()
    {
        Menu();
        CharParameters swimmer = Player(new Vector3(0, 1, 0));
        Live(swimmer.gameObject);
        GameObject water = Make(new Vector3(3, 1, 0), null, typeof(Collider), typeof(GameOverTrigger));
        water.GetComponent<Collider>().isTrigger = true;
        Live(water);
        // The water trigger is 3 units away, so 0.5 s standing still must open no dialog; moving
        // inside it must take all lifes and open the dialog within 0.1 s.
        Run(0.5f);
        Assert.Null(Find<GTADialogWindow>());
        swimmer.transform.position = water.transform.position;
        Run(0.1f);
        Assert.True(swimmer.clf.lifes <= 0);
        Assert.Equal("Вы проиграли", Find<GTADialogWindow>().titleText.text);
    }
}
