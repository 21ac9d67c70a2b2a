/*
 * Shows one day of a daily login reward list and grants that day's reward when its button is
 * clicked. Awake hides the claim markers and locks the button. Start then reads the shared saved
 * state in PanelDailyControl.SaveDayDaily to mark claimed days and unlock only the current
 * unclaimed day. A click dispatches on DailyData's reward type, adds the reward to CreatDataJson's
 * saved data, writes it, and records the day as received.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyLogin : MonoBehaviour
{
    /// <summary>
    /// Reward definition for this day; it must be assigned, by LoadData or in the Inspector, before
    /// the button is clicked.
    /// </summary>
    public DailyLoginConfig DailyData;
    public Image ImgIcon, CheNen, ImgClamed, ImgdayReward;
    public Text TxtNumber, TxtDay;
    public Button BtnClamp;
    /// <summary>
    /// One-based day number: day 1 reads ReceivedDate[0] and is compared with DayReward.
    /// </summary>
    public int Id;
    /// <summary>
    /// Everything starts hidden and locked so that only Start's checks can reveal or unlock it.
    /// </summary>
    private void Awake()
    {
        CheNen.gameObject.SetActive(false);
        ImgClamed.gameObject.SetActive(false);
        BtnClamp.interactable = false;
        ImgdayReward.gameObject.SetActive(false);
    }

    void Start()
    {
        BtnClamp.onClick.AddListener(ClampClick);
        bool received = PanelDailyControl.SaveDayDaily.ReceivedDate[Id - 1];
        if (received == true)
        {
            CheNen.gameObject.SetActive(true);
            ImgClamed.gameObject.SetActive(true);
        }
        // The button unlocks only on the current reward day and only while that day is unclaimed,
        // so a day can be claimed once.
        if (Id == PanelDailyControl.SaveDayDaily.DayReward)
        {
            if (!received)
            {
                BtnClamp.interactable = true;
                ImgdayReward.gameObject.SetActive(true);
            }
        }
    }
    public void LoadData(string path)
    {
        DailyData = Resources.Load<DailyLoginConfig>(path);
    }
    void ClampClick()
    {
        // Coin and gem rewards go to currency totals, health to a counter and shards to the first
        // player record; the other types add inventory items.
        switch (DailyData.TypeItemDL)
        {
            case TypeItemDailyLogin.Coin:
                Debug.Log("Coin");
                ClampCoinGem(DailyData.Number, 0, 0);
                break;
            case TypeItemDailyLogin.ItemHealth:
                ClampHealth();
                Debug.Log("ItemHealth");
                break;
            case TypeItemDailyLogin.ItemBread:
                ClampItem(TagAndPrefaps.Ins._items.bread);
                Debug.Log("ItemBread");
                break;
            case TypeItemDailyLogin.ItemStamina:
                ClampItem(TagAndPrefaps.Ins._items.stamina);
                Debug.Log("ItemStamina");
                break;
            case TypeItemDailyLogin.ItemMeats:
                ClampItem(TagAndPrefaps.Ins._items.meats);
                Debug.Log("ItemMeats");
                break;
            case TypeItemDailyLogin.Itemx2Coin:
                ClampItem(TagAndPrefaps.Ins._items.x2coin);
                Debug.Log("Itemx2Coin");
                break;
            case TypeItemDailyLogin.ItemTicket:
                ClampItem(TagAndPrefaps.Ins._items.ticket);
                Debug.Log("ItemTicket");
                break;
            case TypeItemDailyLogin.Gem:
                Debug.Log("Gem");
                ClampCoinGem(0, DailyData.Number, 0);
                break;
            case TypeItemDailyLogin.GuradianShard:
                ClampGradianShard();
                break;
        }
    }
    void ClampItem(GameObject obj)
    {
        ActiveClamed();
        SaveDayDailyReceived();
        // Appends Number copies built from the prefab's ItemControll data and saves once, so
        // Number 3 adds three entries. Number 0 adds nothing, but the day still counts as claimed.
        for (int i = 0; i < DailyData.Number; i++)
        {
            ItemControll _item = obj.GetComponent<ItemControll>();
            Items _DataInfo = new Items();
            _DataInfo.Id = _item.Infomations.Id;
            _DataInfo.ItemName = _item.Infomations.ItemName;
            _DataInfo.AddStamina = _item.Infomations.AddStamina;
            _DataInfo.AddCoin = _item.Infomations.AddCoin;
            _DataInfo.BuyCost = _item.Infomations.BuyCost;
            _DataInfo.SellCost = _item.Infomations.SellCost;
            CreatDataJson.ListDataItems.Add(_DataInfo);
        }
        CreatDataJson.SaveSetDataItems();
        BtnClamp.interactable = false;
    }
    void ClampHealth()
    {
        ActiveClamed();
        SaveDayDailyReceived();
        CreatDataJson.SaveDataInfo.SlgItemHealth += DailyData.Number;
        CreatDataJson.SaveSetDataInfo();
        BtnClamp.interactable = false;
    }
    void ClampCoinGem(int coin, int gem, int stamina)
    {
        ActiveClamed();
        SaveDayDailyReceived();
        CreatDataJson.SaveDataInfo.Coin += coin;
        CreatDataJson.SaveDataInfo.Gem += gem;
        CreatDataJson.SaveDataInfo.Stamina += stamina;
        CreatDataJson.SaveSetDataInfo();
        //event
        CoinGem coinGem = new CoinGem();
        coinGem.Coin = CreatDataJson.SaveDataInfo.Coin;
        coinGem.Gem = CreatDataJson.SaveDataInfo.Gem;
        coinGem.Stamina = CreatDataJson.SaveDataInfo.Stamina;
        this.PostEvent(EventID.BuyCoinSuccess, coinGem);
    }
    void ClampGradianShard()
    {
        ActiveClamed();
        SaveDayDailyReceived();
        // Only the first player record receives the shards.
        CreatDataJson.ListDataPlayer[0].SlgShard += DailyData.Number;
        CreatDataJson.SaveSetDataPlayer();
        Debug.Log(CreatDataJson.ListDataPlayer.Length);
        Debug.Log("GuradianShard");
    }
    private void ActiveClamed()
    {
        ImgClamed.gameObject.SetActive(true);
        BtnClamp.interactable = false;
        CheNen.gameObject.SetActive(true);
        ImgdayReward.gameObject.SetActive(false);
    }
    /// <summary>
    /// Marks DayReward's slot rather than Id's, which matches because the button is clickable only
    /// when Id equals DayReward.
    /// </summary>
    private void SaveDayDailyReceived()
    {
        var _day = PanelDailyControl.SaveDayDaily.DayReward;
        Debug.Log(_day);
        PanelDailyControl.SaveDayDaily.ReceivedDate[_day - 1] = true;
        PanelDailyControl.SetSaveDataSaveDay();

    }
}
