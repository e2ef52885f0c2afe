/*
 * Weapon tests for melee swings, pistol firing and reloading, a rocket explosion, a thrown molotov
 * and enemy guns. Each test arms a player or shooter through SceneTest.Character and places heavy
 * targets with many lives. It lets start-up run, triggers Attake, and then checks lives, ammo and
 * stamina after set spans of simulated time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class WeaponTests : SceneTest
{
    /// <summary>
    /// Targets get 1000 lives and a mass of a million, so hits can be read from their lives and
    /// pushes barely move them.
    /// </summary>
    static GameObject Target(Vector3 position)
    {
        GameObject target = Character(position);
        target.GetComponent<CharLife>().lifes = 1000;
        target.GetComponent<Rigidbody>().mass = 1e6f;
        return Live(target);
    }

    [Theory]
    [InlineData(typeof(Knife), 1.5f, 980, 0.9f)]
    [InlineData(typeof(Knife), 2.5f, 1000, 0.9f)]
    [InlineData(typeof(Fist), 1.5f, 1000, 1f)]
    public void SwingHurtsTheCharacterAheadByDamageTimesStrength(System.Type weapon, float distance, float lifes, float stamina)
    {
        CharParameters player = Player(new Vector3(0, 1, 0), weapon);
        // Strength 2 doubles the knife's 10 damage. At 1.5 ahead, inside its 1.5 range, the target
        // drops to 980; at 2.5 it is missed. A knife swing costs 0.1 stamina hit or miss, leaving
        // 0.9, while the fist leaves both lives and stamina untouched.
        player.Max_strangth = 2;
        Live(player.gameObject);
        CharLife target = Target(new Vector3(0, 1, distance)).GetComponent<CharLife>();
        Run(0.1f);
        player.tpc.Attake(1);
        Assert.Equal(lifes, target.lifes);
        Assert.Equal(stamina, player.tpc.staminaParam, 3);
    }

    [Fact]
    public void GunFiresRoundsReloadsFromTheStockAndStopsWhenItIsEmpty()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 1, 0), typeof(Pistol));
        // The 7 rounds in stock fill the 5-round magazine on the first Attake, leaving 2 in stock.
        player.InventarPatronsPistol = 7;
        player.GetComponent<ThirdPersonCharacter>().currentWeapon.weaponID = Weapon.WeaponID.pistol;
        Live(player.gameObject);
        CharLife target = Target(new Vector3(0, 1, 5)).GetComponent<CharLife>();
        Run(0.1f);
        player.tpc.Attake();
        Weapon gun = player.tpc.currentWeapon;
        Assert.Equal(5, gun.WeaponAmmo);
        Assert.Equal(2, player.InventarPatronsPistol);
        // After 0.35 s two shots of 10 have hit, leaving the magazine at 3 and the target at 980.
        // Over 2 more seconds all 7 rounds are spent for 70 damage in total, reaching 930, and the
        // empty gun stays reloading.
        Run(0.35f);
        Assert.Equal(3, gun.WeaponAmmo);
        Assert.Equal(980, target.lifes);
        Run(2);
        Assert.Equal(930, target.lifes);
        Assert.Equal(0, player.InventarPatronsPistol);
        Assert.True(gun.reloading);
        Assert.True(player.tpc.staminaParam < 0.6f);
        player.Money = 100;
        // Buying a 10-round pack restocks the gun. Without a new Attake nothing more is fired;
        // after one the gun fires again and draws from the new stock.
        GameObject shop = Make(Vector3.zero, null, typeof(Button), typeof(Image), typeof(ShopBuyKnife));
        shop.GetComponent<ShopBuyKnife>().tovarName = "ammo_gun_10";
        Live(shop).GetComponent<Button>().onClick.Invoke();
        Run(1);
        Assert.Equal(930, target.lifes);
        player.tpc.Attake();
        Run(1);
        Assert.True(target.lifes < 930 && player.InventarPatronsPistol < 10);
    }

    [Fact]
    public void RocketExplosionHurtsCharactersByDistanceAndCarsFourTimesThat()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 1, 0), typeof(RocketGun));
        RocketGun gun = (RocketGun)player.GetComponent<ThirdPersonCharacter>().currentWeapon;
        ExplosionDamage explosion = Prefab<ExplosionDamage>("explosion", typeof(ExplosionDamage));
        // Explosion range 5 and damage 100. The target is 4 ahead and the car is at (2, 1, 4). The
        // expected values are 1000 minus 100 / 0.3 for the target and 500 minus 400 / 2.0224 for
        // the car, whose numerator is four times the damage.
        explosion.explosionRange = 5;
        explosion.explosionDamage = 100;
        gun.explosion = explosion.transform;
        Live(player.gameObject);
        CharLife target = Target(new Vector3(0, 1, 4)).GetComponent<CharLife>();
        CarLife car = Live(Make(new Vector3(2, 1, 4), null, typeof(Collider), typeof(CarLife))).GetComponent<CarLife>();
        Run(0.1f);
        gun.WeaponAmmo = 1;
        player.tpc.Attake(1);
        Assert.Equal(1000 - 100 / 0.3f, target.lifes, 1);
        Assert.Equal(500 - 400 / 2.0224f, car.Lifes, 1);
        Assert.Equal(0, gun.WeaponAmmo);
    }

    [Fact]
    public void ThrownBottleBreaksIntoFireThatWearsDownResistanceHurtsSpreadsOnceAndDies()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 1, 0), typeof(MolotovCocktail));
        player.InventarMolotov = 1;
        MolotovCocktail molotov = (MolotovCocktail)player.GetComponent<ThirdPersonCharacter>().currentWeapon;
        // The bottle is held 0.6 ahead and launched along (1, 0.5, 0) at speed 5, 0.1 s after the
        // throw starts.
        molotov.weaponID = Weapon.WeaponID.molotov;
        molotov.transform.localPosition = new Vector3(0, 0, 0.6f);
        molotov.itemMesh = Make(Vector3.zero, molotov.transform).gameObject;
        molotov.missileDirection = new Vector3(1, 0.5f, 0);
        molotov.missileVelocityMagnitude = 5;
        molotov.throwingTimeOffset = 0.1f;
        MolotovBottle bottle = Prefab<MolotovBottle>("bottle", typeof(Collider), typeof(AudioSource), typeof(MolotovBottle));
        bottle.transform.localScale = Vector3.one * 0.2f;
        // The fire template's collider is a trigger and its body is kinematic; each fire does 1
        // damage and lasts 3 s.
        Fire fire = Prefab<Fire>("fire", typeof(Collider), typeof(Fire));
        fire.GetComponent<Collider>().isTrigger = true;
        fire.GetComponent<Rigidbody>().isKinematic = true;
        fire.damage = 1;
        fire.lifeTime = 3;
        bottle.firePrefab = fire.gameObject;
        molotov.itemPrefab = bottle.gameObject;
        Live(player.gameObject);
        GameObject target = Target(new Vector3(0.6f, 1, 4));
        CharLife life = target.GetComponent<CharLife>();
        Run(0.1f);
        player.tpc.Attake();
        // By 0.9 s the only molotov is spent, the bottle has broken and a single fire burns more
        // than 3 units ahead. The target's lives are intact, but its fire resistance has dropped
        // into the range 1 to 49.
        Run(0.9f);
        Assert.Equal(0, player.InventarMolotov);
        Assert.Null(Find<MolotovBottle>());
        Assert.True(Assert.Single(Object.FindObjectsOfType<Fire>()).transform.position.z > 3);
        Assert.Equal(1000, life.lifes);
        Assert.InRange(life.FireResistance, 1, 49);
        // A second later the target is hurt and holds exactly one fire child. After 4 more seconds
        // all fires have died out.
        Run(1);
        Assert.True(life.lifes < 1000);
        Assert.Single(target.GetComponentsInChildren<Fire>());
        Run(4);
        Assert.Empty(Object.FindObjectsOfType<Fire>());
    }

    [Fact]
    public void EnemyGunsFireWhileTheHandIsRaisedAndTheShotgunUsesTheStock()
    {
        Ground();
        // The player stands 20 units back with one shotgun round, which the enemy shotgun is
        // expected to use up.
        CharParameters player = Player(new Vector3(0, 1, -20));
        player.InventarPatronsShotgun = 1;
        Live(player.gameObject);
        Text patrons = Live(Make(Vector3.zero, null, typeof(Text), typeof(PatronsText))).GetComponent<Text>();
        CharLife[] targets = { Target(new Vector3(0, 1, 5)).GetComponent<CharLife>(), Target(new Vector3(3, 1, 3)).GetComponent<CharLife>() };
        ThirdPersonCharacter[] shooters = new ThirdPersonCharacter[2];
        System.Type[] guns = { typeof(EnemyPistol), typeof(ShotGunController) };
        for (int i = 0; i < 2; i++)
        {
            // Shooter 0 at the origin faces target 0 at (0, 1, 5), and shooter 1 at (3, 1, 0)
            // faces target 1 at (3, 1, 3). Each gun is turned 90 degrees about y and gets empty
            // child transforms for fire, sparks and blood through reflection.
            GameObject shooter = Character(new Vector3(3 * i, 1, 0));
            GameObject gun = Make(Vector3.zero, shooter.transform, typeof(AudioSource), guns[i]);
            gun.transform.localRotation = Quaternion.Euler(0, 90, 0);
            foreach (string field in new[] { "fire", "sparks", "blood" })
                guns[i].GetField(field).SetValue(gun.GetComponent(guns[i]), Make(Vector3.zero, gun.transform).transform);
            shooters[i] = Live(shooter).GetComponent<ThirdPersonCharacter>();
        }
        // A second without a raised hand causes no damage.
        Run(1);
        Assert.Equal(1000, targets[0].lifes);
        // With hands raised for 1.1 s, each target loses 150, the player's shotgun round is spent
        // and the patrons text reads 0. Lowering the hands stops the firing.
        foreach (ThirdPersonCharacter s in shooters) s.Attake(1);
        Run(1.1f);
        Assert.Equal(850, targets[0].lifes);
        Assert.Equal(850, targets[1].lifes);
        Assert.Equal(0, player.InventarPatronsShotgun);
        Assert.Equal("0", patrons.text);
        foreach (ThirdPersonCharacter s in shooters) s.Attake(0);
        Run(1);
        Assert.Equal(850, targets[0].lifes);
    }
}
