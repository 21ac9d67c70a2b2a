using UnityEngine;
using TMPro;

/// <summary>
/// Daily panel: tracks the consecutive-login count and a 30-day reward calendar saved in
/// PlayerPrefs under "SaveDayDaily".
/// </summary>
public class PanelDailyControl : MonoBehaviour
{
    public static PanelDailyControl Ins;
    public Transform ContentDLogin;
    public Transform ContentDQuest;
    public GameObject ItemLogin;
    public GameObject ItemQuest;
    public GameObject DailyLogin;
    public GameObject DailyQuest;
    public GameObject DailyBonus;

    public Sprite ImgLoginOn;
    public Sprite ImgLoginOff;

    public Sprite ImgQuestOn;
    public Sprite ImgQuestOff;

    public Sprite ImgBonusOn;
    public Sprite ImgBonusOff;

    public TextMeshProUGUI TxtTitle;

    public static SaveDay SaveDayDaily;

    private void Awake()
    {
        // Ins and SaveDayDaily must be set in Awake, before any other script reads them.
        Ins = this;
        GetDataSaveDay();
        SetDayReward();
        // The 30 calendar tiles, Id 1 to 30. Id and the reward data are set right after
        // Instantiate, before the tile's Start reads them.
        for (int id = 1; id <= 30; id++)
        {
            GameObject tile = Instantiate(ItemLogin, ContentDLogin);
            tile.name = "Day" + id;
            ItemDailyLogin _script = tile.GetComponent<ItemDailyLogin>();
            _script.Id = id;
            _script.LoadData("DailyLogin/Day" + id);
            _script.TxtDay.text = "Day " + id;
            _script.TxtNumber.text = _script.DailyData.Number.ToString();
        }
    }

    public void BackClick()
    {
        gameObject.SetActive(false);
    }

    public void GetDataSaveDay()
    {
        // On first run, a fresh calendar is written first so the parse below always has data.
        if (PlayerPrefs.GetString("SaveDayDaily", string.Empty) == string.Empty)
        {
            SetDataSaveDay();
        }

        string jsonSaveDayDaily = PlayerPrefs.GetString("SaveDayDaily");
        SaveDayDaily = JsonUtility.FromJson<SaveDay>(jsonSaveDayDaily);
    }

    public void SetDayReward()
    {
        // Days are counted from DateTime.MinValue, so the last of a month and the first of the next
        // differ by 1. Only a difference of exactly 1 counts as a consecutive login; any other
        // change resets the streak to 0.
        int dayCurrent = (System.DateTime.Today - System.DateTime.MinValue).Days;
        if (dayCurrent != SaveDayDaily.DayCurrent)
        {
            if (dayCurrent - SaveDayDaily.DayCurrent == 1)
            {
                CreatDataJson.SaveAchievement.DailyLogin++;
                CreatDataJson.SaveSetAchievement();
            }
            else
            {
                CreatDataJson.SaveAchievement.DailyLogin = 0;
                CreatDataJson.SaveSetAchievement();
            }

            // The calendar moves to the next reward only if the current one was claimed. DayReward
            // is 1-based, so it must stay between 1 and 30.
            if (SaveDayDaily.ReceivedDate[SaveDayDaily.DayReward - 1] == true)
            {
                SaveDayDaily.DayReward++;
            }

            // Counts down from 30 once per new day. At 0, the day after the 30th, the whole calendar
            // restarts from day 1.
            SaveDayDaily.NumberDayReset--;
            SaveDayDaily.DayCurrent = dayCurrent;
        }

        if (SaveDayDaily.NumberDayReset == 0)
        {
            // SetDataSaveDay writes only to PlayerPrefs, so the fresh calendar is read back before
            // the save below.
            SetDataSaveDay();
            GetDataSaveDay();
        }

        SetSaveDataSaveDay();
    }

    void SetDataSaveDay()
    {
        SaveDay saveDayObj = new SaveDay()
        {
            DayReward = 1,
            DayCurrent = (System.DateTime.Today - System.DateTime.MinValue).Days,
            NumberDayReset = 30,
            ReceivedDate = new bool[30]
        };
        string jsonSaveDayDaily = JsonUtility.ToJson(saveDayObj, true);
        PlayerPrefs.SetString("SaveDayDaily", jsonSaveDayDaily);
    }

    public static void SetSaveDataSaveDay()
    {
        string jsonSaveDayDaily = JsonUtility.ToJson(SaveDayDaily, true);
        PlayerPrefs.SetString("SaveDayDaily", jsonSaveDayDaily);
        // Reloading from the written JSON keeps the static copy exactly matching what was saved.
        SaveDayDaily = JsonUtility.FromJson<SaveDay>(jsonSaveDayDaily);
    }
}

[System.Serializable]
public class SaveDay
{
    public int DayReward;
    public int DayCurrent;
    public int NumberDayReset;
    public bool[] ReceivedDate;
}
