/*
 * Scene tests for the inventory and the quest system. Each test builds characters, menus and quest
 * objects with the SceneTest helpers, wakes them with Live, advances simulated time with Run, and
 * then checks counts, labels and quest outcomes. The quest tests share one nullable result that a
 * handler on GTAQuestSystem.OnQuestCompleted fills in: null means no outcome has been reported
 * yet, true means a win and false means a loss.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : SceneTest
{
    [Fact]
    public void NextWeaponSkipsWhatIsNotOwnedAndWrapsAndBulletsArePerWeapon()
    {
        // Every weapon ID from noWeapon through molotov gets a registered prefab, so the inventory
        // can resolve any ID the test asks for.
        WeaponAsset asset = ScriptableObject.CreateInstance<WeaponAsset>();
        for (Weapon.WeaponID id = Weapon.WeaponID.noWeapon; id <= Weapon.WeaponID.molotov; id++)
        {
            Weapon w = Prefab<Weapon>(id.ToString(), typeof(Weapon));
            w.weaponID = id;
            asset.weapons.Add(w);
        }
        // The asset is registered before Live is called on the player below, so it is already in
        // Resources when the player wakes.
        Resources.Add("WeaponAsset", asset);
        CharParameters player = Player(Vector3.zero);
        // Only the knife and the shotgun are owned, so NextWeapon is expected to step noWeapon,
        // knife, shotgun and then wrap back to noWeapon, skipping every weapon not owned.
        player.InventarKnife = 1;
        player.InventarShotgun = 1;
        player.InventarPatronsPistol = 3;
        Live(player.gameObject);
        Inventory inventory = player.GetComponent<Inventory>();
        Assert.Equal(Weapon.WeaponID.knife, inventory.NextWeapon(Weapon.WeaponID.noWeapon).weaponID);
        Assert.Equal(Weapon.WeaponID.shotgun, inventory.NextWeapon(Weapon.WeaponID.knife).weaponID);
        Assert.Equal(Weapon.WeaponID.noWeapon, inventory.NextWeapon(Weapon.WeaponID.shotgun).weaponID);
        Assert.Equal(Weapon.WeaponID.rocketgun, inventory.GiveWeapon(Weapon.WeaponID.rocketgun).weaponID);
        // A request for 5 pistol rounds against a stock of 3 yields only 3.
        Assert.Equal(3, inventory.TakeBullets(Weapon.WeaponID.pistol, 5));
        inventory.AddBullets(Weapon.WeaponID.pistol, 4);
        inventory.AddBullets(Weapon.WeaponID.knife, 4);
        inventory.AddBullets(Weapon.WeaponID.molotov, 2);
        // The expected 7 is the starting 3 plus the 4 added. Adding rounds to the knife changes
        // neither the pistol count nor the molotov count, and the molotov holds only its own 2.
        Assert.Equal(7, player.InventarPatronsPistol);
        Assert.Equal(2, player.InventarMolotov);
        // With no rocket stock the player gets nothing back, while the AIChar character below
        // receives the full 5 it asks for.
        Assert.Equal(0, inventory.TakeBullets(Weapon.WeaponID.rocketgun, 5));
        Inventory ai = Live(Character(Vector3.one, null, typeof(AIChar))).GetComponent<Inventory>();
        Assert.Equal(5, ai.TakeBullets(Weapon.WeaponID.rocketgun, 5));
    }

    [Fact]
    public void QuestItemsChangeTheirLabelAndTheViewSortsByNumber()
    {
        // The slot template is an Image with a Text child, and the view later reads that Text for
        // each item's count.
        Image slot = Prefab<Image>("slot", typeof(Image));
        Make(Vector3.zero, slot.transform, typeof(Text));
        GameObject bag = Live(Make(Vector3.zero, null, typeof(InventoryQuestItems), typeof(InventoryView)));
        InventoryQuestItems items = bag.GetComponent<InventoryQuestItems>();
        items.goEmpty = slot.gameObject;
        Sprite key = new Sprite();
        // Items 1 to 3 start with counts 2, 4 and 6. Each item object is moved under the bag so
        // the view treats them as its children.
        for (int id = 1; id <= 3; id++)
        {
            items.AddItem(id, key, id * 2);
            items.listItems[id - 1].goItem.transform.SetParent(bag.transform);
        }
        // The unknown ID 42 must be ignored by both ChangeCount and RemoveItem. That leaves item 1
        // at 9, item 2 removed (count 0) and two items in the list.
        items.ChangeCount(1, 9);
        items.ChangeCount(42, 1);
        items.RemoveItem(2);
        items.RemoveItem(42);
        Assert.Equal(9, items.GetCountFromItem(1));
        Assert.Equal(0, items.GetCountFromItem(2));
        Assert.Equal(2, items.listItems.Count);
        Assert.Equal(key, items.listItems[0].goItem.GetComponent<Image>().sprite);
        // With sorting on, after a short run the children are expected in descending count order:
        // item 1 with 9, then item 3 with 6.
        bag.GetComponent<InventoryView>().sorting = true;
        Run(0.2f);
        Assert.Equal(2, bag.transform.childCount);
        Assert.Equal("9", bag.transform.GetChild(0).GetComponentInChildren<Text>().text);
        Assert.Equal("6", bag.transform.GetChild(1).GetComponentInChildren<Text>().text);
    }
}

public class QuestTests : SceneTest
{
    /// <summary>
    /// Set by the completion handler; null until a quest reports. xUnit builds a fresh instance for
    /// each test, so every test starts at null.
    /// </summary>
    bool? result;

    BaseQuest Quest(float time)
    {
        // The handler is subscribed before the quest exists. The quest is built inactive at (0, 1,
        // 10), and the caller decides when it goes live.
        GTAQuestSystem.OnQuestCompleted += won => result = won;
        BaseQuest quest = Make(new Vector3(0, 1, 10), null, typeof(BaseQuest)).GetComponent<BaseQuest>();
        quest.time = time;
        return quest;
    }

    [Fact]
    public void TimedQuestFailsWhenItsTimeRunsOut()
    {
        // Menu creates the live object that holds GTAQuestSystem.
        Menu();
        BaseQuest quest = Live(Quest(1).gameObject).GetComponent<BaseQuest>();
        // With a 1 second limit nothing is reported at 0.9 s. By 1.1 s the quest has failed and
        // its object is destroyed, which Unity's overloaded == shows as null.
        Run(0.9f);
        Assert.Null(result);
        Run(0.2f);
        Assert.False(result);
        Assert.True(quest == null);
    }

    [Fact]
    public void HoldingTheZoneCompletesTheQuestWithGoldExperienceAndTheComic()
    {
        Ground();
        GameMenu menu = Menu();
        // The user panel is a plain object without a RectTransform, so the first RectTransform
        // found under it later is the comic that was shown.
        menu.userPanel = Live(Make(Vector3.zero, null));
        GameObject comic = new GameObject("comic", typeof(RectTransform));
        // The comic template stays inactive and is registered as the comic resource.
        comic.SetActive(false);
        Resources.Add("comic", comic);
        CharParameters player = Player(new Vector3(0, 1, 0));
        Live(player.gameObject);
        BaseQuest quest = Quest(0);
        quest.gold = 50;
        quest.xp = 150;
        quest.endingComix = comic.transform;
        // The zone sits at the quest's local origin, so in world space it is at (0, 1, 10), away
        // from the player at the origin.
        GameObject zone = Make(Vector3.zero, quest.transform, typeof(Collider), typeof(HoldThePos));
        zone.GetComponent<Collider>().isTrigger = true;
        zone.GetComponent<HoldThePos>().time = 0.5f;
        Live(quest.gameObject);
        // Trace of the hold: 0.3 s inside, 0.1 s outside, then 0.4 s inside gives no result even
        // though 0.7 s were spent inside in total, so leaving restarts the 0.5 s count. Another
        // 0.2 s makes 0.6 s unbroken and completes the quest.
        Run(0.1f);
        player.transform.position = zone.transform.position;
        Run(0.3f);
        player.transform.position = Vector3.zero;
        Run(0.1f);
        player.transform.position = zone.transform.position;
        Run(0.4f);
        Assert.Null(result);
        Run(0.2f);
        Assert.True(result);
        // Gold 50 and experience 150 are credited, and the player's level is expected to read 1.
        Assert.Equal(50, player.Money);
        Assert.Equal(150, player.Expirence);
        Assert.Equal(1, player.Level);
        RectTransform shown = menu.userPanel.GetComponentInChildren<RectTransform>();
        // The shown comic is expected to have a zero offsetMax. One more short run later, the
        // quest object is gone.
        Assert.Equal(Vector2.zero, shown.offsetMax);
        Run(0.1f);
        Assert.True(quest == null);
    }

    [Fact]
    public void BurntFlameObjectCompletesTheQuestAndMarkedObjectsGo()
    {
        Menu();
        Live(Player(Vector3.zero).gameObject);
        BaseQuest quest = Quest(0);
        quest.gold = 50;
        // The FlameObject is a child of the quest. Two fire hits complete the quest at once,
        // before any further Run.
        FlameObject flame = Make(Vector3.zero, quest.transform, typeof(FlameObject)).GetComponent<FlameObject>();
        GameObject marked = Live(Make(Vector3.zero, null, typeof(IsQuestCompleteThenDestroyGO)));
        Live(quest.gameObject);
        Run(0.1f);
        flame.DealFireDamage(1);
        flame.DealFireDamage(1);
        Assert.True(result);
        Assert.Equal(50, CharParameters.inst.Money);
        // One short run later, both the object marked with IsQuestCompleteThenDestroyGO and the
        // flame are destroyed.
        Run(0.1f);
        Assert.True(marked == null && flame == null);
    }

    [Fact]
    public void DeathOfAGuardedCharacterFailsTheQuest()
    {
        Menu();
        // The player is placed 50 units from the guarded character.
        Live(Player(new Vector3(0, 1, -50)).gameObject);
        Live(Quest(0).gameObject);
        CharLife guarded = Live(Character(new Vector3(0, 1, 0), null, typeof(IsDieThenQuestFail))).GetComponent<CharLife>();
        Run(0.1f);
        Assert.Null(result);
        // 200 damage against 100 lives kills the guarded character, and the failure is reported
        // within the next 0.1 s.
        guarded.SetDamage(200);
        Run(0.1f);
        Assert.False(result);
    }
}
