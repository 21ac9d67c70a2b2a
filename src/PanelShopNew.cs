/*
 * Runs the equipment shop panel: four category tabs (weapon, armor, artifact, spell), each with a
 * scroll list of tappable entries, a detail pane for the selected item, and a buy flow. The buy
 * flow opens either a confirm popup or a not-enough-coins popup. Awake builds one entry per
 * element of each List field and selects the weapon tab. OnEnable, tab clicks and the ShopItem
 * event all fill the detail pane through SetData. TypeItem and IndexItem hold the current
 * selection, and YesBuy reads them to pick the record it copies into the saved equipment list.
 * Sprite arrays run one slot ahead of the lists: sprite i + 1 belongs to list element i.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelShopNew : MonoBehaviour
{
    [Header("---- BUTTON ----")]
    public Button BtnWeapon;
    [Space(5)]
    public Button BtnArmors;
    [Space(5)]
    public Button BtnArtifacts;
    [Space(5)]
    public Button BtnSpells;

    [Header("---- BUTTON ----")]
    public Button BtnBuy;
    [Space(5)]
    public Button BtnClose;

    [Header("---- SCROLLVIEW ----")]
    public GameObject ScrollWeapon;
    [Space(5)]
    public GameObject ScrollArmors;
    [Space(5)]
    public GameObject ScrollArtifacts;
    [Space(5)]
    public GameObject ScrollSpells;

    [Header("---- POPUP ----")]
    public GameObject Popup;
    [Space(5)]
    public GameObject PopupBuy;

    [Header("---- CONTENT TRANSFORM ----")]
    public Transform ContentWeapon;
    [Space(5)]
    public Transform ContentArmor;
    [Space(5)]
    public Transform ContentArtifac;
    [Space(5)]
    public Transform ContentSpell;

    [Space(5)]
    private Vector3 VtPos;

    [Header("---- LIST ----")]
    public List<GameObject> ListWeapons;
    [Space(5)]
    public List<GameObject> ListArmors;
    [Space(5)]
    public List<GameObject> ListArtifacts;
    [Space(5)]
    public List<GameObject> ListSpells;

    [Space(10)]
    public GameObject ShopItem;

    [Space(5)]
    public Image Icon;
    [Space(5)]
    public Image IconBuy;
    [Space(5)]
    public Text TxtCost;
    [Space(5)]
    public TextMeshProUGUI TxtCoin;
    [Space(5)]
    public TextMeshProUGUI TxtGem;
    [Space(5)]
    public TextMeshProUGUI TxtName;
    [Space(5)]
    public TextMeshProUGUI TxtClass;
    [Space(5)]
    public TextMeshProUGUI TxtRank;
    [Space(5)]
    public TextMeshProUGUI TxtLevel;
    [Space(5)]
    public TextMeshProUGUI TxtHp;
    [Space(5)]
    public TextMeshProUGUI TxtDmg;
    [Space(5)]
    public TextMeshProUGUI TxtBuy;
    [Space(5)]
    public TextMeshProUGUI TxtSell;

    /// <summary>
    /// Parsed in BtnBuyClick and spent in YesBuy, so YesBuy relies on a preceding BtnBuyClick that
    /// found enough coins.
    /// </summary>
    private int CostBuy;
    /// <summary>
    /// One-based: the list element is IndexItem - 1 and the sprite is array[IndexItem]. For
    /// example, the third armor gives IndexItem 3, ListArmors[2] and SpriteEam[3].
    /// </summary>
    private int IndexItem;
    /// <summary>
    /// Picks which list OnEnable and YesBuy read; CheckIndex and the tab handlers keep it in step
    /// with IndexItem.
    /// </summary>
    private TypeItems TypeItem;

    /// <summary>
    /// Assigned only in YesBuy; holds the controller whose Infomations record is copied into the
    /// save.
    /// </summary>
    private EquipController Info;

    private string _warrior = "Warrior";
    private string _dualblade = "Dualblade";
    private string _battleMage = "BattleMage";
    private string _all = "All";

    #region Init Data
    /// <summary>
    /// SetInit sets the default tab and hides both popups before CreateItem spawns entries. Unity
    /// calls OnEnable after Awake and before Start, so the first OnEnable already sees TypeItem
    /// Weapon.
    /// </summary>
    private void Awake()
    {
        SetInit();
        CreateItem();
    }

    /// <summary>
    /// Runs every time the panel is shown. TypeItem survives closing the panel, so reopening
    /// returns to the last tab with its first element selected.
    /// </summary>
    private void OnEnable()
    {
        switch (TypeItem)
        {
            case TypeItems.Weapon:
                SetInitData(GameData.Instance.SpriteEs, ListWeapons);
                break;
            case TypeItems.Armor:
                SetInitData(GameData.Instance.SpriteEam, ListArmors);
                break;
            case TypeItems.Artifact:
                SetInitData(GameData.Instance.SpriteEat, ListArtifacts);
                break;
            case TypeItems.Spell:
                SetInitData(GameData.Instance.SpriteEsp, ListSpells);
                break;
        }
    }

    /// <summary>
    /// The ShopItem handler and the tab listeners are hooked once here. Coin and gem labels are
    /// read from the save at this point, and of the two only TxtCoin is refreshed later, in YesBuy.
    /// </summary>
    void Start()
    {
        RegisterEvent();
        AddBtnListener();
        TxtCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        TxtGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
    }

    private void SetInit()
    {
        Popup.SetActive(false);
        PopupBuy.SetActive(false);

        SetColorButton(BtnWeapon, ScrollWeapon);
        TypeItem = TypeItems.Weapon;
        // Index 1 is the first list element, at list position 0.
        IndexItem = 1;
    }

    private void CreateItem()
    {
        // Each call spawns one entry per list element. Each sprite array needs at least list.Count
        // + 1 slots, because slot 0 is skipped.
        CreateItem(ContentWeapon, ListWeapons, GameData.Instance.SpriteEs, TypeItems.Weapon);

        CreateItem(ContentArmor, ListArmors, GameData.Instance.SpriteEam, TypeItems.Armor);

        CreateItem(ContentArtifac, ListArtifacts, GameData.Instance.SpriteEat, TypeItems.Artifact);

        CreateItem(ContentSpell, ListSpells, GameData.Instance.SpriteEsp, TypeItems.Spell);
    }

    /// <summary>
    /// Selects the first element: sprite slot 1, list element 0, IndexItem 1. It throws if the list
    /// is empty or the array has fewer than two slots. It does not set TypeItem; callers do that.
    /// </summary>
    private void SetInitData(Sprite[] arrSp, List<GameObject> list)
    {
        Icon.sprite = arrSp[1];
        Icon.SetNativeSize();
        IndexItem = 1;

        SetData(list[0].GetComponent<EquipController>());
    }
    #endregion

    #region RegisterEvent
    /// <summary>
    /// Items in the scroll lists raise EventID.ShopItem with their ItemObject on tap; the handler
    /// is never unregistered.
    /// </summary>
    private void RegisterEvent()
    {
        EventDispatcher.Instance.RegisterListener(EventID.ShopItem, (param)=>
        {
            CheckIndex((ItemObject)param);
        });
    }

    /// <summary>
    /// Only the four tab buttons get listeners here.
    /// </summary>
    private void AddBtnListener()
    {
        BtnWeapon.onClick.AddListener(BtnWeaponClick);
        BtnArmors.onClick.AddListener(BtnArmorsClick);
        BtnArtifacts.onClick.AddListener(BtnArtifactsClick);
        BtnSpells.onClick.AddListener(BtnSpellsClick);
    }

    /// <summary>
    /// io.Index is the one-based Index assigned in CreateItem, so the sprite array uses it directly
    /// and the list uses io.Index - 1. For example, tapping the spell entry with Index 2 shows
    /// SpriteEsp[2] and the details of ListSpells[1].
    /// </summary>
    private void CheckIndex(ItemObject io)
    {
        TypeItem = io.TypeItem;
        switch (io.TypeItem)
        {
            case TypeItems.Weapon:
                Icon.sprite = GameData.Instance.SpriteEs[io.Index];
                IndexItem = io.Index;
                SetData(ListWeapons[io.Index - 1].GetComponent<EquipController>());
                break;
            case TypeItems.Armor:
                Icon.sprite = GameData.Instance.SpriteEam[io.Index];
                IndexItem = io.Index;
                SetData(ListArmors[io.Index - 1].GetComponent<EquipController>());
                break;
            case TypeItems.Artifact:
                Icon.sprite = GameData.Instance.SpriteEat[io.Index];
                IndexItem = io.Index;
                SetData(ListArtifacts[io.Index - 1].GetComponent<EquipController>());
                break;
            case TypeItems.Spell:
                Icon.sprite = GameData.Instance.SpriteEsp[io.Index];
                IndexItem = io.Index;
                SetData(ListSpells[io.Index - 1].GetComponent<EquipController>());
                break;
        }
        // Resizes the icon to the new sprite's pixel size; this runs after whichever case was
        // taken.
        Icon.SetNativeSize();
    }

    /// <summary>
    /// Class 1, 2 and 3 map to the three class names, and any other value, including 0, shows
    /// "All". The "Buy cost: N" format of TxtBuy is parsed back by BtnBuyClick, so that prefix must
    /// stay identical in both places.
    /// </summary>
    private void SetData(EquipController _script)
    {
        TxtName.text = _script.Infomations.ItemName;

        string text;
        if (_script.Infomations.Class == 1)
        {
            text = _warrior;
        }
        else if (_script.Infomations.Class == 2)
        {
            text = _dualblade;
        }
        else if (_script.Infomations.Class == 3)
        {
            text = _battleMage;
        }
        else
        {
            text = _all;
        }

        TxtClass.text = text;
        TxtRank.text = "Rank: " + _script.Infomations.Rate.ToString();
        TxtLevel.text = "Level: " + _script.Infomations.LevelEquipment.ToString();
        TxtHp.text = "Add HP: " + _script.Infomations.AddHp.ToString();
        TxtDmg.text = "Add DMG: " + _script.Infomations.AddDame.ToString();
        TxtBuy.text = "Buy cost: " + _script.Infomations.BuyCost.ToString();
        TxtSell.text = "Sell cost: " + _script.Infomations.SellCost.ToString();
    }
    #endregion

    #region Onclick
    public void BtnCloseClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }

    public void BtnXPopupClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        Popup.SetActive(false);
    }

    public void BtnBuyClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Sell);
        // The cost is read back from the displayed label by removing the prefix SetData wrote. For
        // example, "Buy cost: 250" becomes 250. int.Parse throws if what remains is not an
        // integer.
        CostBuy = int.Parse(TxtBuy.text.Replace("Buy cost: ", string.Empty));
        // Equal amounts pass: 250 coins buys a 250-cost item and leaves 0. Otherwise Popup is
        // shown (closed by BtnXPopupClick) and nothing is spent.
        if (CreatDataJson.SaveDataInfo.Coin >= CostBuy)
        {
            PopupBuy.SetActive(true);
            TxtCost.text = CostBuy.ToString();
            IconBuy.sprite = Icon.sprite;
            IconBuy.SetNativeSize();
        }
        else
        {
            Popup.SetActive(true);
        }
    }

    /// <summary>
    /// Coins are deducted and saved first. The new total then goes to OnCoinChanged listeners and
    /// the coin label. Only after that is the record resolved and appended. Each confirmation
    /// appends a new entry, even for an item already in the list.
    /// </summary>
    public void YesBuy()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        CreatDataJson.SaveDataInfo.Coin -= CostBuy;
        CreatDataJson.SaveSetDataInfo();

        GameData.Instance.OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);
        TxtCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();

        PopupBuy.SetActive(false);

        // The selection is read again here, so CostBuy and the copied record match only while the
        // selection is unchanged since BtnBuyClick.
        switch (TypeItem)
        {
            case TypeItems.Weapon:
                Info = ListWeapons[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Armor:
                Info = ListArmors[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Artifact:
                Info = ListArtifacts[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Spell:
                Info = ListSpells[IndexItem - 1].GetComponent<EquipController>();
                break;
        }

        // Builds a new Equipments record field by field, so the saved entry does not share the
        // prefab's Infomations object.
        Equipments _eq = new Equipments();
        _eq.Id = Info.Infomations.Id;
        _eq.Rate = Info.Infomations.Rate;
        _eq.Type = Info.Infomations.Type;
        _eq.ItemName = Info.Infomations.ItemName;
        _eq.Class = Info.Infomations.Class;
        _eq.LevelEquipment = Info.Infomations.LevelEquipment;
        _eq.AddHp = Info.Infomations.AddHp;
        _eq.AddDame = Info.Infomations.AddDame;
        _eq.AddAttackSpeed = Info.Infomations.AddAttackSpeed;
        _eq.AddMoveSpeed = Info.Infomations.AddMoveSpeed;
        _eq.BuyCost = Info.Infomations.BuyCost;
        _eq.SellCost = Info.Infomations.SellCost;

        CreatDataJson.ListDataEquip.Add(_eq);
        CreatDataJson.SaveSetDataEquip();
    }

    public void NoBuy()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        PopupBuy.SetActive(false);
    }

    /// <summary>
    /// Each tab click selects its first item, records the category, then restyles the tabs and
    /// shows that tab's scroll.
    /// </summary>
    public void BtnWeaponClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEs, ListWeapons);
        TypeItem = TypeItems.Weapon;
        SetColorButton(BtnWeapon, ScrollWeapon);
    }


    public void BtnArmorsClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEam, ListArmors);
        TypeItem = TypeItems.Armor;
        SetColorButton(BtnArmors, ScrollArmors);
    }

    public void BtnArtifactsClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEat, ListArtifacts);
        TypeItem = TypeItems.Artifact;
        SetColorButton(BtnArtifacts, ScrollArtifacts);
    }

    public void BtnSpellsClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEsp, ListSpells);
        TypeItem = TypeItems.Spell;
        SetColorButton(BtnSpells, ScrollSpells);
    }
    #endregion

    #region SetColorButton
    /// <summary>
    /// All four tabs are reset and all scrolls hidden before the highlight. The selected button is
    /// one of the four, so resetting afterwards would undo its highlight. The selection turns
    /// white, tweens to scale 1.2 over 0.15 s, and sits at x -375, 20 units left of the others at
    /// -355.
    /// </summary>
    private void SetColorButton(Button btnSelect, GameObject scrollActive)
    {
        BtnWeapon.GetComponent<Image>().color = Color.gray;
        BtnArmors.GetComponent<Image>().color = Color.gray;
        BtnArtifacts.GetComponent<Image>().color = Color.gray;
        BtnSpells.GetComponent<Image>().color = Color.gray;

        BtnWeapon.transform.localScale = Vector3.one;
        BtnArmors.transform.localScale = Vector3.one;
        BtnArtifacts.transform.localScale = Vector3.one;
        BtnSpells.transform.localScale = Vector3.one;

        SetAnchorPosition(BtnWeapon, -355f);
        SetAnchorPosition(BtnArmors, -355f);
        SetAnchorPosition(BtnArtifacts, -355f);
        SetAnchorPosition(BtnSpells, -355f);

        ScrollWeapon.SetActive(false);
        ScrollArmors.SetActive(false);
        ScrollArtifacts.SetActive(false);
        ScrollSpells.SetActive(false);

        btnSelect.GetComponent<Image>().color = Color.white;
        btnSelect.transform.DOScale(Vector3.one * 1.2f, 0.15f);

        SetAnchorPosition(btnSelect, -375);
        scrollActive.SetActive(true);
    }

    /// <summary>
    /// Keeps the button's current anchored y and replaces only x, reusing VtPos as scratch.
    /// anchoredPosition is a Vector2, so VtPos.z is dropped.
    /// </summary>
    private void SetAnchorPosition(Button Btn, float posX)
    {
        VtPos.x = posX;
        VtPos.y = Btn.rectTransform().anchoredPosition.y;
        Btn.rectTransform().anchoredPosition = VtPos;
    }
    #endregion

    #region Create Item
    /// <summary>
    /// Instantiates ShopItem once per list element under content and tags each copy with its
    /// sprite, Index and category, which CheckIndex later receives through the ShopItem event.
    /// </summary>
    public void CreateItem(Transform content, List<GameObject> list, Sprite[] arrSp, TypeItems type)
    {
        content.RemoveAllChildOnEditor();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = Instantiate(ShopItem, Vector3.zero, Quaternion.identity);
            // SetParent keeps the world transform by default, which can change the local scale
            // under a scaled canvas; the next line resets it to one.
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            ShopItemNew sp = item.GetComponent<ShopItemNew>();
            // Entry i gets sprite slot i + 1 and Index i + 1. For example, i = 0 gives arrSp[1]
            // and Index 1, matching CheckIndex's io.Index - 1 lookup.
            sp.Icon.sprite = arrSp[i + 1];
            sp.Icon.SetNativeSize();
            sp.Index = i + 1;
            sp.TypeItem = type;
        }
    }
    #endregion
}
