/*
 * Drives the main menu: it mirrors saved stamina, coin and gem counts in three labels, opens other
 * panels from its buttons with a click sound, and lets a drag turn the menu's player model.
 * Enabling it closes every sub-panel it lists, re-broadcasts the saved coin and gem values through
 * GameData's change events and starts the menu music. Start fills the labels once and subscribes
 * to purchase events, whose handlers rewrite the labels. A monthly gem pack counter kept in
 * PlayerPrefs is decremented on a new day in Start, and its keys are deleted in OnDestroy once it
 * reaches zero.
 */
using System;
using TMPro;
using UnityEngine;

public class MainMenuControl : MonoBehaviour
{
    public TextMeshProUGUI _textStamina;
    public TextMeshProUGUI _textCoin;
    public TextMeshProUGUI _textGem;
    public GameObject[] SwordUI;
    public GameObject[] RankMeshUI;
    public GameObject[] ParticleSwordUI;
    public Transform PlayerUi;
    public Transform EffectPlayerUi;
    /// <summary>
    /// Days left on the monthly gem pack, loaded from the "BuyGemMonth" key; it stays 0 when the
    /// key is absent, and OnDestroy deletes both pack keys whenever it is 0 or less.
    /// </summary>
    private int daysRemain;

    void OnEnable()
    {
        GameData.Instance.HidePanelSettings();
        GameData.Instance.HidePanelCharacter();
        GameData.Instance.HidePanelShopCoin();
        GameData.Instance.HidePanelShopGem();
        GameData.Instance.HideMapLevel();
        GameData.Instance.HidePanelShop();
        GameData.Instance.HidePanelInventory();
        GameData.Instance.HidePanelTreasure();
        // Fired with the saved values so subscribers refresh on each return to the menu; the
        // null-conditional skips a call when nobody has subscribed.
        GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
        GameData.Instance.OnGemChanged?.Invoke(CreatDataJson.SaveDataInfo.Gem);
        SoundController.Instance.PlayBg(SoundController.Instance.Sound.Ui_main_menu, 1f, true);
    }
    void OnDisable()
    {
        
    }
    void Start()
    {
        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();

        // The static BuyItemSuccess is left in OnDestroy; the dispatcher's listeners end with the
        // scene's EventDispatcher.
        PanelShopControl.BuyItemSuccess += BuyItemSuccess;
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemSucess, (param) => BuyGemSuccess((int)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyCoinSuccess, (param) => BuyCoinSuccess((CoinGem)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyStaminaSuccess, (param) => BuyStaminaSuccess((CoinGem)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemMonth, (param) => BuyGemMonth((int)param));
        CheckPackGemMonth();
        
    }
    /// <summary>
    /// Only the day of the month is stored and compared, so at most one decrement happens per
    /// launch on a new day number. Example: 3 days stored with day 10, opened on day 11, saves 2
    /// days and day 11; opening again on day 11 changes nothing.
    /// </summary>
    void CheckPackGemMonth()
    {
        
        if (PlayerPrefs.HasKey("BuyGemMonth"))
        {
            daysRemain = PlayerPrefs.GetInt("BuyGemMonth");
            var day = PlayerPrefs.GetInt("DayBuyPack");
            var dayNow = DateTime.Now.Day;
            if (dayNow != day)
            {
                daysRemain -= 1;
                PlayerPrefs.SetInt("BuyGemMonth", daysRemain);
                PlayerPrefs.SetInt("DayBuyPack", dayNow);   
            }
        }
    }
    /// <summary>
    /// Overwrites the counter from the event payload without saving it; OnDestroy then judges
    /// deletion from this value.
    /// </summary>
    void BuyGemMonth(int value)
    {
        daysRemain = value;
    }
    /// <summary>
    /// Both arguments are ignored; the coin label is re-read from the save data.
    /// </summary>
    private void BuyItemSuccess(int costCoin, int idItem)
    {
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
    }
    /// <summary>
    /// Unlike the item and gem handlers, these labels take their numbers from the event's CoinGem
    /// payload rather than from the save data.
    /// </summary>
    void BuyCoinSuccess(CoinGem coingem)
    {
        _textCoin.text = coingem.Coin.ToString();
        _textGem.text = coingem.Gem.ToString();
        _textStamina.text = coingem.Stamina.ToString();
    }
    void BuyStaminaSuccess(CoinGem coingem)
    {
        _textStamina.text = coingem.Stamina.ToString();
        _textGem.text = coingem.Gem.ToString();
        _textStamina.text = coingem.Stamina.ToString();
    }
    void BuyGemSuccess(int value)
    {
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
    }
         
    public void BtnShopGem()
    {
        GameData.Instance.ShowPanelShopGem();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnShopStamina()
    {
        GameData.Instance.ShowPanelShopStamina();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnShopCoin()
    {
        GameData.Instance.ShowPanelShopCoin();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelSettings()
    {
        GameData.Instance.ShowPanelSettings();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnAdventure()
    {
        GameData.Instance.ShowMapLevel();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelShop()
    {
        GameData.Instance.ShowPanelShop();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelTreasure()
    { 
        GameData.Instance.ShowPanelTreasure();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelCharacter()
    {
        GameData.Instance.ShowPanelCharacter(); 
        // Start is called by hand so the character panel refreshes its contents each time it is
        // opened, not only on its first enable.
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelInventory()
    {
        GameData.Instance.ShowPanelInventory();
        // The inventory tab follows GameData.TypeSlotEquip, matched against the slot strings in
        // TagAndPrefaps; any other value, null included, opens the item tab.
        if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.eat)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
        }
        else if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.spell)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        }
        else if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.eam)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonAmors();
        }
        else if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.es)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
        }
        else
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonItem();
        }
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelAchievement()
    {
        GameData.Instance.ShowPanelAchievement();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }
    public void BtnPanelDaily()
    {
        GameData.Instance.ShowPanelDaily();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    /// <summary>
    /// Touch x seen on the previous call of BtnPlayerLeftUi; starts at 0.
    /// </summary>
    private float _oldPostX;
    public void BtnPlayerLeftUi()
    {
        // Needs at least one active touch. A finger moving left (x below the last value) turns the
        // model around its local +Y by 200 degrees times Time.deltaTime; moving right or holding
        // still turns it the other way.
        if (_oldPostX > Input.touches[0].position.x )
        {
            PlayerUi.Rotate(Vector3.up * (Time.deltaTime * 200), Space.Self);
        }
        else 
        {
            PlayerUi.Rotate(Vector3.down * (Time.deltaTime * 200), Space.Self);
        }

        if (Math.Abs(_oldPostX - Input.touches[0].position.x) > 0)
        {
            _oldPostX = Input.touches[0].position.x;
        }
    }
    public void BtnPlayerRighttUi()
    {
        PlayerUi.Rotate(Vector3.down * (Time.deltaTime * 200), Space.Self);
    }
    void OnDestroy()
    {
        // Without this the static event would keep calling into the destroyed component.
        PanelShopControl.BuyItemSuccess -= BuyItemSuccess;
        if (daysRemain <= 0)
        {
            PlayerPrefs.DeleteKey("BuyGemMonth");
            PlayerPrefs.DeleteKey("DayBuyPack");
        }
    }
}
