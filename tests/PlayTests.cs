/*
 * Drives the game scene end to end through the host's typed commands, and checks menus, level
 * play, combat, stamina, hero progression and equipment against the saved data. Each test starts
 * from the fresh scene and PlayerPrefs folder that SceneTest sets up. It changes static save data
 * such as Info, Hero or the equipment list, then issues taps, waits, presses, trigger entries and
 * animation events through Do. It then reads back both UI text and the data objects. Restart and
 * Away reload the scene on the same PlayerPrefs, so assertions made after them show what was
 * persisted.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : SceneTest
{
    /// <summary>
    /// These shortcuts re-read the static save and scene objects on every use, so none of them
    /// holds a reference across Restart. Hero is the first player in the list.
    /// </summary>
    static SaveDataInfo Info => CreatDataJson.SaveDataInfo;
    static AchievementData Ach => CreatDataJson.SaveAchievement;
    static Player Hero => CreatDataJson.ListDataPlayer[0];
    static GameData Gd => GameData.Instance;
    static PlayerMovement Move => GameScene.Player.GetComponent<PlayerMovement>();
    static string Txt(string name) => Get<TextMeshProUGUI>(name).text;
    /// <summary>
    /// The tests treat Hp, the top bar's ValueHp, as a fraction of max health: with a 100 hp hero,
    /// 0.8 means 80 hp left.
    /// </summary>
    static float Hp => Get<TopbarControll>("TopBar").ValueHp;
    static float WolfHp => Get<ItemBase>("Wolf").Hp;
    /// <summary>
    /// Loads the equipment prefab by name from Resources/equipment and returns its Infomations
    /// record, which is the form the equipment list and slots hold.
    /// </summary>
    static Equipments Piece(string name) => Resources.Load<GameObject>("equipment/" + name).GetComponent<EquipController>().Infomations;

    /// <summary>
    /// Run joins every answer with newlines, so the test fails if any command answers at all. Where
    /// a refusal is expected, call Run directly instead.
    /// </summary>
    void Do(params string[] lines) => Assert.Equal("", Run(lines).Trim());

    /// <summary>
    /// The extra lines run inside the level, after the 0.6 second wait that follows the map's play
    /// button.
    /// </summary>
    void Play(params string[] more)
    {
        ToMenu();
        Do("tap BtnAdventure", "tap PanelMapLevel/BtnPlay", "wait 0.6");
        Do(more);
    }

    /// <summary>
    /// Unloads first, then backdates saveTime by the given minutes, so the next load sees that much
    /// time since the last save. Restart unloads once more before it loads.
    /// </summary>
    void Away(double minutes)
    {
        GameScene.Unload();
        PlayerPrefs.SetString("saveTime", DateTime.Now.AddMinutes(-minutes).ToString());
        Restart();
    }

    /// <summary>
    /// Saving at once lets the value outlast the unload and reload that Away does.
    /// </summary>
    void SetStamina(int value)
    {
        Info.Stamina = value;
        CreatDataJson.SaveSetDataInfo();
    }

    [Fact]
    public void Boot()
    {
        // On the first frame the loading panel is up but its play button is hidden. Only the
        // level-0 sword and rank mesh are shown.
        Assert.True(Shown("PanelLoading"));
        Assert.False(Shown("PanelLoading/BtnPlay"));
        Assert.True(Gd.EnemyDict.ContainsKey("Wolf") && Gd.ObjectDict.ContainsKey("Finish"));
        Assert.Same(GameScene.Player.transform, Gd.ProCamera2D.CameraTargets[0].TargetTransform);
        Assert.True(Shown("Sword0") && Shown("RankMesh0"));
        Assert.False(Shown("Sword1") || Shown("RankMesh1"));
        Do("wait 5");
        Assert.Equal(1f, Get<Image>("Loadding").fillAmount);
        Do("tap BtnPlay", "wait 1");
        Assert.True(Shown("PanelToturial"));
        Assert.False(Shown("PanelMainMenu"));
        // The first boot, with no tutorial flag, opened the tutorial. After Restart on the same
        // PlayerPrefs the main menu opens instead, so opening the tutorial once is enough to skip
        // it later.
        Restart();
        Do("wait 5", "tap BtnPlay", "wait 1");
        Assert.True(Shown("PanelMainMenu") && Shown("PlayerUi"));
        Assert.False(Shown("PanelToturial") || Shown("PanelLoading"));
    }

    [Fact]
    public void StaminaComesBack()
    {
        // Being away 37.9 minutes adds 37 stamina (50 to 87), so offline gain counts whole minutes
        // only. The 300 wait afterwards adds one point while the game runs.
        SetStamina(50);
        Away(37.9);
        Assert.Equal(87, Info.Stamina);
        Assert.Equal("87", Txt("PanelMainMenu/_textStamina"));
        Do("wait 300");
        Assert.Equal(88, Info.Stamina);
        Assert.Equal("88", Txt("PanelMainMenu/_textStamina"));
    }

    [Fact]
    public void Tutorial()
    {
        Do("wait 5", "tap BtnPlay", "wait 14");
        Assert.True(Shown("PanelThoai") && Shown("ButtonOk") && Shown("Finish"));
        Assert.StartsWith("Welcome", Get<Text>("TextThoai1").text);
        Do("tap ButtonOk");
        Assert.False(Shown("ButtonOk"));
        Do("wait 6");
        Assert.True(Shown("ButtonOk") && Shown("BtnLeft") && Shown("Tus1_5"));
        Do("tap ButtonOk");
        Assert.False(Shown("PanelThoai"));
        Do("tap GameData ShowPanelThoai", "wait 5", "tap ButtonOk");
        Assert.True(Shown("BtnJump"));
        // Deleting the flag before entering Finish shows that finishing the tutorial level writes
        // toturial = 1 itself, besides returning to the menu.
        PlayerPrefs.DeleteKey("toturial");
        Do("enter Finish");
        Assert.True(Shown("PanelMainMenu") && Shown("PlayerUi"));
        Assert.False(Shown("Player") || Shown("PanelMenuGame"));
        Assert.Equal(1, PlayerPrefs.GetInt("toturial"));
    }

    [Fact]
    public void TutorialFinish_PlayLoadsSavedMaxLevel_LastLevelHasNoFinish()
    {
        // MaxLevel is set before the tutorial ends, so the map's play button starts level 3. That
        // level holds two enemies besides its mini boss and has no FinishMission.
        Info.MaxLevel = 3;
        Do("wait 5", "tap BtnPlay", "wait 14", "enter Finish", "tap BtnAdventure", "tap PanelMapLevel/BtnPlay");
        Assert.Equal(3, Gd.Level);
        Assert.Equal(2, Gd.CreatDataMission.GetComponentsInChildren<EnemyBasic>().Count(e => !(e is EMiniBossController)));
        Assert.Empty(Gd.CreatDataMission.GetComponentsInChildren<FinishMission>());
    }

    [Fact]
    public void MainMenu()
    {
        ToMenu();
        // A fresh save starts with 120 stamina, 500 coins and 20 gems.
        Assert.Equal(("120", "500", "20"), (Txt("PanelMainMenu/_textStamina"), Txt("PanelMainMenu/_textCoin"), Txt("PanelMainMenu/_textGem")));
        var panels = new[] { "MapLevel", "Character", "Inventory", "Shop", "Treasure", "ShopGem", "ShopStamina", "ShopCoin", "Setting", "Achievement", "Daily" };
        var buttons = new[] { "BtnAdventure", "BtnPanelCharacter", "BtnPanelInventory", "BtnPanelShop", "BtnPanelTreasure", "BtnShopGem", "BtnShopStamina", "BtnShopCoin", "BtnPanelSettings", "BtnPanelAchievement", "BtnPanelDaily" };
        // panels[i] pairs with buttons[i] by index, so both arrays must keep the same length and
        // order.
        for (int i = 0; i < panels.Length; i++)
        {
            Do("tap " + buttons[i]);
            Assert.True(Shown("Panel" + panels[i]), panels[i]);
        }
        Do("tap PanelMapLevel/BtnPlay");
        // Coins changed during a level appear on both the main menu and the shop labels after
        // returning home.
        Info.Coin = 777;
        Do("tap BtnPause", "tap PanelPause/BtnHome");
        Assert.Equal("777", Txt("PanelMainMenu/_textCoin"));
        Assert.Equal("777", Txt("PanelShop/TxtCoin"));
        var before = Find("PlayerUi").transform.localEulerAngles.y;
        Do("wait 0.1", "tap BtnPlayerRighttUi");
        Assert.NotEqual(before, Find("PlayerUi").transform.localEulerAngles.y);
    }

    [Fact]
    public void PlayLevel()
    {
        // Equipping Spell1 before the level loads is what activates BtnSPell1; the second spell
        // button stays off.
        CreatDataJson.ChangeSpell1 = Piece("Spell1");
        Play();
        Assert.Equal(1, Gd.Level);
        // Lists only active children and strips (Clone), so instantiated prefabs compare by prefab
        // name.
        string Names(Transform t) => string.Join(",", Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name.Replace("(Clone)", "")));
        Assert.Equal("Wolf,Rock,CameraStop,Finish", Names(Gd.CreatDataMission));
        Assert.Equal("Road,Road,Road,Tree,Tree,Sky,Sky", Names(Gd.CreatDuongChay));
        Assert.Equal(6f, Find("Wolf").transform.position.x);
        Assert.Equal("map_background_wind_chimes", Find("SoundController").GetComponents<AudioSource>()[1].clip.name);
        Assert.True(Shown("BtnAttack") && Shown("BtnPause") && Get<ETCButton>("BtnSPell1").activated);
        Assert.False(Get<ETCButton>("BtnSPell2").activated || Shown("PanelMainMenu"));
    }

    [Fact]
    public void Fight()
    {
        // Holding right for one second moves the hero about five units, and the camera follows to
        // one decimal place.
        Play("down BtnRight", "wait 1", "up BtnRight");
        Assert.InRange(GameScene.Player.transform.position.x, 4.9f, 5.5f);
        Assert.Equal(GameScene.Player.transform.position.x, Find("MainCamera").transform.position.x, 1);
        // One attack with its animation events takes the wolf from 100 to 60 hp. A second press
        // during ConnectAtk2 chains the attack into animator state 6.
        Do("down BtnAttack", "event Attack1", "event EffectAtk1");
        Assert.Equal(60f, WolfHp);
        Assert.True(Shown("Hit") && Shown("EffectAtk_1"));
        Do("down BtnAttack", "event ConnectAtk2");
        Assert.Equal(6, GameScene.Player.GetComponent<PlayerAnimator>().ani);
        Do("event EndAttack", "down BtnLeft", "wait 0.2", "up BtnLeft");
        Assert.False(Move.PlayerLookRight);
        Do("down BtnJump", "wait 0.2");
        Assert.True(GameScene.Player.transform.position.y > 1);
        // The first jump lifts the hero above 1. After a second press and 3 seconds the hero is
        // back on the ground at 0.
        Do("down BtnJump", "wait 3");
        Assert.Equal(0f, GameScene.Player.transform.position.y);
    }

    [Fact]
    public void Hazards()
    {
        // Health falls by 0.02 from the wolf's hurt box, a further 0.04 from the rock and a
        // further 0.05 from the awake mini boss. The rock vanishes on contact and Davo appears.
        Play("enter Wolf/Hurt");
        Assert.Equal(0.98f, Hp, 3);
        Do("enter Rock");
        Assert.Equal(0.94f, Hp, 3);
        Assert.False(Shown("Rock"));
        Assert.True(Shown("Davo"));
        Do("enter Stop", "wait 0.1");
        Assert.False(Gd.ProCamera2D.FollowHorizontal);
        Assert.True(Get<EMiniBossController>("MiniBoss").Active);
        Do("enter MiniBoss/Hurt", "wait 2");
        Assert.Equal(0.89f, Hp, 3);
        Assert.Equal(0.89f, Get<Image>("ImgHp").fillAmount, 2);
        Do("event DespawnObj Davo");
        Assert.False(Shown("Davo"));
    }

    [Fact]
    public void Win()
    {
        // Winning advances Gd.Level to 2 and adds a positive coin bonus. The bonus text, the coin
        // gain and the CollectCoin achievement all carry the same amount.
        Play("enter Finish", "wait 1");
        Assert.True(Shown("PanelWin"));
        Assert.False(Shown("Player") || Shown("BtnAttack"));
        Assert.Equal(2, Gd.Level);
        var bonus = Info.Coin - 500;
        Assert.True(bonus > 0);
        Assert.Equal("Bonus: " + bonus, Txt("TextCoinBonusWin"));
        Assert.Equal("Coin: 500", Txt("TextCoinWin"));
        Assert.Equal(bonus, Ach.CollectCoin);
        // Max level, coins and the achievement are still present after Restart, so the win saved
        // them.
        Restart();
        Assert.Equal(2, Info.MaxLevel);
        Assert.Equal(500 + bonus, Info.Coin);
        Assert.Equal(bonus, Ach.CollectCoin);
    }

    [Fact]
    public void LoseAndContinue()
    {
        // With 10 hp one wolf hit is lethal. Continuing with coins takes 1000 of the 1500 and
        // refills health.
        Hero.Hp = 10;
        Info.Coin = 1500;
        Play("enter Wolf/Hurt");
        Assert.True(Shown("PanelLose2") && Gd.IsLose);
        Do("tap CoinContinue");
        Assert.False(Shown("PanelLose2") || Gd.IsLose);
        Assert.Equal(500, Info.Coin);
        Assert.Equal("500", Txt("PanelMainMenu/_textCoin"));
        Assert.Equal(1f, Hp);
    }

    [Fact]
    public void Continue_TooFewCoins_OpensCoinShop_NoVideoDoesNothing()
    {
        // 999 coins is one short of the 1000 price, so the coin shop opens over the lose panel and
        // nothing is spent. The video continue changes nothing here, and health stays at 0.
        Hero.Hp = 10;
        Info.Coin = 999;
        Play("enter Wolf/Hurt", "tap CoinContinue");
        Assert.True(Shown("PanelShopCoin") && Shown("PanelLose2") && Gd.IsLose);
        Assert.Equal(999, Info.Coin);
        Do("tap PanelShopCoin/BtnBack", "tap AdsContinue");
        Assert.True(Shown("PanelLose2") && Gd.IsLose);
        Assert.Equal(0f, Hp);
    }

    [Fact]
    public void PauseHomeRestartNext()
    {
        Play("tap BtnPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PanelPause"));
        Do("tap PanelPause/HidePause");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PanelPause"));
        // Restart and next level each cost 6 stamina, 120 to 114 to 108, while UseStamina counts 6
        // and then 12. Restarting also refills health.
        Do("enter Wolf/Hurt", "tap BtnPause", "tap PanelPause/BtnRestart", "wait 0.6");
        Assert.Equal(114, Info.Stamina);
        Assert.Equal(6, Ach.UseStamina);
        Assert.Equal(1f, Hp);
        Do("enter Finish", "wait 1", "tap BtnNextLevel", "wait 0.6");
        Assert.Equal(108, Info.Stamina);
        Assert.Equal(12, Ach.UseStamina);
        Assert.Equal(2, Gd.Level);
        Assert.True(Shown("Wolf") && Shown("Player") && !Shown("PanelWin"));
        Do("tap BtnPause", "tap PanelPause/BtnHome");
        Assert.True(Shown("PanelMainMenu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("PanelMenuGame") || Shown("Player"));
        Assert.False(Shown("Wolf") || Shown("Finish"));
    }

    [Fact]
    public void RestartOrNext_ShortOfStamina_OpensStaminaShop()
    {
        // With 5 stamina, less than the 6 a run costs, both next and restart open the stamina shop
        // and spend nothing.
        SetStamina(5);
        Play("enter Finish", "wait 1", "tap BtnNextLevel");
        Assert.True(Shown("PanelShopStamina") && Shown("PanelWin"));
        Do("tap PanelShopStamina/BtnBack", "tap PanelWin/BtnRestart");
        Assert.True(Shown("PanelShopStamina") && Shown("PanelWin"));
        Assert.Equal(5, Info.Stamina);
        Assert.Equal(0, Ach.UseStamina);
    }

    [Fact]
    public void Stamina_CappedAt120_RunningGainOnlyBelow120()
    {
        // Offline gain stops at 120: 110 plus 30 whole minutes would pass the cap. No stamina is
        // added during play while the bar is full.
        SetStamina(110);
        Away(30.5);
        Assert.Equal(120, Info.Stamina);
        Do("wait 300");
        Assert.Equal(120, Info.Stamina);
    }

    [Fact]
    public void HeroLevelAndRank()
    {
        // Going from level 1 to 2 costs 100 coins and from 2 to 3 costs 200. Level 2 shows HP 510,
        // DMG 43 and MAGIC 65, and rank 1 asks for 20 shards.
        Info.Coin = 1000;
        ToMenu();
        Do("tap BtnPanelCharacter");
        Assert.Contains("Level : 1", Txt("_textDes"));
        Assert.Equal("1000/100", Txt("_textCoinUpLv"));
        Do("tap BtnUpgrade");
        Assert.Equal(2, Hero.Level);
        Assert.Equal(900, Info.Coin);
        Assert.Equal("HP : 510\nDMG : 43\nMAGIC : 65", Txt("_textChiso"));
        Assert.Equal("900/200", Txt("_textCoinUpLv"));
        Assert.Equal("0/20", Txt("_textShard"));
        // With level 40 and 25 shards, the rank up to 2 spends 20 shards, leaving 5 of the 120
        // that rank 3 needs. It raises max hp by 400, from 510 to 910.
        Hero.Level = 40;
        Hero.SlgShard = 25;
        Do("tap PanelCharacter/BtnBack", "tap BtnPanelCharacter", "tap BtnUpgradeRank");
        Assert.Equal(2, Hero.Rank);
        Assert.Equal(910, Hero.Hp);
        Assert.Equal("5/120", Txt("_textShard"));
        Assert.True(Get<Button>("_btnAbilitiB").interactable);
        Assert.False(Get<Button>("_btnAbilitiA").interactable);
        Do("tap BtnAbilitiC");
        Assert.Equal("Soul sword", Txt("_textNameAbiliti"));
        Do("tap PanelAbilityInfo/BtnBack");
        Assert.False(Shown("PanelAbilityInfo"));
        Do("tap PanelCharacter/BtnBack");
        Assert.False(Shown("PanelCharacter"));
        Restart();
        Assert.Equal((40, 2, 5), (Hero.Level, Hero.Rank, Hero.SlgShard));
    }

    /// <summary>
    /// Writes the hero fields directly, then closes and reopens the character panel so that its
    /// texts are rebuilt from the new values.
    /// </summary>
    void SetHero(int level, int rank, int shard = 0)
    {
        Hero.Level = level;
        Hero.Rank = rank;
        Hero.SlgShard = shard;
        Do("tap PanelCharacter/BtnBack", "tap BtnPanelCharacter");
    }

    [Fact]
    public void Hero_LevelCostBands()
    {
        // Expected costs at band edges: level 10 costs 1000, level 11 costs 1200, level 20 costs
        // 2100 and level 21 costs 2400, and so on up to level 41. Rank 4 keeps the level cap out
        // of the way.
        Info.Coin = 1199;
        ToMenu();
        Do("tap BtnPanelCharacter");
        foreach (var (level, cost) in new[] { (10, 1000), (11, 1200), (20, 2100), (21, 2400), (30, 3300), (31, 3500), (40, 4400), (41, 4600) })
        {
            SetHero(level, 4);
            Assert.Equal("1199/" + cost, Txt("_textCoinUpLv"));
        }
        // At level 11, 1199 coins are refused for the 1200 cost. With exactly 1200 the upgrade
        // goes through and leaves 0 coins.
        SetHero(11, 1);
        Do("tap BtnUpgrade");
        Assert.Equal("not enough coin!", Txt("_textNotEnough"));
        Info.Coin = 1200;
        Do("tap BtnUpgrade");
        Assert.Equal((12, 0), (Hero.Level, Info.Coin));
        Assert.False(Shown("_textNotEnough"));
    }

    [Fact]
    public void Hero_LevelCapByRank()
    {
        // Each rank caps the level: 40, 60 and 80 for ranks 1 to 3, and 100 at rank 4. Of two taps
        // from cap - 1 only the first counts, and that step adds 3, 6 or 8 damage.
        Info.Coin = 100000;
        ToMenu();
        Do("tap BtnPanelCharacter");
        foreach (var (rank, cap, gain) in new[] { (1, 40, 3), (2, 60, 6), (3, 80, 8) })
        {
            SetHero(cap - 1, rank);
            var dmg = Hero.Damage;
            Do("tap BtnUpgrade", "tap BtnUpgrade");
            Assert.Equal(cap, Hero.Level);
            Assert.Equal(dmg + gain, Hero.Damage);
            Assert.Equal("not enough rank!", Txt("_textNotEnough"));
        }
        // At rank 4, going from 99 to 100 adds 40 hp, and the next tap is refused as max level.
        SetHero(99, 4);
        var hp = Hero.Hp;
        Do("tap BtnUpgrade", "tap BtnUpgrade");
        Assert.Equal((100, hp + 40), (Hero.Level, Hero.Hp));
        Assert.Equal("max level!", Txt("_textNotEnough"));
    }

    [Fact]
    public void Hero_RankUpGatesAndShardCosts()
    {
        ToMenu();
        Do("tap BtnPanelCharacter");
        // Each case misses one requirement. Rank 2 needs level 40 and 20 shards, rank 3 needs
        // level 60 and 120 shards, and rank 4 needs level 80 and 240 shards.
        foreach (var (level, rank, shard, refusal) in new[] { (39, 1, 20, "not enough level!"), (40, 1, 19, "not enough shard!"), (59, 2, 120, "not enough level!"), (79, 3, 240, "not enough level!") })
        {
            SetHero(level, rank, shard);
            Do("tap BtnUpgradeRank");
            Assert.Equal(rank, Hero.Rank);
            Assert.Equal(refusal, Txt("_textNotEnough"));
        }
        SetHero(60, 2, 120);
        Assert.Equal("120/120", Txt("_textShard"));
        // hp is read once before both rank ups. Rank 3 adds 600 and the 1400 total means rank 4
        // adds 800. Each rank up spends all the shards it needs.
        var hp = Hero.Hp;
        Do("tap BtnUpgradeRank");
        Assert.Equal((3, 0, hp + 600), (Hero.Rank, Hero.SlgShard, Hero.Hp));
        Assert.Equal("0/240", Txt("_textShard"));
        SetHero(80, 3, 240);
        Do("tap BtnUpgradeRank");
        Assert.Equal((4, 0, hp + 1400), (Hero.Rank, Hero.SlgShard, Hero.Hp));
        Assert.Equal("max", Txt("_textShard"));
        Assert.True(Get<Button>("_btnAbilitiS").interactable);
        Do("tap BtnUpgradeRank");
        Assert.Equal("max rank!", Txt("_textNotEnough"));
    }

    [Fact]
    public void Equipment()
    {
        // The weapon list from BtnVukhi shows only the sword, as Equip0, and leaves the armor out.
        CreatDataJson.ListDataEquip.Add(Piece("Sword2"));
        CreatDataJson.ListDataEquip.Add(Piece("Armor1"));
        ToMenu();
        Do("tap BtnPanelCharacter", "tap BtnVukhi");
        Assert.Equal(new[] { "Equip0" }, Enumerable.Range(0, Find("Content").transform.childCount).Select(i => Find("Content").transform.GetChild(i).name));
        Do("tap Equip0");
        Assert.Equal("Steel Sword", Txt("TextNameEquipInfo"));
        Assert.True(Shown("BtnChange"));
        Assert.False(Shown("BtnUnEquip"));
        Do("tap BtnChange");
        Assert.Equal(2, CreatDataJson.ChangeSword.Id);
        Assert.True(Shown("Sword2") && Shown("ParticleSword1") && Shown("SwordUI2"));
        Assert.False(Shown("Sword0") || Shown("PanelEquipInfo"));
        Assert.Equal("SpriteEs2", Get<Image>("ImgVukhi").sprite.name);
        // Unequipping brings back the default Sword0. Selling the Steel Sword raises coins from
        // 500 to 650, and after Restart only the armor is left.
        Do("tap BtnVukhi", "tap PanelEquipInfo/BtnUnEquip");
        Assert.Null(CreatDataJson.ChangeSword);
        Assert.True(Shown("Sword0"));
        Do("tap Equip0", "tap BtnSell");
        Assert.Equal(650, Info.Coin);
        Restart();
        Assert.Equal("Leather Armor", Assert.Single(CreatDataJson.ListDataEquip).ItemName);
    }

    [Fact]
    public void Equipment_InventoryOffersChangeOrUnEquip_SpellUnEquipEmptiesItsOwnSlot()
    {
        CreatDataJson.ListDataEquip.Add(Piece("Sword1"));
        CreatDataJson.ListDataEquip.Add(Piece("Spell1"));
        CreatDataJson.ListDataEquip.Add(Piece("Spell2"));
        ToMenu();
        Do("tap BtnPanelInventory", "tap ButtonWeapons", "tap Equip0");
        Assert.True(Shown("BtnChange") && Shown("BtnSell"));
        Assert.False(Shown("BtnUnEquip"));
        // Once a piece is equipped, its entry offers UnEquip instead of Change.
        Do("tap BtnChange", "tap Equip0");
        Assert.True(Shown("BtnUnEquip") && Shown("BtnSell"));
        Assert.False(Shown("BtnChange"));
        // Equipping two spells fills both spell slots. Unequipping the second one clears only its
        // own slot, and Restart shows Fire Ball still in slot 1.
        Do("tap PanelEquipInfo/BtnBack", "tap ButtonSpells", "tap Equip1", "tap BtnChange", "tap Equip2", "tap BtnChange", "tap Equip2", "tap BtnUnEquip");
        Restart();
        Assert.Equal(("Iron Sword", "Fire Ball"), (CreatDataJson.ChangeSword.ItemName, CreatDataJson.ChangeSpell1.ItemName));
        Assert.Null(CreatDataJson.ChangeSpell2);
    }

    [Fact]
    public void Equipment_SellFromHeroSlot_SellsTheEquippedPiece()
    {
        CreatDataJson.ListDataEquip.Add(Piece("Armor1"));
        CreatDataJson.ListDataEquip.Add(Piece("Sword2"));
        ToMenu();
        // Equip1 is the Steel Sword here because it was added second. Reopening the hero weapon
        // slot shows the equipped piece, and selling it both empties the slot and removes it from
        // the list.
        Do("tap BtnPanelCharacter", "tap BtnVukhi", "tap Equip1", "tap BtnChange", "tap BtnVukhi");
        Assert.Equal("Steel Sword", Txt("TextNameEquipInfo"));
        Do("tap BtnSell");
        Assert.Null(CreatDataJson.ChangeSword);
        Assert.Equal("Leather Armor", Assert.Single(CreatDataJson.ListDataEquip).ItemName);
    }

    [Fact]
    public void Skill_Hits2_5xDamage_CooldownRefusesUntilDrained()
    {
        // With damage 20 the skill takes the wolf from 100 to 50 hp, which is 2.5 times damage. A
        // press 4.5 seconds after EndSkill is refused; one 0.6 seconds later is accepted and
        // restarts the cooldown image near full.
        Hero.Damage = 20;
        Play("down BtnRight", "wait 1", "up BtnRight", "down BtnSkill", "event AttackSkill");
        Assert.Equal(50f, WolfHp);
        Do("event EndSkill", "wait 4.5", "down BtnSkill");
        Assert.False(Move.Btn_Skill_bool);
        Do("wait 0.6", "down BtnSkill");
        Assert.True(Move.Btn_Skill_bool);
        Assert.InRange(Get<CoolDownControll>("BtnSkill").ImgCoolDown.fillAmount, 0.9f, 1f);
    }

    [Fact]
    public void Spell_HitsForMagicPower_OnlyWithSpellEquipped()
    {
        Play("down BtnRight", "wait 1", "up BtnRight");
        // Run is used because the press is expected to answer with this refusal; the wolf keeps
        // 100 hp.
        Assert.Equal("BtnSPell1 is not activated", Run("down BtnSPell1"));
        Assert.Equal(100f, WolfHp);
        // Equipping mid-level is followed by a restart from pause before casting. The spell then
        // hits for 60, taking the wolf from 100 to 40.
        CreatDataJson.ChangeSpell1 = Piece("Spell1");
        Do("tap BtnPause", "tap PanelPause/BtnRestart", "wait 0.6", "down BtnRight", "wait 1", "up BtnRight", "down BtnSPell1");
        Assert.Equal(40f, WolfHp);
    }

    [Fact]
    public void Potion_Heals30PercentOfMaxHp_NoneAtZero()
    {
        // With 100 max hp, five wolf hits leave 0.5. The only potion adds 30% of max, giving 0.8.
        // Another hit brings 0.7, and pressing the potion button with none left leaves health
        // there.
        Hero.Hp = 100;
        Info.SlgItemHealth = 1;
        Play("enter Wolf/Hurt", "enter Wolf/Hurt", "enter Wolf/Hurt", "enter Wolf/Hurt", "enter Wolf/Hurt", "down BtnHealing");
        Assert.Equal(0.8f, Hp, 3);
        Assert.Equal(0, Info.SlgItemHealth);
        Assert.Equal("0", Txt("TextHealing"));
        Do("enter Wolf/Hurt", "down BtnHealing");
        Assert.Equal(0.7f, Hp, 3);
        Assert.Equal(0, Info.SlgItemHealth);
    }

    [Fact]
    public void EnemyDeath_Counted_MiniBossHurtOnlyAwake()
    {
        // 300 damage kills the 100 hp wolf with one Attack1. The mini boss keeps all 300 hp until
        // Stop wakes it, then dies to one hit. After Restart it counts as both a kill and a boss
        // kill.
        Hero.Damage = 300;
        Play("down BtnRight", "wait 1", "up BtnRight", "event Attack1");
        Assert.False(Shown("Wolf"));
        Assert.Equal(1, Ach.KillEnemy);
        Do("down BtnRight", "wait 2.6", "up BtnRight", "event Attack1");
        Assert.Equal(300f, Get<ItemBase>("MiniBoss").Hp);
        Do("enter Stop", "event Attack1");
        Assert.False(Shown("MiniBoss"));
        Restart();
        Assert.Equal((2, 1), (Ach.KillEnemy, Ach.KillBoss));
    }

    [Fact]
    public void LossIgnoredAfterWin_WinIgnoredAfterLoss()
    {
        // Whichever ending comes first stands. After a lethal hit, Finish shows no win and pays no
        // coins; after Finish, a later hit shows no loss.
        Hero.Hp = 10;
        Play("enter Wolf/Hurt", "enter Finish", "wait 1");
        Assert.True(Shown("PanelLose2"));
        Assert.False(Shown("PanelWin"));
        Assert.Equal(500, Info.Coin);
        Do("tap PanelLose2/BtnHome", "tap BtnAdventure", "tap PanelMapLevel/BtnPlay", "wait 0.6", "enter Finish", "enter Wolf/Hurt", "wait 1");
        Assert.False(Shown("PanelLose2"));
        Assert.True(Shown("PanelWin"));
    }
}
