/*
 * Runs a two-tab panel of daily quests and achievements. Awake selects the quest tab and builds
 * one daily quest row per quest type from a template; Start wires the two tab buttons. Each tab
 * click repaints both tab images and picks the visible scroll list by comparing sprites, so the
 * tab sprites double as the selection state.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelAchievementControl: MonoBehaviour
{
    public Transform ContentAchi;
    public Transform ContentDaily;
    public GameObject ItemAchi;
    public GameObject ItemDaily;
    public GameObject ScrollDaily;
    public GameObject ScrollAchie;
    public Button BtnAchie;
    public Button BtnQuest;

    public Sprite sp_tap1;
    public Sprite sp_tap2;

    public Image img_quest;
    public Image img_achie;
    private readonly string Path = "Achievement/Achievement";

    void Awake()
    {
        // Selecting the quest tab here means the daily list is already showing before any click.
        SetImgButton(img_quest,img_achie,img_quest);
        CreateItemDaily();
    }
    /// <summary>
    /// One quest row per TypeDailyQuest under ContentDaily, named after its type. The template is
    /// inactive while it is cloned, so a row's Awake and OnEnable wait until its DailyData, reward
    /// icons and texts are set.
    /// </summary>
    void CreateItemDaily()
    {
        // The template's own active state is saved and restored at the end, so it keeps whatever
        // state it had in the scene.
        bool templateActive = ItemDaily.activeSelf;
        ItemDaily.SetActive(false);
        foreach (TypeDailyQuest type in System.Enum.GetValues(typeof(TypeDailyQuest)))
        {
            GameObject row = Instantiate(ItemDaily, ContentDaily);
            row.name = type.ToString();
            ItemDailyQuest _script = row.GetComponent<ItemDailyQuest>();
            _script.LoadData("DailyQuest/" + type);
            // Only the first entry of CftypeItem is shown, so each loaded DailyData needs at least
            // one.
            ConfigItemAchievement reward = _script.DailyData.CftypeItem[0];
            SetImgquest(reward.ItemAchis1, _script, _script.ImgReward1);
            SetImgquest(reward.ItemAchis2, _script, _script.ImgReward2);
            _script.TxtReward1.text = reward.Value1.ToString();
            _script.TxtReward2.text = reward.Value2.ToString();
            _script.TxtDes.text = _script.DailyData.Description;
            row.SetActive(true);
        }
        ItemDaily.SetActive(templateActive);
    }
    void Start()
    {
        // Listeners are added in Start, after Awake has already set the initial tab.
        BtnAchie.onClick.AddListener(BtnAchiClick);
        BtnQuest.onClick.AddListener(BtnQuestClick);
    }
    /// <summary>
    /// Maps a reward type to the matching sprite held by an achievement row; a type with no case
    /// leaves the image's sprite as it was. The image is always resized to 50 by 50.
    /// </summary>
    void SetImg(TypeItemAchievements type, ItemAchievementNew _script, Image _img)
    {
        switch (type)
        {
            case TypeItemAchievements.Coin:
                _img.sprite = _script.ImgCoin;
                break;
            case TypeItemAchievements.Gem:
                _img.sprite = _script.ImgGem;
                break;
            case TypeItemAchievements.ManhHero:
                _img.sprite = _script.ImgHero;
                break;
            case TypeItemAchievements.Bag:
                _img.sprite = _script.ImgBag;
                break;
            case TypeItemAchievements.Bread:
                _img.sprite = _script.ImgBread;
                break;
            case TypeItemAchievements.Meats:
                _img.sprite = _script.ImgMeats;
                break;
            case TypeItemAchievements.Stamina:
                _img.sprite = _script.ImgStamina;
                break;
            case TypeItemAchievements.SuperBag:
                _img.sprite = _script.ImgSuperbag;
                break;
            case TypeItemAchievements.Ticket:
                _img.sprite = _script.ImgTicket;
                break;
            case TypeItemAchievements.Tres:
                _img.sprite = _script.ImgTres;
                break;
            case TypeItemAchievements.X2coin:
                _img.sprite = _script.ImgX2coin;
                break;
        }
        _img.rectTransform.sizeDelta = new Vector2(50, 50);
    }
    /// <summary>
    /// Same mapping as SetImg, reading the sprites from a daily quest row instead.
    /// </summary>
    void SetImgquest(TypeItemAchievements type, ItemDailyQuest _script, Image _img)
    {
        switch (type)
        {
            case TypeItemAchievements.Coin:
                _img.sprite = _script.ImgCoin;
                break;
            case TypeItemAchievements.Gem:
                _img.sprite = _script.ImgGem;
                break;
            case TypeItemAchievements.ManhHero:
                _img.sprite = _script.ImgHero;
                break;
            case TypeItemAchievements.Bag:
                _img.sprite = _script.ImgBag;
                break;
            case TypeItemAchievements.Bread:
                _img.sprite = _script.ImgBread;
                break;
            case TypeItemAchievements.Meats:
                _img.sprite = _script.ImgMeats;
                break;
            case TypeItemAchievements.Stamina:
                _img.sprite = _script.ImgStamina;
                break;
            case TypeItemAchievements.SuperBag:
                _img.sprite = _script.ImgSuperbag;
                break;
            case TypeItemAchievements.Ticket:
                _img.sprite = _script.ImgTicket;
                break;
            case TypeItemAchievements.Tres:
                _img.sprite = _script.ImgTres;
                break;
            case TypeItemAchievements.X2coin:
                _img.sprite = _script.ImgX2coin;
                break;
        }
        _img.rectTransform.sizeDelta = new Vector2(50, 50);
    }
    
    public void Back()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        this.gameObject.SetActive(false);
    }

    void BtnQuestClick()
    {
        SetImgButton(img_quest, img_achie, img_quest);
    }
    void BtnAchiClick()
    {
        SetImgButton(img_quest, img_achie, img_achie);
    }

    /// <summary>
    /// Both callers pass the quest tab as img1 and the achievement tab as img2. After the repaint
    /// only the selected image carries sp_tap1, so the check is true exactly when the quest tab is
    /// selected, showing the daily list and hiding the achievements. If sp_tap1 and sp_tap2 were
    /// the same sprite, the daily list would show for either tab.
    /// </summary>
    void SetImgButton(Image img1, Image img2, Image imgSelect)
    {
        img1.sprite = sp_tap2;
        img2.sprite = sp_tap2;
        imgSelect.sprite = sp_tap1;
        var check = CheckScrollActive(img1,imgSelect);
        ScrollDaily.SetActive(check);
        ScrollAchie.SetActive(!check);
    }
    bool CheckScrollActive(Image img,Image imgSelect)
    {
        return img.sprite == imgSelect.sprite;
    }
}
