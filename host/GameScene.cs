/*
 * Creates in code every object the game's scene needs, wires the objects to the game scripts, and
 * hands the roots to SceneLoop.Load. The order of steps matters. Prefabs are registered with
 * Resources before anything loads them by path. The player and GameData exist before TagAndPrefaps
 * and the panels that refer to them. Panel buttons call GameData or panel methods by reflection
 * through Btn and Call. Fill puts a named child or a blank asset into every serialized field that
 * is still empty, so it runs after the explicit assignments and leaves them alone. Ui, Player and
 * Roots are static state shared with Commands and Unload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's one scene in code, as the Unity scene holds it: the prefabs registered for
/// Resources, the world, the player, GameData and every panel, then loads it. Art is blank.
/// </summary>
public static class GameScene
{
    /// <summary>The UI root: its active children are the panels on screen.</summary>
    public static Transform Ui;
    /// <summary>
    /// The default target of the event and enter commands, and the object tagged with
    /// TagAndPrefaps.PlayerTag.
    /// </summary>
    public static GameObject Player;
    /// <summary>
    /// The twelve root objects passed to SceneLoop.Load. Unload destroys them and sets this back to
    /// null.
    /// </summary>
    public static GameObject[] Roots;

    /// <summary>
    /// Each name gets its own SpawnPool child under "Pools", with poolName set to that name. All
    /// names except "prefaps" match a folder prefix of the prefab paths registered below.
    /// </summary>
    static readonly string[] PoolNames = { "deco", "duongchay", "enemy", "items", "background", "obstacles", "objects", "effects", "prefaps", "equipment" };
    /// <summary>
    /// Types Make builds as a child carrying that component. Button and ETCButton also get an
    /// Image.
    /// </summary>
    static readonly Type[] UiTypes = { typeof(Image), typeof(Text), typeof(TextMeshProUGUI), typeof(Button), typeof(CanvasGroup), typeof(ETCButton) };
    /// <summary>
    /// Asset types Make creates bare and names after the field. An array of them gets twelve
    /// elements.
    /// </summary>
    static readonly Type[] AssetTypes = { typeof(Sprite), typeof(Texture2D), typeof(AudioClip), typeof(Material) };

    public static void Build()
    {
        SceneLoop.Reset();
        // Prefabs come first so that later Resources.Load calls, such as the shop lists in
        // BuildPanels, find them.
        BuildPrefabs();

        var data = new GameObject("CreatDataJson", typeof(CreatDataJson));
        var events = new GameObject("EventDispatcher", typeof(EventDispatcher));
        var sound = new GameObject("SoundController", typeof(SoundController));
        Fill(sound.GetComponent<SoundController>());
        // The MainCamera tag is the one Unity's Camera.main lookup uses.
        var camera = new GameObject("MainCamera", typeof(Camera), typeof(ProCamera2D), typeof(ProCamera2DNumericBoundaries), typeof(ProCamera2DTransitionsFX));
        camera.tag = "MainCamera";
        // The ground carries TagAndPrefaps.GroundTag, so code comparing tags treats it as ground.
        var ground = new GameObject("Ground", typeof(Collider2D));
        ground.tag = TagAndPrefaps.GroundTag;
        var pools = new GameObject("Pools");
        foreach (var name in PoolNames)
        {
            // Each pool's child name and poolName are the same string.
            Child(pools.transform, name, typeof(SpawnPool)).GetComponent<SpawnPool>().poolName = name;
        }
        Player = BuildPlayer();
        var road = new GameObject("CreatDuongChay");
        var mission = new GameObject("CreatDataMission");

        var gameData = new GameObject("GameData", typeof(GameData));
        var gd = gameData.GetComponent<GameData>();
        // These references are set before Fill(gd) runs, so Fill leaves them as they are.
        gd.CreatDuongChay = road.transform;
        gd.CreatDataMission = mission.transform;
        gd.DataCamera = Resources.Load<DataCamera>("DataCamera");

        // TagAndPrefaps comes after GameData: its Start spawns into GameData's effects pool.
        var tags = new GameObject("TagAndPrefaps", typeof(TagAndPrefaps)).GetComponent<TagAndPrefaps>();
        tags._items = new items();
        tags._enemy = new enemy();
        tags._obstacles = new obstacles();
        tags._effects = new effects();
        tags._equipment = new equipment();
        tags.FolderName = "effects";
        // The holders and FolderName are in place before AddRefereneAll runs.
        tags.AddRefereneAll();

        // Panels become children of this root in build order, which is the sibling order
        // Commands.Screen uses to pick the top panel.
        Ui = new GameObject("UI").transform;
        BuildPanels(gd);
        // This comes after BuildPanels, so the panel references assigned there are kept and only
        // fields still empty are filled.
        Fill(gd);

        // The order in which the roots are handed to SceneLoop.Load.
        Roots = new[] { data, events, sound, camera, ground, pools, Player, road, mission, gameData, tags.gameObject, Ui.gameObject };
        SceneLoop.Load(Roots);
    }

    /// <summary>
    /// Unloads the scene as quitting does: every object is disabled, then destroyed, so
    /// GameData.OnDisable saves "saveTime" and the panels drop their static event handlers.
    /// </summary>
    public static void Unload()
    {
        // When Roots is null, an empty array is used, so calling Unload twice or before Build does
        // nothing.
        foreach (var root in Roots ?? new GameObject[0])
        {
            Object.Destroy(root);
        }
        Roots = null;
    }

    static void BuildPrefabs()
    {
        // A path with a folder registers the prefab under that path. The object itself is named
        // after the last segment, so this one is "Tree".
        Prefab("deco/Tree", typeof(ObjectBase));
        Prefab("duongchay/Road", typeof(ObjectBase));
        Prefab("background/Sky", typeof(ObjectBase));

        var wolf = Prefab("enemy/Wolf", typeof(EnemyBasic), typeof(Collider2D));
        // The wolf's damaging part is a separate child with its own collider.
        Child(wolf.transform, "Hurt", typeof(TruMauPlayer), typeof(Collider2D));
        // The rock is an obstacle trigger with a Dame value of 20.
        Prefab("obstacles/Rock", typeof(TriggerGround), typeof(Collider2D)).GetComponent<TriggerGround>().Dame = 20;
        Prefab("objects/Finish", typeof(FinishMission), typeof(Collider2D));

        // The trigger sits on a child "Stop": PauseCameraControll hides its own object, which
        // would hide the mini boss too if the boss were below it.
        var stop = Prefab("objects/CameraStop", typeof(ItemBase));
        var trigger = Child(stop.transform, "Stop", typeof(PauseCameraControll), typeof(Collider2D));
        var boss = Child(stop.transform, "MiniBoss", typeof(EMiniBossController), typeof(Collider2D));
        // The boss sits 6 units to the right of the CameraStop root, beside the Stop trigger
        // rather than below it.
        boss.transform.localPosition = new Vector3(6, 0, 0);
        var bossControl = boss.GetComponent<EMiniBossController>();
        bossControl.Hp = 300;
        bossControl.Damage = 25;
        bossControl.Hurt = Child(boss.transform, "Hurt", typeof(TruMauPlayer), typeof(Collider2D));
        // The boss's damaging child starts hidden.
        bossControl.Hurt.SetActive(false);
        // The trigger is given the boss controller so that it can reach the boss.
        trigger.GetComponent<PauseCameraControll>().EMiniBossController = bossControl;

        foreach (var name in new[] { "Hit", "Davo", "Da_no" })
        {
            // The three effect prefabs are registered under "effects/", the folder
            // TagAndPrefaps.FolderName names.
            Prefab("effects/" + name, typeof(EventDespawn));
        }

        // One item prefab per entry, registered at "items/" plus ItemName. For example, "bread"
        // adds 5 stamina and costs 20.
        var itemData = new[]
        {
            new Items { Id = 1, ItemName = "bag", AddCoin = 100, BuyCost = 50, SellCost = 25 },
            new Items { Id = 2, ItemName = "bread", AddStamina = 5, BuyCost = 20, SellCost = 10 },
            new Items { Id = 3, ItemName = "meats", AddStamina = 10, BuyCost = 40, SellCost = 20 },
            new Items { Id = 4, ItemName = "stamina", AddStamina = 30, BuyCost = 100, SellCost = 50 },
            new Items { Id = 5, ItemName = "superbag", AddCoin = 500, BuyCost = 250, SellCost = 120 },
            new Items { Id = 6, ItemName = "ticket", BuyCost = 60, SellCost = 30 },
            new Items { Id = 7, ItemName = "tres", AddCoin = 1000, BuyCost = 500, SellCost = 250 },
            new Items { Id = 8, ItemName = "x2coin", BuyCost = 300, SellCost = 150 },
        };
        foreach (var item in itemData)
        {
            Prefab("items/" + item.ItemName, typeof(ItemControll)).GetComponent<ItemControll>().Infomations = item;
        }

        // Equipment prefabs are registered at "equipment/" plus the first name. The shop lists in
        // BuildPanels load them back by those paths.
        var equipData = new[]
        {
            Equip("Sword1", 1, TagAndPrefaps.es, "Iron Sword", 1, 0, 10, 100),
            Equip("Sword2", 2, TagAndPrefaps.es, "Steel Sword", 1, 0, 25, 300),
            Equip("Sword3", 3, TagAndPrefaps.es, "Soul Blade", 1, 0, 50, 800),
            Equip("Armor1", 1, TagAndPrefaps.eam, "Leather Armor", 0, 60, 0, 100),
            Equip("Armor2", 2, TagAndPrefaps.eam, "Iron Armor", 0, 150, 0, 400),
            Equip("Artifact1", 1, TagAndPrefaps.eat, "Old Ring", 0, 20, 5, 200),
            Equip("Artifact2", 2, TagAndPrefaps.eat, "Moon Amulet", 0, 50, 15, 600),
            Equip("Spell1", 1, TagAndPrefaps.spell, "Fire Ball", 0, 0, 30, 250),
            Equip("Spell2", 2, TagAndPrefaps.spell, "Ice Spike", 0, 0, 45, 450),
        };
        foreach (var (name, piece) in equipData)
        {
            Prefab("equipment/" + name, typeof(EquipController)).GetComponent<EquipController>().Infomations = piece;
        }
    }

    /// <summary>
    /// The sell cost is half the buy cost with integer division, so a cost of 250 sells for 125.
    /// Rate and LevelEquipment always start at 1.
    /// </summary>
    static (string, Equipments) Equip(string name, int id, string type, string itemName, int cls, int hp, int dame, int cost)
    {
        return (name, new Equipments
        {
            Id = id, Type = type, ItemName = itemName, Class = cls, Rate = 1, LevelEquipment = 1,
            AddHp = hp, AddDame = dame, BuyCost = cost, SellCost = cost / 2
        });
    }

    static GameObject BuildPlayer()
    {
        // The controller, movement, animator and animation-event scripts share one object, so
        // SendMessage on the player reaches all of them.
        var player = new GameObject("Player", typeof(PlayerController), typeof(PlayerMovement), typeof(PlayerAnimator), typeof(EventAni), typeof(Collider2D));
        player.tag = TagAndPrefaps.PlayerTag;
        var controller = player.GetComponent<PlayerController>();
        controller.PlayerMovement = player.GetComponent<PlayerMovement>();
        controller.PlayerAnimator = player.GetComponent<PlayerAnimator>();
        // Sword[Id] for Ids 0 (default) to 3, ParticleSword[Id - 1], RankMesh[0..1].
        controller.Sword = Children(player.transform, "Sword", 4);
        controller.ParticleSword = Children(player.transform, "ParticleSword", 3);
        controller.RankMesh = Children(player.transform, "RankMesh", 2);
        // Fill runs after the explicit assignments, so it only creates what is still empty.
        Fill(controller);

        var events = player.GetComponent<EventAni>();
        events.PlayerMovement = controller.PlayerMovement;
        events.PlayerController = controller;
        events.PlayerAnimator = controller.PlayerAnimator;
        var effectPos = Child(player.transform, "PosEffect").transform;
        // Every effect spawns from this child at (1, 1) relative to the player.
        effectPos.localPosition = new Vector3(1, 1, 0);
        // Every public EventAni field of type VectorEffect gets its own effect prefab named after
        // the field. The name has no folder, so the prefab is not registered with Resources.
        foreach (var field in typeof(EventAni).GetFields().Where(f => f.FieldType == typeof(EventAni.VectorEffect)))
        {
            field.SetValue(events, new EventAni.VectorEffect { Prefaps = Prefab(field.Name, typeof(EventDespawn)), PosPrefaps = effectPos });
        }
        return player;
    }

    static void BuildPanels(GameData gd)
    {
        // The in-game panels lie below the menu panels, so a shop opened from them shows on top.
        BuildInGame(gd);

        var dialog = Panel("PanelThoai").AddComponent<PanelThoaiControl>();
        dialog.ButtonOk = Btn(dialog, "ButtonOkHandle", "ButtonOk").gameObject;
        // The counts of hint children per group: Tus1 gets six children, Tus1_0 to Tus1_5, and
        // Tus2 gets one.
        int[] hints = { 6, 1, 2, 3, 1, 1, 1 };
        for (int i = 0; i < hints.Length; i++)
        {
            var tus = Child(dialog.transform, "Tus" + (i + 1));
            Children(tus.transform, "Tus" + (i + 1) + "_", hints[i]);
            // Looked up by name, so PanelThoaiControl needs public fields Tus1 to Tus7, one for
            // each hint count.
            typeof(PanelThoaiControl).GetField("Tus" + (i + 1)).SetValue(dialog, tus.transform);
        }
        Fill(dialog);
        gd.PanelThoai = dialog.transform;

        var win = Panel("PanelWin").AddComponent<PanelWinControl>();
        // These buttons call GameData methods but sit on the panel. BtnHome exists on three
        // panels, so a command has to write "PanelWin/BtnHome" or use "#n".
        Btn(gd, "BtnHome", null, win.transform);
        Btn(gd, "BtnNextLevel", null, win.transform);
        Btn(gd, "BtnRestart", null, win.transform);
        Fill(win);
        gd.PanelWin = win.transform;

        var lose = Panel("PanelLose2");
        Btn(gd, "CoinContinue", null, lose.transform);
        Btn(gd, "AdsContinue", null, lose.transform);
        Btn(gd, "BtnHome", null, lose.transform);
        gd.PanelLose2 = lose.transform;

        var pause = Panel("PanelPause");
        Btn(gd, "HidePause", null, pause.transform);
        Btn(gd, "BtnHome", null, pause.transform);
        Btn(gd, "BtnRestart", null, pause.transform);
        gd.PanelPause = pause.transform;

        // The main menu starts active, and so do the in-game panel and the loading panel.
        var menu = Panel("PanelMainMenu", true).AddComponent<MainMenuControl>();
        menu.PlayerUi = Child(menu.transform, "PlayerUi").transform;
        menu.SwordUI = Children(menu.PlayerUi, "SwordUI", 4);
        menu.ParticleSwordUI = Children(menu.PlayerUi, "ParticleSwordUI", 3);
        menu.RankMeshUI = Children(menu.PlayerUi, "RankMeshUI", 2);
        // Each button is named after the method it calls and placed directly under the menu.
        Btns(menu, "BtnAdventure", "BtnPanelCharacter", "BtnPanelInventory", "BtnPanelShop", "BtnPanelTreasure", "BtnShopGem", "BtnShopStamina",
            "BtnShopCoin", "BtnPanelSettings", "BtnPanelAchievement", "BtnPanelDaily", "BtnPlayerLeftUi", "BtnPlayerRighttUi");
        Fill(menu);
        // LocalCountDown has no caller in this version: one lives in the menu, counting down across restarts.
        Child(menu.transform, "CountDown", typeof(LocalCountDown)).GetComponent<LocalCountDown>().MaxTime = 300;
        gd.PanelMainMenu = menu.transform;

        var character = Panel("PanelCharacter").AddComponent<PanelCharacterControl>();
        character.FxUiUpLevel = Prefab("FxUiUpLevel", typeof(EventDespawn));
        character.FxUiUpRank = Prefab("FxUiUpRank", typeof(EventDespawn));
        Btns(character, "BtnBack", "BtnUpgrade", "BtnUpgradeRank", "BtnGiap", "BtnVukhi", "BtnCoVat", "BtnSpell1", "BtnSpell2", "BtnAbilitiC");
        // Set reaches private fields, and Btn returns the Button stored into each of them.
        Set(character, "_btnAbilitiB", Btn(character, "BtnAbilitiB", "_btnAbilitiB"));
        Set(character, "_btnAbilitiA", Btn(character, "BtnAbilitiA", "_btnAbilitiA"));
        Set(character, "_btnAbilitiS", Btn(character, "BtnAbilitiS", "_btnAbilitiS"));
        var ability = Child(character.transform, "PanelAbilityInfo", typeof(PanelAbilityInfo));
        Btns(ability.GetComponent<PanelAbilityInfo>(), "BtnBack");
        character.ImgAvatarAbiliti = Child(ability.transform, "ImgAvatarAbiliti", typeof(Image)).GetComponent<Image>();
        character._textNameAbiliti = Child(ability.transform, "_textNameAbiliti", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        character._textDesAbiliti = Child(ability.transform, "_textDesAbiliti", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // The ability info starts hidden, but it stays in the tree for show.
        ability.SetActive(false);
        Set(character, "_panelAbilitiInfo", ability);
        Fill(character);
        gd.PanelCharacter = character.transform;

        var inventory = Panel("PanelInventory").AddComponent<PanelInventoryControl>();
        Btns(inventory, "ButtonWeapons", "ButtonAmors", "ButtonArtifacts", "ButtonSpells", "ButtonItem");
        Btn(gd, "HidePanelInventory", "BtnBack", inventory.transform);
        // A template row with no parent, read by the inventory panel.
        inventory.ItemInventory = new GameObject("ItemInventory", typeof(Image), typeof(Button));
        Fill(inventory);
        gd.PanelInventory = inventory.transform;

        var equipInfo = Panel("PanelEquipInfo").AddComponent<PanelEquipInfoControl>();
        // The equipment info widgets are stored on GameData, not on the panel script.
        gd.AvatarEquipInfo = Child(equipInfo.transform, "AvatarEquipInfo", typeof(Image)).GetComponent<Image>();
        gd.TextNameEquipInfo = Child(equipInfo.transform, "TextNameEquipInfo", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        gd.TextClassEquipInfo = Child(equipInfo.transform, "TextClassEquipInfo", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        gd.TextDesEquipInfo = Child(equipInfo.transform, "TextDesEquipInfo", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        equipInfo.BtnChange = Btn(equipInfo, "BtnChangeClick", "BtnChange").gameObject;
        equipInfo.BtnUnEquip = Btn(equipInfo, "BtnUnEquipClick", "BtnUnEquip").gameObject;
        equipInfo.BtnSell = Btn(equipInfo, "BtnSellClick", "BtnSell").gameObject;
        Btn(gd, "HidePanelEquipInfo", "BtnBack", equipInfo.transform);
        gd.PanelEquipInfo = equipInfo.transform;

        var shop = Panel("PanelShop").AddComponent<PanelShopNew>();
        // These Resources.Load calls depend on BuildPrefabs having registered these paths.
        shop.ListWeapons = Prefabs("equipment/Sword1", "equipment/Sword2", "equipment/Sword3");
        shop.ListArmors = Prefabs("equipment/Armor1", "equipment/Armor2");
        shop.ListArtifacts = Prefabs("equipment/Artifact1", "equipment/Artifact2");
        shop.ListSpells = Prefabs("equipment/Spell1", "equipment/Spell2");
        shop.ScrollWeapon = Child(shop.transform, "ScrollWeapon");
        shop.ContentWeapon = Child(shop.ScrollWeapon.transform, "ContentWeapon").transform;
        shop.ScrollArmors = Child(shop.transform, "ScrollArmors");
        shop.ContentArmor = Child(shop.ScrollArmors.transform, "ContentArmor").transform;
        shop.ScrollArtifacts = Child(shop.transform, "ScrollArtifacts");
        shop.ContentArtifac = Child(shop.ScrollArtifacts.transform, "ContentArtifac").transform;
        shop.ScrollSpells = Child(shop.transform, "ScrollSpells");
        shop.ContentSpell = Child(shop.ScrollSpells.transform, "ContentSpell").transform;
        // A template shop row with no parent. Its click button is its own Button.
        var shopItem = new GameObject("ShopItemNew", typeof(Image), typeof(Button), typeof(ShopItemNew)).GetComponent<ShopItemNew>();
        shopItem.BtnClick = shopItem.GetComponent<Button>();
        Fill(shopItem);
        shop.ShopItem = shopItem.gameObject;
        shop.BtnBuy = Btn(shop, "BtnBuyClick", "BtnBuy");
        shop.BtnClose = Btn(shop, "BtnCloseClick", "BtnClose");
        shop.Popup = Child(shop.transform, "Popup");
        // The button sits under Popup, but its listener calls the shop's method.
        Btn(shop, "BtnXPopupClick", null, shop.Popup.transform);
        shop.PopupBuy = Child(shop.transform, "PopupBuy");
        Btn(shop, "YesBuy", null, shop.PopupBuy.transform);
        Btn(shop, "NoBuy", null, shop.PopupBuy.transform);
        shop.IconBuy = Child(shop.PopupBuy.transform, "IconBuy", typeof(Image)).GetComponent<Image>();
        shop.TxtCost = Child(shop.PopupBuy.transform, "TxtCost", typeof(Text)).GetComponent<Text>();
        Fill(shop);
        gd.PanelShop = shop.transform;

        var treasure = Panel("PanelTreasure");
        treasure.AddComponent<PanelShopControl>();
        // Three treasure items costing 100, 200 and 300 coins.
        for (int id = 1; id <= 3; id++)
        {
            var item = Child(treasure.transform, "ShopItem" + id, typeof(Image), typeof(Button), typeof(ShopItem)).GetComponent<ShopItem>();
            item.ID = id;
            item.CostCoin = 100 * id;
            item.BtnBuy = item.GetComponent<Button>();
            item.ImgLock = Child(item.transform, "ImgLock");
            item.ImgLock.SetActive(false);
            Fill(item);
            // This runs after Fill, which creates TxtCost when it was still empty.
            item.TxtCost.text = item.CostCoin.ToString();
        }
        Btn(gd, "HidePanelTreasure", "BtnBack", treasure.transform);
        gd.PanelTreasure = treasure.transform;

        var gemShop = Panel("PanelShopGem");
        // Indexed by id - 1. Ids 1 and 6 hold 0 because they show text instead of a gem count.
        int[] gems = { 0, 60, 150, 400, 1000, 0 };
        string[] prices = { "$4.99", "$0.99", "$1.99", "$4.99", "$9.99", "$2.99" };
        for (int id = 1; id <= 6; id++)
        {
            var pack = Child(gemShop.transform, "GemItem" + id, typeof(Image), typeof(Button), typeof(GemItem)).GetComponent<GemItem>();
            pack.ID = id;
            pack.BtnBuy = pack.GetComponent<Button>();
            pack.DataConfig = ScriptableObject.CreateInstance<GemShopConfig>();
            pack.DataConfig.Number = gems[id - 1];
            pack.DataMonth = ScriptableObject.CreateInstance<GemShopMonth>();
            pack.DataMonth.NumberX = 300;
            pack.DataRemoveAds = ScriptableObject.CreateInstance<RemoveAdsConfig>();
            Fill(pack);
            // Id 1 shows the monthly pack and id 6 the remove-ads pack. Ids 2 to 5 show their gem
            // count, so id 3 reads "150" with "x2 first time" below it.
            pack.TxtNumber.text = id == 1 ? "300 now, 30 days" : id == 6 ? "Remove ads" : gems[id - 1].ToString();
            pack.TxtNumberY.text = id >= 2 && id <= 5 ? "x2 first time" : "";
            pack.TxtCost.text = prices[id - 1];
        }
        Fill(Child(gemShop.transform, "GemMonth", typeof(GemMonthHasBuy)).GetComponent<GemMonthHasBuy>());
        Btn(gd, "HidePanelShopGem", "BtnBack", gemShop.transform);
        gd.PanelShopGem = gemShop.transform;

        var staminaShop = Panel("PanelShopStamina").AddComponent<PanelShopStaminaControl>();
        // Private fields set by reflection: 10 gems buy 30 stamina.
        Set(staminaShop, "NumGem", 10);
        Set(staminaShop, "NumStamina", 30);
        var popupGem = Child(staminaShop.transform, "PopupBuyGem");
        Btn(staminaShop, "YesBtnClick", null, popupGem.transform);
        Btn(staminaShop, "NoBtnClick", null, popupGem.transform);
        Set(staminaShop, "PopupBuyGem", popupGem);
        Btns(staminaShop, "BuyStamina", "BtnBack");
        Fill(staminaShop);
        gd.PanelShopStamina = staminaShop.transform;

        var coinShop = Panel("PanelShopCoin");
        Btn(gd, "HidePanelShopCoin", "BtnBack", coinShop.transform);
        gd.PanelShopCoin = coinShop.transform;

        var settings = Panel("PanelSetting").AddComponent<PanelSettingsControl>();
        Btn(gd, "BtnLoginFaceBook", null, settings.transform);
        Btn(gd, "HidePanelSettings", "BtnBack", settings.transform);
        Fill(settings);
        gd.PanelSetting = settings.transform;

        var achievement = Panel("PanelAchievement").AddComponent<PanelAchievementControl>();
        achievement.ScrollDaily = Child(achievement.transform, "ScrollDaily");
        achievement.ContentDaily = Child(achievement.ScrollDaily.transform, "ContentDaily").transform;
        achievement.ScrollAchie = Child(achievement.transform, "ScrollAchie");
        achievement.ContentAchi = Child(achievement.ScrollAchie.transform, "ContentAchi").transform;
        var quest = new GameObject("ItemDaily", typeof(Image), typeof(Button), typeof(ItemDailyQuest)).GetComponent<ItemDailyQuest>();
        quest.BtnClamp = quest.GetComponent<Button>();
        Fill(quest);
        achievement.ItemDaily = quest.gameObject;
        var achieveRow = new GameObject("ItemAchi", typeof(ItemAchievementNew));
        Fill(achieveRow.GetComponent<ItemAchievementNew>());
        achievement.ItemAchi = achieveRow;
        Btns(achievement, "Back");
        Fill(achievement);
        // These read BtnQuest and BtnAchie after Fill, which fills those fields with children of
        // the same names if they were still empty.
        achievement.img_quest = achievement.BtnQuest.GetComponent<Image>();
        achievement.img_achie = achievement.BtnAchie.GetComponent<Image>();
        gd.PanelAchievement = achievement.transform;

        var daily = Panel("PanelDaily").AddComponent<PanelDailyControl>();
        var login = new GameObject("ItemLogin", typeof(Image), typeof(Button), typeof(ItemDailyLogin)).GetComponent<ItemDailyLogin>();
        login.BtnClamp = login.GetComponent<Button>();
        Fill(login);
        daily.ItemLogin = login.gameObject;
        Btns(daily, "BackClick");
        Fill(daily);
        gd.PanelDaily = daily.transform;

        var map = Panel("PanelMapLevel").AddComponent<PanelMaplvControl>();
        // BtnPlay also exists under PanelMissionStart, so a command needs a parent path or "#n" to
        // choose between them.
        Btn(gd, "BtnPlay", null, map.transform);
        Btn(gd, "HideMapLevel", "BtnBack", map.transform);
        Fill(map);
        gd.PanelMapLevel = map.transform;

        var missionStart = Panel("PanelMissionStart");
        Btn(gd, "BtnPlay", null, missionStart.transform);
        gd.PanelMissionStart = missionStart.transform;

        var tutorial = Panel("PanelToturial").AddComponent<PanelToturialControl>();
        Fill(tutorial);
        // The text is set after Fill, which creates Toturial when it was empty.
        tutorial.Toturial.text = "Long ago, monsters came down from the mountains.\nTake up your sword and bring peace back to the valley.";
        gd.PanelToturial = tutorial.transform;

        // Built last and active, this is the last child of Ui, so Commands.Screen treats it as the
        // top panel until it is hidden.
        var loading = Panel("PanelLoading", true).AddComponent<LoadingController>();
        // The CanvasGroup is added to the panel itself before Fill, so Fill does not create a
        // child for it.
        loading.Canvas = loading.gameObject.AddComponent<CanvasGroup>();
        loading.BtnPlay = Btn(loading, "BtnPlayGame", "BtnPlay").gameObject;
        Fill(loading);
        loading.TextLoad.text = "Loading...";
    }

    /// <summary>
    /// The in-game screen: HP bar, pause button, round text and the EasyTouch controls.
    /// </summary>
    static void BuildInGame(GameData gd)
    {
        // Built first, this panel is the first child of Ui and lies below every menu panel.
        var menuGame = Panel("PanelMenuGame", true);
        gd.PanelMenuGame = menuGame.transform;
        var topbar = Child(menuGame.transform, "TopBar", typeof(TopbarControll)).GetComponent<TopbarControll>();
        // Private speed values set by reflection before Fill runs.
        Set(topbar, "Speed", 8f);
        Set(topbar, "SpeedFollow", 2f);
        Fill(topbar);
        // The pause button calls GameData.ShowPause. It is stored as a Transform on GameData.
        gd.BtnPause = Btn(gd, "ShowPause", "BtnPause", menuGame.transform).transform;
        gd.TextRoundMis4 = Child(menuGame.transform, "TextRoundMis4", typeof(TextMeshProUGUI));
        gd.TextRoundMis4.GetComponent<TextMeshProUGUI>().text = "Round 4";
        // The round text starts hidden.
        gd.TextRoundMis4.SetActive(false);

        gd.BtnLeft = Stick(menuGame.transform, "BtnLeft");
        gd.BtnRight = Stick(menuGame.transform, "BtnRight");
        gd.BtnJump = Stick(menuGame.transform, "BtnJump");
        gd.BtnAttack = Stick(menuGame.transform, "BtnAttack");
        // The skill and spell controls also carry a cooldown script. Each spell's cooldown image
        // is a child assigned to both GameData and that script.
        gd.BtnSkill = Stick(menuGame.transform, "BtnSkill", typeof(CoolDownControll));
        Fill(gd.BtnSkill.GetComponent<CoolDownControll>());
        gd.BtnSPell1 = Stick(menuGame.transform, "BtnSPell1", typeof(CoolDownControll));
        gd.ImageCoolDown1 = Child(gd.BtnSPell1.transform, "ImageCoolDown1", typeof(Image)).GetComponent<Image>();
        gd.BtnSPell1.GetComponent<CoolDownControll>().ImgCoolDown = gd.ImageCoolDown1;
        gd.BtnSPell2 = Stick(menuGame.transform, "BtnSPell2", typeof(CoolDownControll));
        gd.ImageCoolDown2 = Child(gd.BtnSPell2.transform, "ImageCoolDown2", typeof(Image)).GetComponent<Image>();
        gd.BtnSPell2.GetComponent<CoolDownControll>().ImgCoolDown = gd.ImageCoolDown2;
        gd.BtnHealing = Stick(menuGame.transform, "BtnHealing");
        // The first child of the healing button shows the potions left.
        Child(gd.BtnHealing.transform, "TextHealing", typeof(TextMeshProUGUI));
    }

    /// <summary>
    /// A control is an Image plus an ETCButton, with any extra scripts added afterwards.
    /// </summary>
    static ETCButton Stick(Transform parent, string name, params Type[] more)
    {
        var go = Child(parent, name, typeof(Image), typeof(ETCButton));
        foreach (var type in more)
        {
            go.AddComponent(type);
        }
        return go.GetComponent<ETCButton>();
    }

    static GameObject Panel(string name, bool active = false)
    {
        // Every panel is a direct child of the UI root and is inactive unless requested otherwise.
        var panel = Child(Ui, name);
        panel.SetActive(active);
        return panel;
    }

    static GameObject Prefab(string path, params Type[] components)
    {
        // LastIndexOf returns -1 when there is no '/', so the whole path becomes the name.
        // "FxUiUpLevel" keeps its full name and is not registered.
        var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), components);
        if (path.Contains('/'))
        {
            Resources.Register(path, prefab);
        }
        return prefab;
    }

    static List<GameObject> Prefabs(params string[] paths)
    {
        // Each path is loaded from Resources, so the prefab must have been registered earlier.
        return paths.Select(p => Resources.Load<GameObject>(p)).ToList();
    }

    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        // With a null parent, SetParent leaves the object as a scene root.
        go.transform.SetParent(parent);
        return go;
    }

    static GameObject[] Children(Transform parent, string prefix, int count)
    {
        // Names run from prefix plus 0 upwards, so a count of 4 gives "Sword0" to "Sword3".
        return Enumerable.Range(0, count).Select(i => Child(parent, prefix + i)).ToArray();
    }

    static void Btns(Component target, params string[] methods)
    {
        foreach (var method in methods)
        {
            // Each button gets the method's own name and is parented under the target.
            Btn(target, method);
        }
    }

    /// <summary>
    /// A button (named after the method unless a name is given) whose OnClick calls that public
    /// method of target; a method taking an Image gets the button's own Image.
    /// </summary>
    static Button Btn(Component target, string method, string name = null, Transform parent = null)
    {
        var go = Child(parent ?? target.transform, name ?? method, typeof(Image), typeof(Button));
        // The public method is looked up once here, when the button is built, not on each click.
        var info = target.GetType().GetMethod(method);
        var image = go.GetComponent<Image>();
        // The listener passes the button's own Image when the method takes one parameter, and no
        // arguments otherwise.
        go.GetComponent<Button>().onClick.AddListener(() => Call(target, info, info.GetParameters().Length == 1 ? new object[] { image } : null));
        return go.GetComponent<Button>();
    }

    /// <summary>Invokes by reflection and rethrows what the method threw.</summary>
    public static object Call(object target, MethodInfo method, object[] args)
    {
        try
        {
            return method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Rethrowing through ExceptionDispatchInfo keeps the inner exception's original stack
            // trace, which Commands.Run prints as the error location.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    static void Set(object target, string field, object value)
    {
        // Non-public binding lets this set private serialized fields. The field must be declared
        // on the target's own type or be public higher up.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Gives every serialized field of the component that is still empty what the scene would
    /// hold: a child named after the field for UI parts, GameObjects and Transforms; blank
    /// sprites, textures, clips and materials; arrays of them; serializable data with its assets.
    /// </summary>
    static void Fill(Component component)
    {
        // Walks from the concrete type up to MonoBehaviour. DeclaredOnly makes each level yield
        // its own private fields exactly once.
        for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Mirrors Unity's serialization rule: public or [SerializeField], and not
                // [NonSerialized]. Value-type fields box to non-null, so only reference fields are
                // ever filled.
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && field.GetValue(component) == null)
                {
                    // The new child goes under the component's own object and is named after the
                    // field.
                    var value = Make(field.FieldType, field.Name, component.transform);
                    // When Make returns null, the field is left empty rather than set.
                    if (value != null)
                    {
                        field.SetValue(component, value);
                    }
                }
            }
        }
    }

    static object Make(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject))
        {
            return Child(parent, name);
        }
        if (type == typeof(Transform))
        {
            return Child(parent, name).transform;
        }
        if (UiTypes.Contains(type))
        {
            // A Button or ETCButton needs an Image to draw, so both components are added together.
            var parts = type == typeof(Button) || type == typeof(ETCButton) ? new[] { typeof(Image), type } : new[] { type };
            return Child(parent, name, parts).GetComponent(type);
        }
        if (AssetTypes.Contains(type))
        {
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type.IsArray && (AssetTypes.Contains(type.GetElementType()) || type.GetElementType() == typeof(GameObject)))
        {
            // Sprite arrays are read by equipment and item Ids; 12 covers every Id shipped.
            var element = type.GetElementType();
            // GameObject arrays get four elements and asset arrays twelve. Elements are named by
            // index: a Sprite[] field named Icons gives Icons0 to Icons11.
            var array = Array.CreateInstance(element, element == typeof(GameObject) ? 4 : 12);
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Make(element, name + i, parent), i);
            }
            return array;
        }
        // Only plain classes from the game's own assembly with a parameterless constructor
        // qualify. Only their public asset fields that are still null get blank assets.
        if (type.IsClass && type.IsSerializable && type.Assembly == typeof(GameData).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
        {
            var data = Activator.CreateInstance(type);
            foreach (var field in type.GetFields().Where(f => AssetTypes.Contains(f.FieldType) && f.GetValue(data) == null))
            {
                field.SetValue(data, Make(field.FieldType, field.Name, parent));
            }
            return data;
        }
        // Null tells Fill to leave the field empty.
        return null;
    }
}
