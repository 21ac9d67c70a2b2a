/*
 * Tests the menu's equipment shop, treasure, stamina and gem purchases, achievement tabs, Facebook
 * login, the countdown timer and the TagAndPrefaps tools through scripted taps on the scene.
 * Restart saves and reloads, and RestartWith edits the save between those two steps, which lets
 * the countdown tests fake time spent away. PayingStore replaces UnityIap.Instance so that in-app
 * purchases succeed at once; with the default store, gem purchases are not completed. Coin and gem
 * figures in the asserts follow from the starting save.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Calls onPaid at once for any key, so a purchase completes without a store.
/// </summary>
public class PayingStore : UnityIap
{
    public override void BuyNonConsumable(string key, Action onPaid) => onPaid();
}

public class MenuTests : SceneTest
{
    static SaveDataInfo Info => CreatDataJson.SaveDataInfo;
    static string Tmp(string name) => Get<TextMeshProUGUI>(name).text;

    // Quitting saves the countdown; beforeLoad edits the save while the game is closed.
    void RestartWith(Action beforeLoad)
    {
        SceneLoop.Resetting += beforeLoad;
        // The finally block removes the handler even if Restart throws, so later restarts in the
        // same test do not run beforeLoad again.
        try { Restart(); } finally { SceneLoop.Resetting -= beforeLoad; }
    }

    [Fact]
    public void EquipmentShop()
    {
        ToMenu();
        int owned = CreatDataJson.ListDataEquip.Count;
        Run("tap BtnPanelShop", "tap BtnArmors", "tap ShopItemNew#2");
        Assert.Equal("Iron Armor", Tmp("PanelShop/TxtName"));
        // Iron Armor leaves 100 coins and is appended to the equipment list at rate 1. The buy
        // popup closes after YesBuy.
        Run("tap BtnBuy", "tap YesBuy");
        Assert.Equal(100, Info.Coin);
        Assert.Equal("100", Tmp("PanelShop/TxtCoin"));
        Assert.Equal(owned + 1, CreatDataJson.ListDataEquip.Count);
        Assert.Equal("Iron Armor", CreatDataJson.ListDataEquip.Last().ItemName);
        Assert.Equal(1, CreatDataJson.ListDataEquip.Last().Rate);
        Assert.False(Shown("PopupBuy"));
        Run("tap BtnClose");
        Assert.False(Shown("PanelShop"));
    }

    [Fact]
    public void Shop_TooFewCoinsPopup_EqualCoinsBuy_EachBuyAddsACopy()
    {
        ToMenu();
        // 99 coins is one short of the 100 the sword costs, so the too-few-coins popup shows
        // instead of the buy popup.
        Info.Coin = 99;
        Run("tap BtnPanelShop", "tap BtnBuy");
        Assert.True(Shown("PanelShop/Popup"));
        Assert.False(Shown("PopupBuy"));
        Run("tap BtnXPopupClick");
        Assert.False(Shown("PanelShop/Popup"));

        // 200 coins buy exactly two swords and end at 0, which shows that equal coins are enough.
        // NoBuy closes the popup without charging.
        Info.Coin = 200;
        int owned = CreatDataJson.ListDataEquip.Count;
        Run("tap BtnBuy", "tap NoBuy");
        Assert.False(Shown("PopupBuy"));
        Assert.Equal(200, Info.Coin);
        Run("tap BtnBuy");
        Assert.Equal("100", Get<Text>("TxtCost").text);
        Run("tap YesBuy", "tap BtnBuy");
        Assert.True(Shown("PopupBuy"));
        Run("tap YesBuy");
        Assert.Equal(0, Info.Coin);
        var bought = CreatDataJson.ListDataEquip.Skip(owned).ToList();
        Assert.Equal(2, bought.Count);
        Assert.All(bought, e => Assert.Equal("Iron Sword", e.ItemName));
        // Each purchase stores its own object, separate from the prefab's Infomations. Changing
        // one bought item therefore leaves the other item and the prefab as they are.
        Assert.NotSame(bought[0], bought[1]);
        Assert.NotSame(Resources.Load<GameObject>("equipment/Sword1").GetComponent<EquipController>().Infomations, bought[0]);
    }

    [Fact]
    public void Treasure()
    {
        ToMenu();
        Run("tap BtnPanelTreasure", "tap ShopItem2");
        // Buying ShopItem2 takes the coins down to 300 and locks only that row.
        Assert.Equal(300, Info.Coin);
        Assert.Equal("300", Tmp("_textCoin"));
        Assert.True(Shown("ShopItem2/ImgLock"));
        Assert.False(Shown("ShopItem1/ImgLock"));
    }

    [Fact]
    public void Treasure_BoughtOnce_RefusedWhenShort_LockedAfterRestart()
    {
        ToMenu();
        // The second tap on a bought item charges nothing, so coins stay at 400.
        Run("tap BtnPanelTreasure", "tap ShopItem1", "tap ShopItem1");
        Assert.Equal(400, Info.Coin);
        Info.Coin = 299;
        // 299 coins are refused for ShopItem3, which stays unlocked.
        Run("tap ShopItem3");
        Assert.Equal(299, Info.Coin);
        Assert.False(Shown("ShopItem3/ImgLock"));

        Restart();
        ToMenu();
        Run("tap BtnPanelTreasure");
        Assert.True(Shown("ShopItem1/ImgLock"));
        Assert.False(Shown("ShopItem3/ImgLock"));
        // After the restart the lock is still saved, and tapping ShopItem1 again costs nothing.
        Run("tap ShopItem1");
        Assert.Equal(400, Info.Coin);
        // Rows of the scene before the restart no longer answer a purchase.
        Run("tap ShopItem3");
        // Each item is listed once in buying order: 1 before the restart and 3 after it.
        Assert.Equal(new[] { 1, 3 }, PanelShopControl.ListIDBuy.ListId);
    }

    [Fact]
    public void StaminaShop()
    {
        ToMenu();
        // All 10 gems are spent on 30 stamina, taking it from 120 to 150, and the panel closes.
        Info.Gem = 10;
        Run("tap BtnShopStamina", "tap BuyStamina");
        Assert.Equal(0, Info.Gem);
        Assert.Equal(150, Info.Stamina);
        Assert.Equal("150", Tmp("_textStamina"));
        Assert.Equal("0", Tmp("_textGem"));
        Assert.False(Shown("PanelShopStamina"));
    }

    [Fact]
    public void StaminaShop_TooFewGems_OffersGemShop()
    {
        ToMenu();
        // With one gem short, the popup offers the gem shop and nothing is spent. YesBtnClick
        // swaps the stamina panel for the gem shop.
        Info.Gem = 9;
        Run("tap BtnShopStamina", "tap BuyStamina");
        Assert.True(Shown("PopupBuyGem"));
        Assert.Equal(9, Info.Gem);
        Assert.Equal(120, Info.Stamina);
        Run("tap NoBtnClick");
        Assert.False(Shown("PopupBuyGem"));
        Run("tap BuyStamina", "tap YesBtnClick");
        Assert.False(Shown("PanelShopStamina"));
        Assert.True(Shown("PanelShopGem"));
    }

    [Fact]
    public void GemShop()
    {
        ToMenu();
        // With the default store neither pack completes. Gems stay at 20, a "not completed"
        // message is logged and no monthly days are stored, so the label shows the full 30.
        Run("tap BtnShopGem", "tap GemItem3", "tap GemItem1");
        Assert.Equal(20, Info.Gem);
        Assert.Contains(Debug.Messages, m => m.Contains("not completed"));
        Assert.False(PlayerPrefs.HasKey("BuyGemMonth"));
        Assert.Equal("30 has left", Tmp("GemMonth/TxtDay"));
    }

    [Fact]
    public void GemPack_DoubleOnFirstPurchase_SingleAfter()
    {
        UnityIap.Instance = new PayingStore();
        ToMenu();
        // The first buy of a pack doubles it: 20 + 2 × 60 = 140, then a second buy adds 60 more to
        // reach 200. GemItem3's first buy reaches 500.
        Run("tap BtnShopGem", "tap GemItem2");
        Assert.Equal(140, Info.Gem);
        Assert.Equal("140", Tmp("_textGem"));
        Run("tap GemItem2");
        Assert.Equal(200, Info.Gem);
        Run("tap GemItem3");
        Assert.Equal(500, Info.Gem);

        Restart();
        ToMenu();
        // The first-buy double is saved, so after the restart GemItem2 adds a single 60, from 500
        // to 560.
        Run("tap BtnShopGem", "tap GemItem2");
        Assert.Equal(560, Info.Gem);
    }

    [Fact]
    public void GemMonth_GrantsGemsAnd30Days_CountsDownOnANewDay()
    {
        UnityIap.Instance = new PayingStore();
        ToMenu();
        // The monthly pack adds 300 gems, from 20 to 320. It also stores 30 days and the day of
        // the month it was bought.
        Run("tap BtnShopGem", "tap GemItem1");
        Assert.Equal(320, Info.Gem);
        Assert.Equal("320", Tmp("_textGem"));
        Assert.Equal(30, PlayerPrefs.GetInt("BuyGemMonth"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("DayBuyPack"));

        Restart();
        ToMenu();
        Assert.Equal(30, PlayerPrefs.GetInt("BuyGemMonth"));
        // Day % 28 + 1 is always a valid day of any month and never today's, e.g. 28 gives 1 and 5
        // gives 6. The next start therefore counts a new day and takes one off, from 30 to 29.
        PlayerPrefs.SetInt("DayBuyPack", DateTime.Now.Day % 28 + 1);
        Restart();
        ToMenu();
        Assert.Equal(29, PlayerPrefs.GetInt("BuyGemMonth"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("DayBuyPack"));
        Run("tap BtnShopGem");
        Assert.Equal("29 has left", Tmp("GemMonth/TxtDay"));

        // With one day left and a past day stored, the next start counts down to 0. The start
        // after that removes the key, even without ToMenu.
        PlayerPrefs.SetInt("BuyGemMonth", 1);
        PlayerPrefs.SetInt("DayBuyPack", 0);
        Restart();
        ToMenu();
        Assert.Equal(0, PlayerPrefs.GetInt("BuyGemMonth"));
        Restart();
        Assert.False(PlayerPrefs.HasKey("BuyGemMonth"));
    }

    [Fact]
    public void AchievementTabs()
    {
        ToMenu();
        Run("tap BtnPanelAchievement", "tap BtnAchie");
        Assert.True(Shown("ScrollAchie"));
        Assert.False(Shown("ScrollDaily"));
        // The achievement button's sprite shows which tab is open: sp_tap1 for achievements and
        // sp_tap2 for quests.
        Assert.Equal("sp_tap1", Get<Image>("BtnAchie").sprite.name);
        Run("tap BtnQuest");
        Assert.True(Shown("ScrollDaily"));
        Assert.False(Shown("ScrollAchie"));
        Assert.Equal("sp_tap2", Get<Image>("BtnAchie").sprite.name);
        Run("tap PanelAchievement/Back");
        Assert.False(Shown("PanelAchievement"));
    }

    [Fact]
    public void FacebookLogin()
    {
        ToMenu();
        Run("tap BtnPanelSettings");
        // The avatar is empty until login sets it, and login also logs a share link.
        Assert.Null(Get<Image>("PanelSetting/Avatar").sprite);
        Run("tap BtnLoginFaceBook");
        Assert.NotNull(Get<Image>("PanelSetting/Avatar").sprite);
        Assert.Contains(Debug.Messages, m => m.StartsWith("share link: http"));
    }

    /// <summary>
    /// Takes the second and third fields of the timer text as minutes and seconds, e.g. "0:04:59"
    /// gives 4 × 60 + 59 = 299. The first field is ignored.
    /// </summary>
    int Left()
    {
        var t = Run("tap CountDown GetTime").Split(':');
        return int.Parse(t[1]) * 60 + int.Parse(t[2]);
    }

    [Fact]
    public void Countdown()
    {
        ToMenu();
        int left = Left();
        Run("wait 10");
        Assert.Equal(left - 10, Left());
        Restart();
        ToMenu();
        // The timer keeps running while the game is closed, so the range allows 11 to 20 seconds
        // in total to have passed by the time of the restart. CountDownd stays 0 while the timer
        // has not finished.
        Assert.InRange(Left(), left - 20, left - 11);
        Assert.Equal(0, PlayerPrefs.GetInt("CountDownd"));
    }

    [Fact]
    public void Countdown_Completes_ResumesLessTimeAway()
    {
        ToMenu();
        int fresh = Left();
        // 300 seconds finish a fresh countdown and set CountDownd to 1. The next start then begins
        // a fresh countdown.
        Run("wait 300");
        Assert.Equal(1, PlayerPrefs.GetInt("CountDownd"));
        Restart();
        ToMenu();
        Assert.Equal(fresh, Left());
        // CountDownl holds the quit time. Moving it 100 seconds back takes about 100 seconds off
        // the restored timer.
        RestartWith(() => PlayerPrefs.SetString("CountDownl", DateTime.Now.AddSeconds(-100).ToString()));
        ToMenu();
        Assert.InRange(Left(), fresh - 110, fresh - 101);
        // A further 200 seconds away, on top of the roughly 100 already gone, finishes the
        // countdown while loading, before ToMenu.
        RestartWith(() => PlayerPrefs.SetString("CountDownl", DateTime.Now.AddSeconds(-200).ToString()));
        Assert.Equal(1, PlayerPrefs.GetInt("CountDownd"));
    }

    [Fact]
    public void ReferenceTools()
    {
        var tags = Get<TagAndPrefaps>("TagAndPrefaps");
        // AddRefereneAll fills the cleared fields from Resources by folder and prefab name.
        // CreateClass writes the folder's class file under Folder.
        tags._effects.Hit = null;
        tags._items.bag = null;
        Run("tap TagAndPrefaps AddRefereneAll");
        Assert.Same(Resources.Load<GameObject>("effects/Hit"), tags._effects.Hit);
        Assert.Same(Resources.Load<GameObject>("items/bag"), tags._items.bag);
        Run("tap TagAndPrefaps CreateClass");
        Assert.Contains("public class effects{", File.ReadAllText(Path.Combine(Folder, "effects.cs")));
    }

    [Fact]
    public void CreateClass_WritesOneLineClassOfTheFolder()
    {
        var file = Path.Combine(Folder, "obstacles.cs");
        // The old text in the file checks that CreateClass replaces it whole. Rock, the only
        // field, is the only prefab of the obstacles folder.
        File.WriteAllText(file, "old\nclass");
        Get<TagAndPrefaps>("TagAndPrefaps").FolderName = "obstacles";
        Run("tap TagAndPrefaps CreateClass");
        Assert.Equal("using System;using UnityEngine;[Serializable]public class obstacles{public GameObject Rock;}", File.ReadAllText(file));
    }

    [Fact]
    public void LoggingHelpers()
    {
        // Cleared first so that only these calls count. Log formats its arguments, and LogWarning
        // and a false Warning add "Warning: ". A true Warning logs nothing, and a false Assert
        // neither throws nor logs.
        Debug.Messages.Clear();
        Common.Log("a");
        Common.Log("{0}-{1}", 1, 2);
        Common.LogWarning("w", null);
        Common.Warning(true, "skipped");
        Common.Warning(false, null, "x{0}", 3);
        Common.Assert(false, "no throw");
        Assert.Equal(new[] { "a", "1-2", "Warning: w", "Warning: x3" }, Debug.Messages);
    }
}
