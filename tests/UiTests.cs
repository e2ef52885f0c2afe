/*
 * UI tests for dialogs, window ordering and Escape handling, HUD texts, stat editing, consumables,
 * the in-game shop, paid purchases and the VK popup. Each test builds its widgets with the
 * SceneTest helpers and wires their fields before calling Live. It clicks buttons by invoking
 * onClick directly and advances time with Run so that deferred work, such as destruction, can
 * finish. The VK test seeds VkApi with six users and one group, then captures Console output to
 * check the raw replies of the group and invite calls.
 */
using System;
using System.IO;
using com.playGenesis.VkUnityPlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    /// <summary>
    /// Creates a RectTransform panel under parent. The panel itself is active, so it shows and
    /// hides with its parent.
    /// </summary>
    static RectTransform Panel(Transform parent)
    {
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.SetParent(parent);
        return (RectTransform)panel.transform;
    }

    /// <summary>
    /// Make does not deactivate children, so these components wake as soon as their parent is live.
    /// </summary>
    static T Ui<T>(Transform parent, params Type[] types) where T : Component
    {
        return Make(Vector3.zero, parent, types).GetComponent<T>();
    }

    [Fact]
    public void DialogShowsItsTextsAndOnlyTheGivenButtonsThenCallsBackAndCloses()
    {
        Menu();
        bool discarded = false;
        // No accept callback is given, so only the discard button is expected to be active. Gold 5
        // and experience 7 appear as text.
        GTADialogWindow dialog = GTADialogWindow.Show("Title", "Text", 5, 7, null, () => discarded = true);
        Assert.Equal(new[] { "Title", "Text", "5", "7" }, new[] { dialog.titleText.text, dialog.descrText.text, dialog.goldText.text, dialog.expText.text });
        Assert.True(dialog.discardButton.gameObject.activeSelf && !dialog.acceptButton.gameObject.activeSelf);
        dialog.discardButton.onClick.Invoke();
        Assert.True(discarded);
        // After the callback the dialog closes; a short run lets Unity finish destroying it.
        Run(0.1f);
        Assert.Null(Find<GTADialogWindow>());
    }

    [Fact]
    public void WindowComesToTheFrontWhenEnabledAndEscapeClosesOnlyTheTopWindow()
    {
        Transform screen = Live(Make(Vector3.zero, null)).transform;
        // Both canvases are children of a live root, so each BaseWindow wakes on creation. The one
        // created later is expected on top.
        Canvas first = Ui<Canvas>(screen, typeof(BaseWindow)), second = Ui<Canvas>(screen, typeof(BaseWindow));
        Assert.True(second.sortingOrder > first.sortingOrder);
        // Re-enabling the first window raises its sorting order above the second and moves it to
        // the last sibling slot, index 1.
        first.gameObject.SetActive(false);
        first.gameObject.SetActive(true);
        Assert.True(first.sortingOrder > second.sortingOrder);
        Assert.Equal(first.transform, screen.GetChild(1));

        Menu();
        VkIntegrationUI popup = Make(Vector3.zero, null, typeof(Canvas), typeof(VkIntegrationUI)).GetComponent<VkIntegrationUI>();
        popup.mainWindow = Panel(popup.transform);
        popup.logoutWindow = Panel(popup.transform);
        Live(popup.gameObject);
        VkIntegrationUI.ShowStatic();
        Assert.Equal(VkIntegrationUI.VkIntegrationUIState.MAIN, popup.state);
        // With the dialog open over the popup, Escape must not close the popup.
        GTADialogWindow dialog = GTADialogWindow.Show("Title", "Text", 0, 0, () => { });
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(VkIntegrationUI.VkIntegrationUIState.MAIN, popup.state);
        dialog.acceptButton.onClick.Invoke();
        // Re-enabling the second window puts it on top, so the next Escape again leaves the popup
        // showing.
        second.gameObject.SetActive(false);
        second.gameObject.SetActive(true);
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(VkIntegrationUI.VkIntegrationUIState.MAIN, popup.state);
        // Once the second window is hidden, Escape closes the popup to NOVIS, and the time scale
        // is expected to be back at 1.
        second.gameObject.SetActive(false);
        Input.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.Equal(VkIntegrationUI.VkIntegrationUIState.NOVIS, popup.state);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HudShowsEachValueAndAddedExperienceHidesAfterASecond()
    {
        CharParameters player = Player(Vector3.zero);
        player.Money = 42;
        player.InventarAids = 3;
        player.Max_speed = 1.5f;
        Live(player.gameObject);
        Text added = Live(Make(Vector3.zero, null, typeof(Text), typeof(ShowAddedExp))).GetComponent<Text>();
        // 150 experience is expected to grant one skill point.
        player.AddExp(150);
        Assert.Equal(1, player.ExpirencePoints);
        GameObject hud = Make(Vector3.zero, null);
        // The order of this array sets the child order, which the expected text array below
        // follows. Index 8 is the CurKnifeCount that is switched to show aid kits.
        Type[] types = { typeof(TextCurMoney), typeof(TextCurLevel), typeof(TextCurExp), typeof(TextCurExpPoints), typeof(TextCurMaxHealth),
            typeof(TextCurMaxSpeed), typeof(TextCurMaxStamina), typeof(TextCurMaxStrangth), typeof(CurKnifeCount) };
        foreach (Type t in types) Ui<Text>(hud.transform, typeof(Text), t);
        hud.transform.GetChild(8).GetComponent<CurKnifeCount>().type = "aid";
        // The bar is an Image, not a Text, so it is not among the texts collected below.
        Image bar = Ui<Image>(hud.transform, typeof(Image), typeof(ImageCurExp));
        Live(hud);
        Run(0.1f);
        // Expected in order: money 42, level 1, experience 150 of 300, 1 point, health 10, speed
        // 1.5 shown as 15, stamina 10, strength 10 and 3 aid kits. The bar reads 0.25.
        Assert.Equal(new[] { "42", "1", "150/300", "1", "10", "15", "10", "10", "3" }, Array.ConvertAll(hud.GetComponentsInChildren<Text>(), t => t.text));
        Assert.Equal(0.25f, bar.fillAmount);
        // The added-experience text shows +150 and hides once a second has passed.
        Assert.True(added.enabled);
        Assert.Equal("+150", added.text);
        Run(1);
        Assert.False(added.enabled);
    }

    [Theory]
    [InlineData(typeof(ParamsEditHealth), "Max_health")]
    [InlineData(typeof(ParamsEditSpeed), "Max_speed")]
    [InlineData(typeof(ParamsEditStamina), "Max_stamina")]
    [InlineData(typeof(ParamsEditStrangth), "Max_strangth")]
    public void PointRaisesAStatAndARefundOnlyTakesBackThisOpeningsPoints(Type edit, string stat)
    {
        CharParameters player = Player(Vector3.zero);
        player.ExpirencePoints = 2;
        Live(player.gameObject);
        Text points = Live(Make(Vector3.zero, null, typeof(Text), typeof(TextCurExpPoints))).GetComponent<Text>();
        // otherPlus edits a different stat: health when the tested stat is speed, speed otherwise.
        Button plus = Live(Make(Vector3.zero, null, typeof(Button), edit)).GetComponent<Button>();
        Button otherPlus = Live(Make(Vector3.zero, null, typeof(Button), edit == typeof(ParamsEditSpeed) ? typeof(ParamsEditHealth) : typeof(ParamsEditSpeed))).GetComponent<Button>();
        GameObject minusObject = Make(Vector3.zero, null, typeof(Button), edit);
        // count is set to -1 through reflection before the object goes live, which turns this
        // button into a refund button.
        edit.GetField("count").SetValue(minusObject.GetComponent(edit), -1);
        Button minus = Live(minusObject).GetComponent<Button>();
        Run(0.1f);
        Func<float> value = () => (float)typeof(CharParameters).GetField(stat).GetValue(player);
        // Trace: 2 points buy two steps of 0.1, so three clicks give 1.2 and 0 points, because the
        // third click finds no point left.
        for (int i = 0; i < 3; i++) plus.onClick.Invoke();
        Assert.Equal(1.2f, value(), 4);
        Assert.Equal("0", points.text);
        // The first refund returns a point and gives 1.1. Toggling the points text starts a new
        // opening, after which refunds of earlier purchases are refused. The spare point goes to
        // the other stat, so the value stays at 1.1 with 0 points.
        minus.onClick.Invoke();
        points.gameObject.SetActive(false);
        points.gameObject.SetActive(true);
        minus.onClick.Invoke();
        otherPlus.onClick.Invoke();
        minus.onClick.Invoke();
        Assert.Equal(1.1f, value(), 4);
        Assert.Equal(0, player.ExpirencePoints);
    }

    [Fact]
    public void AidKitAndEnergyDrinkAreUsedOnlyBelowTheMaximum()
    {
        CharParameters player = Player(Vector3.zero);
        player.InventarAids = 2;
        player.InventarEnergetics = 2;
        Live(player.gameObject);
        Button aid = Live(Make(Vector3.zero, null, typeof(Button), typeof(UseAid))).GetComponent<Button>();
        Button drink = Live(Make(Vector3.zero, null, typeof(Button), typeof(UseEnergetic))).GetComponent<Button>();
        Run(0.1f);
        // At full life and stamina neither item is used, so the two counts still add up to 4.
        aid.onClick.Invoke();
        drink.onClick.Invoke();
        Assert.Equal(2, player.InventarAids + player.InventarEnergetics - 2);
        // Below the maximum each item restores its stat in full, to 100 lives and stamina 1, and
        // one of each is spent.
        player.clf.lifes = 40;
        player.tpc.staminaParam = 0.3f;
        aid.onClick.Invoke();
        drink.onClick.Invoke();
        Assert.Equal(100, player.clf.lifes);
        Assert.Equal(1, player.tpc.staminaParam);
        Assert.Equal(1, player.InventarAids);
        Assert.Equal(1, player.InventarEnergetics);
    }

    [Fact]
    public void ShopSellsEachItemForMoneyWeaponsAndArmourOnceAndGreysWhatIsTooDear()
    {
        CharParameters player = Player(Vector3.zero);
        player.Money = 250;
        Live(player.gameObject);
        // gray marks items the player cannot afford; sold marks items no longer on sale.
        Sprite gray = new Sprite(), sold = new Sprite();
        Func<string, int, ShopBuyKnife> item = (name, price) =>
        {
            ShopBuyKnife shop = Make(Vector3.zero, null, typeof(Button), typeof(Image), typeof(ShopBuyKnife)).GetComponent<ShopBuyKnife>();
            shop.tovarName = name;
            shop.price = price;
            shop.buttonGray = gray;
            shop.buttonDisable = sold;
            return Live(shop.gameObject).GetComponent<ShopBuyKnife>();
        };
        ShopBuyKnife knife = item("knife", 100), ammo = item("ammo_gun_10", 50), armor = item("ammo_armor", 30), rpg = item("rpg", 300);
        // The rpg costs 300, more than the 250 on hand, so it is greyed as soon as it goes live.
        Assert.Equal(gray, rpg.GetComponent<Image>().sprite);
        // Trace of the 250: the knife at 100 leaves 150 and the second knife click is refused. Two
        // ammo packs at 50 leave 50 and give 20 rounds. Armour at 30 leaves 20 and fills armour to
        // 100. The second armour click and the rpg are refused, so the money ends at 20.
        foreach (ShopBuyKnife shop in new[] { knife, knife, ammo, ammo, armor, armor, rpg })
            shop.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(20, player.Money);
        Assert.Equal(1, player.InventarKnife);
        Assert.Equal(20, player.InventarPatronsPistol);
        Assert.Equal(100, player.InventarArmor);
        Assert.Equal(0, player.InventarRPG);
        Assert.Equal(sold, knife.GetComponent<Image>().sprite);
        Assert.False(knife.GetComponent<Button>().enabled || armor.GetComponent<Button>().enabled);
        // Dropping armour to 50 and re-enabling the item re-checks it, which enables its button
        // again.
        player.InventarArmor = 50;
        armor.gameObject.SetActive(false);
        armor.gameObject.SetActive(true);
        Assert.True(armor.GetComponent<Button>().enabled);
    }

    [Fact]
    public void PaidGoldPackAddsGoldAndPaidAdRemovalTurnsThatAdTypeOff()
    {
        CharParameters player = Player(Vector3.zero);
        Live(player.gameObject);
        GameObject listener = Live(Make(Vector3.zero, null, typeof(ShopListener)));
        Assert.Equal(0, player.Money);
        // Gold3 credits its buyCount and Gem adds no money. The weekly removal pushes interstitial
        // ads more than six days into the future.
        Shop.Paid(new ShopItem { id = "Gold3", buyCount = 1000 });
        Shop.Paid(new ShopItem { id = "Gem", buyCount = 5 });
        Shop.Paid(new ShopItem { id = "RemoveInterstitialAdsWeek" });
        Assert.Equal(1000, player.Money);
        Assert.True(AdsManager.Instance.disabledUntil[AdsManager.AdType.Interstitial] > DateTime.Now.AddDays(6));
        // With the listener inactive, the next gold purchase is not credited.
        listener.SetActive(false);
        Shop.Paid(new ShopItem { id = "Gold1", buyCount = 1000 });
        Assert.Equal(1000, player.Money);
    }

    [Fact]
    public void VkPopupLogsInShowsTheUserAndFriendsJoinsGroupsInvitesAndLogsOut()
    {
        // Clearing the token makes the popup start logged out.
        VkApi.CurrentToken = null;
        VkApi vk = Live(Make(Vector3.zero, null, typeof(VkApi), typeof(Downloader))).GetComponent<VkApi>();
        // Six users are added, and only user 1 has friends (users 2 to 6). Only group 222 is
        // registered, so joining group 0 fails later.
        for (long id = 1; id <= 6; id++)
            vk.AddUser(new VKUser { id = id, first_name = "Имя" + id, last_name = "Фамилия", photo_200 = "photo" + id }, id == 1 ? new long[] { 2, 3, 4, 5, 6 } : new long[0]);
        VkIntegration settings = ScriptableObject.CreateInstance<VkIntegration>();
        settings.IdGroupGame = "111";
        settings.IdGroupPlatform = "222";
        vk.AddGroup("222");
        settings.TextInvite = "VK_invite_text";
        Resources.Add("VkIntegration", settings);
        VkJoinGroupWindow join = Prefab<VkJoinGroupWindow>("VkJoinGroupWindow", typeof(VkJoinGroupWindow));
        join.titleText = Ui<Text>(join.transform, typeof(Text));
        join.openPageButton = Ui<Button>(join.transform, typeof(Button));
        join.joinButton = Ui<Button>(join.transform, typeof(Button));
        // The popup template is registered under VkIntegration/VkIntegrationUI before ShowStatic
        // is called. It gets a main panel, a logout panel, a user card and four friend cards.
        VkIntegrationUI popup = Prefab<VkIntegrationUI>(Path.Combine("VkIntegration", "VkIntegrationUI"), typeof(Canvas), typeof(VkIntegrationUI), typeof(VkIntegrationController));
        popup.mainWindow = Panel(popup.transform);
        popup.logoutWindow = Panel(popup.transform);
        UserManager user = Ui<UserManager>(popup.mainWindow, typeof(Text), typeof(RawImage), typeof(UserManager));
        user.t = user.GetComponent<Text>();
        user.photo = user.GetComponent<RawImage>();
        for (int i = 0; i < 4; i++)
        {
            FriendManager card = Ui<FriendManager>(popup.mainWindow, typeof(Text), typeof(RawImage), typeof(FriendManager));
            card.t = card.GetComponent<Text>();
            card.photo = card.GetComponent<RawImage>();
        }

        VkIntegrationUI.ShowStatic();
        VkIntegrationUI ui = VkIntegrationUI.Instance;
        Assert.True(ui.logoutWindow.gameObject.activeSelf && !ui.mainWindow.gameObject.activeSelf);
        // Login completes during the next run, after which the main panel shows user 1.
        ui.Login_OnbuttonClick();
        Run(0.1f);
        Assert.True(ui.mainWindow.gameObject.activeSelf && !ui.logoutWindow.gameObject.activeSelf);
        user = ui.GetComponentInChildren<UserManager>();
        Assert.Equal("Имя1 Фамилия", user.t.text);
        Assert.Equal("photo1", user.photo.texture.name);
        FriendManager[] friends = ui.GetComponentsInChildren<FriendManager>();
        // Five friends fill four cards in ID order, so the last card shows user 5 and user 6 is
        // left out.
        Assert.Equal(new[] { "Имя2 Фамилия", "Имя5 Фамилия" }, new[] { friends[0].t.text, friends[3].t.text });
        Assert.Equal("photo5", friends[3].photo.texture.name);

        VkIntegrationController controller = ui.GetComponent<VkIntegrationController>();
        controller.JoinGroup();
        VkJoinGroupWindow window = Find<VkJoinGroupWindow>();
        Assert.Equal("Группа игры ВКонтакте", window.titleText.text);
        // The open-page button opens the club page built from IdGroupGame.
        window.openPageButton.onClick.Invoke();
        Assert.Equal("http://vk.com/club111", Application.openedURL);
        PlayerLoop.Frame();
        // Console output is captured so the raw replies can be checked, and the console is
        // restored before the asserts.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        controller.JoinPlatformGroup();
        Find<VkJoinGroupWindow>().joinButton.onClick.Invoke();
        controller.JoinGroupById("0");
        controller.Invite("3");
        controller.Invite();
        Run(0.1f);
        Console.SetOut(console);
        Assert.Null(Find<VkJoinGroupWindow>());
        // Expected replies in call order: joining the platform group succeeds, group 0 is unknown,
        // and inviting user 3 succeeds. An invite without an ID sends apps.sendRequest with the
        // escaped invite text, and VkApi answers with an unknown-method message.
        Assert.Equal(new[] { "{\"response\":1}", "{\"error\":{\"error_msg\":\"Unknown method, user or group: groups.join?group_id=0\"}}", "{\"response\":1}",
            "Unknown method, user or group: apps.sendRequest?user_id=1234567&text=" + Uri.EscapeDataString("Присоединяйся ко мне в игре!") + "&type=invite" },
            log.ToString().Trim().Split(Environment.NewLine));

        // Logging out brings back the logout panel. Logging in again must leave a single current
        // user.
        ui.LogoutAndShowLoginWindow();
        Assert.True(ui.logoutWindow.gameObject.activeSelf && !ui.mainWindow.gameObject.activeSelf);
        Assert.False(controller.IsUserLoggedIn());
        ui.Login_OnbuttonClick();
        Run(0.1f);
        Assert.Single(controller.currentUser);
        // Back loads the starter scene and restores time scale 1.
        controller.Back();
        Assert.Equal("StarterScene", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }
}
