/*
 * Tests the daily login calendar and the daily quests by driving the menu scene with scripted taps
 * and reading the saved state back. Calendar writes a SaveDay record as JSON under "SaveDayDaily"
 * to fake an earlier visit. NewDay rewinds the stored day so that the next opening counts as a new
 * day. Restart quits and reloads from PlayerPrefs, so anything checked after it must have been
 * saved.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests : SceneTest
{
    static SaveDataInfo Info => CreatDataJson.SaveDataInfo;
    static bool Tappable(string name) => Get<Button>(name).interactable;
    /// <summary>
    /// Parses the stored JSON on every read, so it shows the save as it stands after the last tap.
    /// </summary>
    static SaveDay Saved => JsonUtility.FromJson<SaveDay>(PlayerPrefs.GetString("SaveDayDaily"));
    /// <summary>
    /// Counts whole days since DateTime.MinValue. Yesterday is exactly one less than today, while
    /// the same date a month back is 28 to 31 less.
    /// </summary>
    static int Day(DateTime date) => (date - DateTime.MinValue).Days;

    /// <summary>
    /// The 30 claim flags match the calendar's 30 tiles. The first claimed flags are set, so
    /// claimed 2 marks Day1 and Day2 as taken.
    /// </summary>
    static void Calendar(int reward, int dayCurrent, int reset, int claimed = 0)
    {
        var day = new SaveDay { DayReward = reward, DayCurrent = dayCurrent, NumberDayReset = reset, ReceivedDate = new bool[30] };
        for (int i = 0; i < claimed; i++) day.ReceivedDate[i] = true;
        PlayerPrefs.SetString("SaveDayDaily", JsonUtility.ToJson(day));
    }

    static void NewDay()
    {
        // Edits the save that is already stored, so it runs after the game has written one, which
        // here is after ToMenu.
        var day = Saved;
        day.DayCurrent = Day(DateTime.Today.AddDays(-1));
        PlayerPrefs.SetString("SaveDayDaily", JsonUtility.ToJson(day));
        // DayResetQuest gets the same day so that the daily quests also see a new day, not only
        // the login calendar.
        PlayerPrefs.SetInt("DayResetQuest", day.DayCurrent);
    }

    [Fact]
    public void DailyLogin()
    {
        ToMenu();
        Run("tap BtnPanelDaily");
        Assert.True(Tappable("Day1"));
        Assert.False(Tappable("Day2"));
        Run("tap Day1");
        Assert.Equal(600, Info.Coin);
        Assert.Equal("600", Get<TMPro.TextMeshProUGUI>("_textCoin").text);
        Assert.False(Tappable("Day1"));
        Assert.True(Find("Day1/ImgClamed").activeSelf);
        Assert.True(Saved.ReceivedDate[0]);
        Run("tap BackClick");
        Assert.False(Shown("PanelDaily"));
    }

    [Fact]
    public void DailyLogin_StreakKeptNextDay_ResetAfterGap()
    {
        ToMenu();
        CreatDataJson.SaveAchievement.DailyLogin = 3;
        // Sets yesterday as the last visit with 30 days left. Opening the panel then raises the
        // streak from 3 to 4, stores today and counts the reset down to 29.
        Calendar(1, Day(DateTime.Today.AddDays(-1)), 30);
        Run("tap BtnPanelDaily");
        Assert.Equal(4, CreatDataJson.SaveAchievement.DailyLogin);
        Assert.Equal(Day(DateTime.Today), Saved.DayCurrent);
        Assert.Equal(29, Saved.NumberDayReset);

        Restart();
        ToMenu();
        Assert.Equal(4, CreatDataJson.SaveAchievement.DailyLogin);
        // The same date a month earlier is a new day, and not the day before.
        Calendar(1, Day(DateTime.Today.AddMonths(-1)), 30);
        Run("tap BtnPanelDaily");
        // A gap of a month resets the streak to 0, yet the reset count still drops by one, to 29.
        Assert.Equal(0, CreatDataJson.SaveAchievement.DailyLogin);
        Assert.Equal(29, Saved.NumberDayReset);
    }

    [Fact]
    public void DailyLogin_TileClaimedOnce_CalendarMovesOnlyPastAClaimedTile()
    {
        ToMenu();
        Calendar(1, Day(DateTime.Today.AddDays(-1)), 30);
        Run("tap BtnPanelDaily");
        Assert.Equal(1, Saved.DayReward);
        Run("tap Day1");
        // Run returns the script's output. The second tap is refused, so coins stay at 600.
        Assert.Contains("cannot be tapped", Run("tap Day1"));
        Assert.Equal(600, Info.Coin);

        Restart();
        ToMenu();
        Run("tap BtnPanelDaily");
        // After a restart on the same day the claim is kept, and Day2 stays locked until a new
        // day.
        Assert.False(Tappable("Day1"));
        Assert.True(Find("Day1/ImgClamed").activeSelf);
        Assert.False(Tappable("Day2"));

        Restart();
        ToMenu();
        NewDay();
        int potions = Info.SlgItemHealth;
        // On a new day Day2 opens, moves DayReward to 2 and grants two health potions.
        Run("tap BtnPanelDaily", "tap Day2");
        Assert.Equal(2, Saved.DayReward);
        Assert.Equal(potions + 2, Info.SlgItemHealth);
        Assert.True(Saved.ReceivedDate[1]);
    }

    [Fact]
    public void DailyLogin_CalendarRestartsAfter30ClaimedDays()
    {
        ToMenu();
        // Runs 32 rounds. Tile day % 30 + 1 gives Day30 at round 29, then Day1 and Day2 again at
        // rounds 30 and 31, which checks that the calendar starts over after 30 claims.
        for (int day = 0; day < 32; day++)
        {
            Run("tap BtnPanelDaily");
            string tile = "Day" + (day % 30 + 1);
            Assert.True(Tappable(tile), tile);
            Run("tap " + tile);
            Assert.True(Saved.ReceivedDate[day % 30]);
            Restart();
            ToMenu();
            NewDay();
        }
    }

    void OpenQuests(int level = 3)
    {
        // The UpgradeHero quest depends on the first hero's level: level 2 keeps it locked and
        // level 3 opens it. "wait 1" lets the panel refresh.
        CreatDataJson.ListDataPlayer[0].Level = level;
        Run("tap BtnPanelAchievement", "wait 1");
    }

    [Fact]
    public void DailyQuests()
    {
        ToMenu();
        OpenQuests();
        Assert.True(Tappable("UpgradeHero"));
        Run("tap UpgradeHero");
        Assert.Equal(700, Info.Coin);
        Assert.Equal(22, Info.Gem);
        Assert.False(Tappable("UpgradeHero"));
        // CountClampDaily counts the claimed daily quests.
        Assert.Equal(1, PlayerPrefs.GetInt("CountClampDaily"));
        Assert.False(Tappable("BuyCoin"));
        Assert.False(Tappable("FinishAllDaily"));
        Assert.False(Tappable("Finish3Mission"));
        Assert.False(Tappable("Use120Stamina"));
    }

    [Fact]
    public void Quest_ClaimableOnceADay_AgainOnANewDay()
    {
        ToMenu();
        OpenQuests(2);
        Assert.False(Tappable("UpgradeHero"));
        CreatDataJson.ListDataPlayer[0].Level = 3;
        // The panel picks up the new level only when it is reopened. After the claim, reopening
        // shows the quest as spent.
        Run("tap PanelAchievement/Back", "tap BtnPanelAchievement", "tap UpgradeHero", "tap PanelAchievement/Back", "tap BtnPanelAchievement");
        Assert.False(Tappable("UpgradeHero"));

        // A restart on the same day keeps the quest spent. A new day opens it again and removes
        // the CountClampDaily key.
        Assert.False(ClaimableAfterRestart(false));
        Assert.True(ClaimableAfterRestart(true));
        Assert.False(PlayerPrefs.HasKey("CountClampDaily"));
        Run("tap UpgradeHero");
        // Each claim of this quest adds 200 coins: 700 after the first and 900 after the second.
        Assert.Equal(900, Info.Coin);

        // Claimed with the quests opened first on a new day, then the login panel first on the next.
        Assert.False(ClaimableAfterRestart(false));
        // Opening the login panel first on a new day must not use up the quest reset.
        Assert.True(ClaimableAfterRestart(true, "tap BtnPanelDaily", "tap BackClick"));
    }

    // Quits and starts again (on a new day if asked), runs the lines, opens the quests.
    bool ClaimableAfterRestart(bool newDay, params string[] lines)
    {
        Restart();
        ToMenu();
        if (newDay) NewDay();
        Run(lines);
        OpenQuests();
        // Read after OpenQuests, so it reflects level 3, which was set there.
        return Tappable("UpgradeHero");
    }

    [Fact]
    public void FinishAllDaily_UnlocksAtExactly8Claims()
    {
        ToMenu();
        // 7 claims keep FinishAllDaily locked. Setting 8 and waiting 0.1 seconds lets the open
        // panel read the count again.
        PlayerPrefs.SetInt("CountClampDaily", 7);
        OpenQuests(1);
        Assert.False(Tappable("FinishAllDaily"));
        PlayerPrefs.SetInt("CountClampDaily", 8);
        Run("wait 0.1");
        Assert.True(Tappable("FinishAllDaily"));
        Run("tap FinishAllDaily", "wait 0.1");
        Assert.Equal(30, Info.Gem);
        Assert.Equal(10, Info.Shard);
        // Claiming it counts as one more claim, taking the count from 8 to 9, and the quest is
        // locked again at 9. ClampAllRequest reads 2 afterwards.
        Assert.Equal(9, PlayerPrefs.GetInt("CountClampDaily"));
        Assert.Equal(2, PlayerPrefs.GetInt("ClampAllRequest"));
        Assert.False(Tappable("FinishAllDaily"));
    }
}
