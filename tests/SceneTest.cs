/*
 * Shared scaffolding for the scene tests. It builds game objects, prefab templates, characters,
 * the ground and the menu by hand, and drives time through PlayerLoop. Objects are assembled
 * inactive with Make, wired up, and only then woken with Live, so components find their fields
 * already set when they start. Prefab registers an inactive template with Resources under a path.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds what a scene and its prefabs would hold; every test starts from an empty scene and one random seed.
public abstract class SceneTest
{
    /// <summary>
    /// Runs before each test, because xUnit builds a new instance per test.
    /// </summary>
    protected SceneTest()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(1);
    }

    // A root is built inactive: Live wakes it once it is whole, as a scene load does.
    protected static GameObject Make(Vector3 position, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject("Object");
        // Only roots are deactivated. A child follows its parent's active state, so it wakes
        // together with its parent.
        if (parent == null) go.SetActive(false);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    protected static GameObject Live(GameObject go)
    {
        go.SetActive(true);
        return go;
    }

    protected static T Prefab<T>(string path, params Type[] types) where T : Component
    {
        GameObject go = Make(Vector3.zero, null, types);
        // The template is never made live, so it stays inactive as the source registered under
        // path. With no types given, T can still be Transform, which every object has.
        Resources.Add(path, go);
        return go.GetComponent<T>();
    }

    // A plane at height 0.5, where a unit box at height 1 stands.
    protected static GameObject Ground(bool mainTerrain = true)
    {
        GameObject ground = Make(new Vector3(0, 0.5f, 0), null, typeof(Collider));
        // A zero y scale flattens the collider into a 400 by 400 plane.
        ground.transform.localScale = new Vector3(400, 0, 400);
        if (mainTerrain) ground.AddComponent<MainTerrain>();
        return Live(ground);
    }

    // A character stands at height 1 (on the ground) in a box 0.6 wide; its weapon is in the hand at its centre.
    protected static GameObject Character(Vector3 position, Type weapon = null, params Type[] types)
    {
        // Every character gets the same physics, animation, inventory, life and movement
        // components before any extra types are added.
        GameObject go = Make(position, null, typeof(Collider), typeof(Rigidbody), typeof(Animator), typeof(Inventory), typeof(CharLife), typeof(ThirdPersonCharacter));
        foreach (Type t in types) go.AddComponent(t);
        go.transform.localScale = new Vector3(0.6f, 1, 0.6f);
        // Mass 1000 and 100 lives are defaults that tests may override, as Target in the weapon
        // tests does.
        go.GetComponent<Rigidbody>().mass = 1000;
        go.GetComponent<CharLife>().lifes = 100;
        if (weapon == null) return go;
        // The weapon is a child of the character. It gets a 1.5 range, 10 damage, 0.1 stamina per
        // use, a 5-round magazine, and 0.1 s reload and shot intervals.
        Weapon w = (Weapon)Make(Vector3.zero, go.transform, typeof(AudioSource), weapon).GetComponent(weapon);
        w.range = 1.5f;
        w.damage = 10;
        w.staminaConsuming = 0.1f;
        w.maxWeaponAmmo = 5;
        w.reloadingTime = 0.1f;
        w.shootingFrequency = 0.1f;
        if (w is RangedWeapon r)
        {
            // Ranged weapons replace the 1.5 range with 50 and get empty child transforms for fire
            // and fireSpot; fireSpot is turned 90 degrees about y.
            r.range = 50;
            r.fire = Make(Vector3.zero, w.transform).transform;
            r.fireSpot = Make(Vector3.zero, w.transform).transform;
            r.fireSpot.localRotation = Quaternion.Euler(0, 90, 0);
            // The blood and sparks templates are registered again for each ranged character.
            r.blood = Prefab<Transform>("blood");
            r.sparks = Prefab<Transform>("sparks");
        }
        go.GetComponent<ThirdPersonCharacter>().currentWeapon = w;
        return go;
    }

    protected static CharParameters Player(Vector3 position, Type weapon = null)
    {
        return Character(position, weapon, typeof(ThirdPersonUserControl), typeof(CharParameters)).GetComponent<CharParameters>();
    }

    protected static GameMenu Menu()
    {
        // The dialog template gets two buttons and four texts as children and itself stays
        // inactive. Then the menu root, which holds the quest system, is made live.
        GTADialogWindow dialog = Prefab<GTADialogWindow>("GTADialogWindow", typeof(GTADialogWindow));
        dialog.acceptButton = Make(Vector3.zero, dialog.transform, typeof(Button)).GetComponent<Button>();
        dialog.discardButton = Make(Vector3.zero, dialog.transform, typeof(Button)).GetComponent<Button>();
        dialog.titleText = Make(Vector3.zero, dialog.transform, typeof(Text)).GetComponent<Text>();
        dialog.descrText = Make(Vector3.zero, dialog.transform, typeof(Text)).GetComponent<Text>();
        dialog.goldText = Make(Vector3.zero, dialog.transform, typeof(Text)).GetComponent<Text>();
        dialog.expText = Make(Vector3.zero, dialog.transform, typeof(Text)).GetComponent<Text>();
        return Live(Make(Vector3.zero, null, typeof(GameMenu), typeof(Dostizhenia), typeof(GTAQuestSystem))).GetComponent<GameMenu>();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void Run(float seconds)
    {
        // Time passes only through PlayerLoop, so each test decides exactly how many simulated
        // seconds go by between its checks.
        PlayerLoop.Run(seconds);
    }
}
