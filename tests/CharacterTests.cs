/*
 * Scene tests for characters in two classes: CharacterTests drives AIChar walkers and fighters and
 * checks where they go, whom they attack and how their kicks, shots and stamina behave.
 * HealthTests checks damage, ragdolls, an enemy's death and the player's death and replay. Each
 * test builds its scene from Ground, Player, Character, Menu and Live, then advances it with Run
 * or PlayerLoop.Frame and asserts on the result.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CharacterTests : SceneTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PedestrianWandersOnlyToPointsOnTheMainTerrain(bool mainTerrain)
    {
        Ground(mainTerrain);
        Live(Player(new Vector3(0, 1, -200)).gameObject);
        GameObject walker = Live(Character(new Vector3(0, 1, 0), null, typeof(AIChar)));
        Run(3);
        // Assert.Equal covers both cases: on the main terrain the walker must have gone past z 0.5
        // within 3 s, and otherwise it must not have.
        Assert.Equal(mainTerrain, walker.transform.position.z > 0.5f);
    }

    [Fact]
    public void PedestrianNearAFighterJoinsTheFightAndItPicksTheNearest()
    {
        Ground();
        Live(Player(new Vector3(0, 1, -200)).gameObject);
        AIChar fighter = Live(Character(new Vector3(0, 1, 0), typeof(Knife), typeof(AIChar))).GetComponent<AIChar>();
        AIChar near = Live(Character(new Vector3(3, 1, 0), typeof(Knife), typeof(AIChar))).GetComponent<AIChar>();
        Live(Character(new Vector3(-6, 1, 0), null, typeof(AIChar)));
        Run(0.1f);
        fighter.FigthingOn();
        Run(1.1f);
        Assert.True(near.Fighting_mode_ai);
        // The armed walker 3 units away joins the fight and becomes the target, not the unarmed
        // one 6 units away.
        Assert.Equal(near.transform, fighter.target_for_attake);
    }

    [Fact]
    public void MeleeFighterCyclesTheKickHandAndRangedFighterTogglesFiring()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 1, 0));
        player.GetComponent<CharLife>().lifes = 1000;
        Live(player.gameObject);
        AIChar melee = Live(Character(new Vector3(0.8f, 1, 0), typeof(Knife), typeof(AIChar))).GetComponent<AIChar>();
        GameObject dummy = Character(new Vector3(20, 1, 8));
        dummy.GetComponent<CharLife>().lifes = 1000;
        Live(dummy);
        AIChar ranged = Character(new Vector3(20, 1, 0), typeof(Pistol), typeof(AIChar)).GetComponent<AIChar>();
        ranged.rangedWeapon = true;
        // The dummy stands 8 units from this fighter, inside its stop distance of 10.
        ranged.stopDistance = 10;
        Live(ranged.gameObject);
        melee.SetAttakedTarged(player.transform);
        ranged.SetAttakedTarged(dummy.transform);
        Animator hand = melee.GetComponent<Animator>();
        Weapon gun = ranged.GetComponent<ThirdPersonCharacter>().currentWeapon;
        gun.staminaConsuming = 0;
        int kicks = 0, toggles = 0;
        bool wasKick = false, wasShooting = false;
        for (int i = 0; i < 1250; i++)
        {
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Every frame stills the player and puts the melee fighter back: 5 units from the
            // player for the first 500 frames, 0.8 after that.
            melee.transform.position = new Vector3(i < 500 ? 5 : 0.8f, 1, 0);
            PlayerLoop.Frame();
            // Counts the rising edges of KickHand and every change of shooting; 24 or 25 changes
            // in 1250 frames is about one every 50 frames.
            if (hand.GetBool("KickHand") && !wasKick) kicks++;
            if (gun.shooting != wasShooting) toggles++;
            wasKick = hand.GetBool("KickHand");
            wasShooting = gun.shooting;
        }
        Assert.InRange(kicks, 2, 3);
        Assert.InRange(toggles, 24, 25);
        Assert.True(player.clf.lifes < 1000);
    }

    [Fact]
    public void FighterWithoutStaminaStandsStill()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 1, 5));
        Live(player.gameObject);
        AIChar fighter = Live(Character(new Vector3(0, 1, 0), typeof(Knife), typeof(AIChar))).GetComponent<AIChar>();
        fighter.SetAttakedTarged(player.transform);
        Run(0.1f);
        ThirdPersonCharacter tpc = fighter.GetComponent<ThirdPersonCharacter>();
        // Recovery is zeroed along with the stamina, so during the next second the stamina cannot
        // refill and the fighter must neither move nor kick.
        tpc.staminaRecovery = 0;
        tpc.staminaParam = 0;
        Run(1);
        Assert.Equal(Vector3.zero, fighter.GetComponent<Rigidbody>().velocity);
        Assert.False(fighter.GetComponent<Animator>().GetBool("KickHand"));
    }

    [Fact]
    public void EnemyGoesForThePlayerAndHurtsIt()
    {
        Ground();
        CharParameters player = Player(new Vector3(0, 2, 0));
        Live(player.gameObject);
        Live(Character(new Vector3(-3, 1, 0), typeof(Knife), typeof(AIChar), typeof(AttakeOnPlayer)));
        for (int i = 0; i < 300; i++)
        {
            // The player starts at height 2 and must rest at 1 by frame 50; it gets a zero Move
            // every frame while the enemy comes from 3 units away.
            if (i == 50) Assert.Equal(1, player.transform.position.y, 2);
            player.tpc.Move(Vector3.zero, false, false);
            PlayerLoop.Frame();
        }
        Assert.True(player.clf.lifes <= 80);
    }
}

public class HealthTests : SceneTest
{
    [Fact]
    public void HitTakesLifesAndKnocksDownUntilTheCharacterStandsUp()
    {
        RagdollHelper helper = Live(Character(new Vector3(0, 1, 0), null, typeof(RagdollHelper))).GetComponent<RagdollHelper>();
        Run(0.1f);
        helper.GetComponent<CharLife>().SetDamage(30);
        // 70 after 30 damage means the character started with 100; the ragdoll is on at once, with
        // no frame between, and must be off again within 4 s.
        Assert.Equal(70, helper.GetComponent<CharLife>().lifes);
        Assert.True(helper.ragdolled);
        Run(4);
        Assert.False(helper.ragdolled);
    }

    [Fact]
    public void EnemyDeathRagdollsDropsMoneyGivesExperienceAndRemovesTheBody()
    {
        Menu();
        CharParameters player = Player(new Vector3(0, 1, -50));
        Live(player.gameObject);
        GameObject enemy = Character(new Vector3(0, 1, 0), null, typeof(AIChar), typeof(AttakeOnPlayer), typeof(RagdollHelper));
        enemy.GetComponent<CharLife>().money = Prefab<Transform>("money", typeof(Renderer));
        // A ragdoll bone under a RagdollEnabler child of the enemy, kinematic and with its
        // collider off until the death below.
        GameObject bone = Make(Vector3.zero, Make(Vector3.zero, enemy.transform, typeof(RagdollEnabler)).transform, typeof(Collider), typeof(Rigidbody));
        bone.GetComponent<Rigidbody>().isKinematic = true;
        bone.GetComponent<Collider>().enabled = false;
        Live(enemy);
        Run(0.1f);
        enemy.GetComponent<CharLife>().SetDamage(200);
        Run(0.1f);
        Assert.True(enemy.GetComponent<RagdollHelper>().ragdolled);
        Assert.False(bone.GetComponent<Rigidbody>().isKinematic);
        Assert.True(bone.GetComponent<Collider>().enabled);
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Assert.Null(enemy.GetComponent<AIChar>());
        Assert.NotNull(Find<Renderer>());
        // After 200 damage the body must ragdoll and lose its AIChar and its own collider,
        // something with a Renderer must appear, and the kill counts an Expirence of 100 and one
        // KilledPeople.
        Assert.Equal(100, player.Expirence);
        Assert.Equal(1, Dostizhenia.inst.KilledPeople);
        Run(10);
        Assert.True(enemy == null);
    }

    [Fact]
    public void PlayerDeathEndsTheGameAndReplayGivesBackItsLifes()
    {
        Ground();
        Menu();
        CharParameters player = Player(new Vector3(0, 1, 0));
        player.Max_health = 2;
        Live(player.gameObject);
        Run(0.1f);
        for (int i = 0; i < 3; i++)
        {
            // Three hits of 150, 450 in all, more than the 200 lifes the replay restores, so hits
            // keep landing after death and must still leave a single dialog.
            player.clf.SetDamage(150);
            PlayerLoop.Frame();
        }
        GTADialogWindow dialog = Assert.Single(Object.FindObjectsOfType<GTADialogWindow>());
        Assert.Equal("Вы проиграли", dialog.titleText.text);
        Assert.True(AppInfo.Instance.Pause && !dialog.discardButton.gameObject.activeSelf);
        Run(4);
        player.tpc.Move(Vector3.right, false, false);
        // Four seconds in, a move to the right must still give no velocity while the dialog is
        // open.
        Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
        dialog.acceptButton.onClick.Invoke();
        Assert.Equal(200, player.clf.lifes);
        Run(3.1f);
        Assert.Null(Find<GTADialogWindow>());
        player.tpc.Move(Vector3.right, false, false);
        // Once the dialog has gone, the same move must give a speed of 5 along x.
        Assert.Equal(5, player.GetComponent<Rigidbody>().velocity.x);
    }
}
