// The host's part: what the game's scene and prefabs would hold, then a short run of the scripts.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Builds the scene by hand and wires the references an editor would set. It then drives the player
/// for up to 1500 frames and prints its state once every 50.
/// </summary>
static class Program
{
    // Roots are built inactive, so that Awake runs once the whole object is there.
    static GameObject Make(string name, Transform parent, Vector3 position, Vector3 scale, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        // Components go on after SetParent, so a child's components join a hierarchy that is
        // already inactive and wake only with its root.
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    static GameObject Prefab(string path, params Type[] types)
    {
        // The prefab root stays inactive and is registered with Resources under its path, so
        // Resources.Load of that path finds it.
        GameObject go = Make(path, null, Vector3.zero, Vector3.one, types);
        Resources.Add(path, go);
        return go;
    }

    static GameObject Character(string name, Vector3 position, Type weapon, params Type[] types)
    {
        // types must include Rigidbody and ThirdPersonCharacter, or the GetComponent lines below
        // fail with a null reference.
        GameObject go = Make(name, null, position, new Vector3(0.6f, 1, 0.6f), types);
        go.GetComponent<Rigidbody>().mass = 1000;
        GameObject hand = Make(weapon.Name, go.transform, Vector3.zero, Vector3.one, typeof(AudioSource), weapon);
        // Setting currentWeapon here keeps ThirdPersonCharacter.Start from searching the children
        // for a Weapon.
        go.GetComponent<ThirdPersonCharacter>().currentWeapon = hand.GetComponent<Weapon>();
        return go;
    }

    static void Main()
    {
        // A fixed seed makes every run draw the same random numbers, so the printed log repeats.
        UnityEngine.Random.InitState(7);
        Make("Ground", null, new Vector3(0, 0, 0), new Vector3(400, 0.2f, 400), typeof(Collider), typeof(MainTerrain)).SetActive(true);

        Transform blood = Prefab("Blood").transform, sparks = Prefab("Sparks").transform;
        // The dialog is wired inside its own prefab, so a copy's button and text fields point at
        // the copy's own children.
        GameObject dialog = Prefab("GTADialogWindow", typeof(GTADialogWindow));
        GTADialogWindow window = dialog.GetComponent<GTADialogWindow>();
        window.acceptButton = Make("Accept", dialog.transform, Vector3.zero, Vector3.one, typeof(Button)).GetComponent<Button>();
        window.discardButton = Make("Discard", dialog.transform, Vector3.zero, Vector3.one, typeof(Button)).GetComponent<Button>();
        window.titleText = Make("Title", dialog.transform, Vector3.zero, Vector3.one, typeof(Text)).GetComponent<Text>();
        window.descrText = Make("Descr", dialog.transform, Vector3.zero, Vector3.one, typeof(Text)).GetComponent<Text>();
        window.goldText = Make("Gold", dialog.transform, Vector3.zero, Vector3.one, typeof(Text)).GetComponent<Text>();
        window.expText = Make("Exp", dialog.transform, Vector3.zero, Vector3.one, typeof(Text)).GetComponent<Text>();

        GameObject player = Character("Player", new Vector3(0, 1, 0), typeof(Pistol), typeof(Collider), typeof(Rigidbody), typeof(Animator),
            typeof(Inventory), typeof(CharLife), typeof(ThirdPersonCharacter), typeof(ThirdPersonUserControl), typeof(CharParameters));
        CharParameters stats = player.GetComponent<CharParameters>();
        // Lifes are Max_health × 100, so 2 matches the 200 set below.
        stats.Max_health = 2;
        stats.InventarDEgal = 1;
        // With an empty magazine and 30 rounds in stock, Reload asks for maxWeaponAmmo 7 − 0 = 7,
        // and the stock drops by what is taken.
        stats.InventarPatronsPistol = 30;
        CharLife playerLife = player.GetComponent<CharLife>();
        playerLife.lifes = 200;
        Pistol pistol = (Pistol)player.GetComponent<ThirdPersonCharacter>().currentWeapon;
        pistol.weaponID = Weapon.WeaponID.pistol;
        pistol.damage = 34;
        pistol.range = 50;
        pistol.maxWeaponAmmo = 7;
        pistol.reloadingTime = 1;
        // Each OnStaminaConsuming takes 0.05 from stamina. Stamina starts at Max_stamina 1 and
        // regains 0.1 a second.
        pistol.staminaConsuming = 0.05f;
        pistol.blood = blood;
        pistol.sparks = sparks;
        pistol.fire = Make("Flash", pistol.transform, Vector3.zero, Vector3.one).transform;
        pistol.fireSpot = Make("FireSpot", pistol.transform, new Vector3(0, 0, 0.3f), Vector3.one).transform;
        pistol.fireSpot.localRotation = Quaternion.Euler(0, 90, 0);

        // The enemy starts 8 units behind the player and has no CharParameters, so
        // ThirdPersonCharacter uses 1 for its speed, stamina and strength.
        GameObject enemy = Character("Enemy", new Vector3(-8, 1, 0), typeof(Knife), typeof(Collider), typeof(Rigidbody), typeof(Animator),
            typeof(Inventory), typeof(CharLife), typeof(ThirdPersonCharacter), typeof(AIChar), typeof(AttakeOnPlayer));
        CharLife enemyLife = enemy.GetComponent<CharLife>();
        enemyLife.lifes = 100;
        enemyLife.money = Prefab("Money").transform;
        Knife knife = (Knife)enemy.GetComponent<ThirdPersonCharacter>().currentWeapon;
        knife.weaponID = Weapon.WeaponID.knife;
        knife.damage = 20;
        knife.range = 1.5f;
        knife.staminaConsuming = 0.1f;

        // Walking at 0.6 × runSpeed 5 = 3 units a second, the player reaches x = 45 in about 15 s.
        GameObject quest = Make("Quest", null, new Vector3(45, 1, 0), Vector3.one, typeof(BaseQuest));
        BaseQuest baseQuest = quest.GetComponent<BaseQuest>();
        baseQuest.time = 40;
        baseQuest.gold = 500;
        // If these 200 XP are the player's first, AddExp lifts Level from 0 to 1 (threshold 100)
        // and stops short of 300.
        baseQuest.xp = 200;
        GameObject zone = Make("Zone", quest.transform, Vector3.zero, new Vector3(6, 3, 6), typeof(Collider), typeof(HoldThePos));
        zone.GetComponent<Collider>().isTrigger = true;
        zone.GetComponent<HoldThePos>().time = 1;

        GameObject hud = Make("HUD", null, Vector3.zero, Vector3.one, typeof(Canvas), typeof(GTAQuestSystem), typeof(GameMenu), typeof(Dostizhenia));
        hud.GetComponent<GameMenu>().userPanel = hud;
        Text money = Make("Money", hud.transform, Vector3.zero, Vector3.one, typeof(Text), typeof(TextCurMoney)).GetComponent<Text>();
        Text ammo = Make("Ammo", hud.transform, Vector3.zero, Vector3.one, typeof(Text), typeof(CurKnifeCount)).GetComponent<Text>();
        ammo.GetComponent<CurKnifeCount>().type = "gun";
        // Its enabled flag and text are printed each second as the XP just added.
        Text added = Make("AddedExp", hud.transform, Vector3.zero, Vector3.one, typeof(Text), typeof(ShowAddedExp)).GetComponent<Text>();
        GameObject camera = Make("Camera", null, Vector3.zero, Vector3.one, typeof(Camera), typeof(CameraFollowChar));
        camera.GetComponent<CameraFollowChar>().target = player.transform;

        string result = "running";
        // The handler runs on either result and ends the loop below by changing result.
        GTAQuestSystem.OnQuestCompleted += won => result = won ? "completed" : "failed";
        // The HUD wakes first and sets GTAQuestSystem.inst and Dostizhenia.inst. The player wakes
        // before the enemy, whose AttakeOnPlayer reads CharParameters.inst.
        foreach (GameObject root in new[] { hud, camera, player, enemy, quest }) root.SetActive(true);

        ThirdPersonCharacter input = player.GetComponent<ThirdPersonCharacter>();
        // At 50 frames a second, 1500 frames give at most 30 s.
        for (int frame = 1; frame <= 1500 && result == "running"; frame++)
        {
            // The player walks on, and from the sixth second turns round once a second to shoot at whatever follows it.
            if (frame % 50 == 0 && frame > 300 && enemy)
            {
                // With the enemy 8 units behind on x, the move is −0.08, so the player turns to
                // face it and creeps 0.4 units a second toward it. Once the enemy is destroyed,
                // the check above fails and the player only walks.
                input.Move((enemy.transform.position - player.transform.position) * 0.01f, false, false);
                // Attake clears reloading, and StopAttake in the same frame ends the attack it
                // began.
                input.Attake();
                input.StopAttake();
            }
            else
                input.Move(Vector3.right * 0.6f, false, false);
            PlayerLoop.Frame();
            // Every 50th frame prints one line, one per second of game time.
            if (frame % 50 == 0)
                Console.WriteLine("{0,2} s: player {1,3} lifes, enemy {2,3} lifes, kills {3}, XP {4} ({5}), level {6}, money {7}, rounds {8}, quest {9}",
                    frame / 50, playerLife.lifes, enemyLife.lifes, Dostizhenia.inst.KilledPeople, stats.Expirence, added.enabled ? added.text : "", stats.Level,
                    money.text, ammo.text, result);
        }
        Console.WriteLine("Quest {0}: XP {1}, level {2}, money {3}", result, stats.Expirence, stats.Level, stats.Money);
    }
}
