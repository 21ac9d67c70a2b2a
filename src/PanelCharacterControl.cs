/*
 * Drives the character screen for the player picked by PlayerController.Ins.id: it fills labels
 * from CreatDataJson, shows the equipped pieces, opens the inventory filtered to one slot, and
 * spends coins or shards to raise level or rank. Start runs LoadInfoEquip and then LoadText.
 * LoadText is the one place that derives _costLevelUp and _rankUp, which BtnUpgrade and
 * BtnUpgradeRank read as prices. Both upgrade methods change the shared Player object in
 * CreatDataJson.ListDataPlayer, save it, and call LoadText so the prices and the unlocked ability
 * buttons match the new level or rank. Failed attempts only flash a message in _textNotEnough.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Text;

public class PanelCharacterControl : MonoBehaviour
{
    //UI TEXt
    public TextMeshProUGUI _textStamina;
    public TextMeshProUGUI _textCoin;
    public TextMeshProUGUI _textGem;
    public TextMeshProUGUI _textDes;
    public TextMeshProUGUI _textChiso;
    public TextMeshProUGUI _textCoinUpLv;
    public TextMeshProUGUI _textShard;
    /// <summary>
    /// One notice label serves every failed upgrade. LoadText hides it, so a successful upgrade
    /// clears any earlier notice.
    /// </summary>
    public TextMeshProUGUI _textNotEnough;
    public TextMeshProUGUI _textNameAbiliti;
    public TextMeshProUGUI _textDesAbiliti;

    /// <summary>
    /// Slot icons. LoadInfoEquip sets their sprites, and the slot handlers pass the current sprite
    /// on to the equip info panel.
    /// </summary>
    public Image ImgGiap;
    public Image ImgVukhi;
    public Image ImgCovat;
    public Image ImgSpell1;
    public Image ImgSpell2;

    public Image ImgAvatarAbiliti;

    /// <summary>
    /// Empty-slot sprites for the two spell slots. The other three slots take their placeholders
    /// from GameData instead.
    /// </summary>
    public Sprite Spell1;
    public Sprite Spell2;

    /// <summary>
    /// Effect prefabs spawned through GameData.Instance.effects after a successful rank or level
    /// upgrade, offset from this panel's position.
    /// </summary>
    public GameObject FxUiUpRank;
    public GameObject FxUiUpLevel;

    /// <summary>
    /// Ability buttons unlocked by rank in LoadText: B from rank 2, A from rank 3, S at rank 4.
    /// </summary>
    [SerializeField]
    Button _btnAbilitiB;
    [SerializeField]
    Button _btnAbilitiA;
    [SerializeField]
    Button _btnAbilitiS;
    [SerializeField]
    GameObject _panelAbilitiInfo;

    /// <summary>
    /// Shard cost of the next rank. LoadText sets it from the current rank; at rank 4 there is none.
    /// </summary>
    int _rankUp = 0;
    /// <summary>
    /// Coin price of the next level. The 100 is only a starting value, since Start calls LoadText,
    /// which replaces it.
    /// </summary>
    int _costLevelUp = 100;

    public void Start()
    {
        // Neither call reads what the other sets, so their order does not change the result.
        LoadInfoEquip();
        LoadText();
    }

    /// <summary>
    /// Refreshes every label from the saved data and recomputes _costLevelUp and _rankUp. Call it
    /// again after any change to level, rank, coins or shards.
    /// </summary>
    void LoadText()
    {
        _textNotEnough.gameObject.SetActive(false);

        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();

        // The id is used as a list index, so it must lie within ListDataPlayer.
        Player player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];

        //Mô tả

        StringBuilder stringBuilderDes = new StringBuilder();
        stringBuilderDes.Append(player.Name + "\n");
        // ConvertData turns the stored class and rank numbers into display text.
        stringBuilderDes.Append("Class : " + ConvertData.Class(player.Class) + "\n");
        stringBuilderDes.Append("Rank : " + ConvertData.Rank(player.Rank) + "\n");
        stringBuilderDes.Append("Level : " + player.Level);

        _textDes.text = stringBuilderDes.ToString();

        //chỉ số

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("HP : " + player.Hp + "\n");
        stringBuilder.Append("DMG : " + player.Damage + "\n");
        stringBuilder.Append("MAGIC : " + player.MagicPower);


        _textChiso.text = stringBuilder.ToString();


        //UNLCOK LV
        if (player.Level <= 10)
        {
            // The price grows by 100 per level and jumps at each band edge. For example, level 10
            // costs 1000, level 11 costs 11*100+100 = 1200, level 21 costs 2400, level 31 costs
            // 3500 and level 41 costs 4600.
            _costLevelUp = player.Level * 100;
        }
        else if (player.Level <= 20)
        {
            _costLevelUp = player.Level * 100 + 100;
        }
        else if (player.Level <= 30)
        {
            _costLevelUp = player.Level * 100 + 300;
        }
        else if (player.Level <= 40)
        {
            _costLevelUp = player.Level * 100 + 400;
        }
        else
        {
            _costLevelUp = player.Level * 100 + 500;
        }

        // Shows the coin total against the price, e.g. 1500/1200; it does not mark whether the
        // upgrade is affordable.
        _textCoinUpLv.text = CreatDataJson.SaveDataInfo.Coin + "/" + _costLevelUp;
        //UNLCOK RANK
        if (player.Rank == 2)
        {
            // Rank 2 unlocks ability B and prices the next rank at 120 shards.
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = false;
            _btnAbilitiS.interactable = false;

            _rankUp = 120;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }
        else if (player.Rank == 3)
        {
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = true;
            _btnAbilitiS.interactable = false;
            _rankUp = 240;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }
        else if (player.Rank == 4)
        {
            // At rank 4 all abilities are open and _rankUp becomes 0. BtnUpgradeRank's shard check
            // then passes, and its rank check reports max rank.
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = true;
            _btnAbilitiS.interactable = true;
            _rankUp = 0;
            _textShard.text = "max" ;
        }
        else
        {
            // Any rank other than 2, 3 or 4 locks all three abilities and asks 20 shards.
            _btnAbilitiB.interactable = false;
            _btnAbilitiA.interactable = false;
            _btnAbilitiS.interactable = false;
            _rankUp = 20;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }
    }



    public void BtnBack()
    {
        // Only hides the panel. Upgrades are saved as they happen, so nothing is written here.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
        gameObject.SetActive(false);
    }

    public void BtnGiap()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        // TypeSlotEquip is set before the inventory opens. The filter method then runs on the
        // opened panel's PanelInventoryControl.
        GameData.Instance.TypeSlotEquip = TagAndPrefaps.eam;
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().CheckInventoryAmor();

        // With the slot empty, the item panel offers sell and change but not unequip. With armor
        // equipped, it offers sell and unequip, and the equipped piece's info panel is shown.
        if (CreatDataJson.ChangeAmor == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;

            string itemName = CreatDataJson.ChangeAmor.ItemName;
            string Class = CreatDataJson.ChangeAmor.Class.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            // Lists the equipped piece's stats one per line. The other four slot handlers build
            // the same layout.
            stringBuilder.Append("Rank: " + CreatDataJson.ChangeAmor.Rate + "\n");
            stringBuilder.Append("Level: " + CreatDataJson.ChangeAmor.LevelEquipment + "\n");
            stringBuilder.Append("AddHp: " + CreatDataJson.ChangeAmor.AddHp + "\n");
            stringBuilder.Append("AddDame: " + CreatDataJson.ChangeAmor.AddDame + "\n");
            stringBuilder.Append("BuyCost: " + CreatDataJson.ChangeAmor.BuyCost + "\n");
            stringBuilder.Append("SellCost: " + CreatDataJson.ChangeAmor.SellCost);
            string itemInfo = stringBuilder.ToString();

            // The first argument is the equipped piece's index in ListDataEquip; the slot is set by
            // TypeSlotEquip.
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.IndexOf(CreatDataJson.ChangeAmor), ImgGiap.sprite, itemName, Class, itemInfo);
        }
    }

    public void BtnVukhi()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        // Same flow as BtnGiap for the weapon slot, using ChangeSword and ImgVukhi.
        GameData.Instance.TypeSlotEquip = TagAndPrefaps.es;
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();

        if (CreatDataJson.ChangeSword == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;

            string itemName = CreatDataJson.ChangeSword.ItemName;
            string Class = CreatDataJson.ChangeSword.Class.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Rank: " + CreatDataJson.ChangeSword.Rate + "\n");
            stringBuilder.Append("Level: " + CreatDataJson.ChangeSword.LevelEquipment + "\n");
            stringBuilder.Append("AddHp: " + CreatDataJson.ChangeSword.AddHp + "\n");
            stringBuilder.Append("AddDame: " + CreatDataJson.ChangeSword.AddDame + "\n");
            stringBuilder.Append("BuyCost: " + CreatDataJson.ChangeSword.BuyCost + "\n");
            stringBuilder.Append("SellCost: " + CreatDataJson.ChangeSword.SellCost);
            string itemInfo = stringBuilder.ToString();

            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.IndexOf(CreatDataJson.ChangeSword), ImgVukhi.sprite, itemName, Class, itemInfo);
        }
    }

    public void BtnCoVat()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        // Same flow as BtnGiap for the artifact slot, using ChangeArtifact and ImgCovat.
        GameData.Instance.TypeSlotEquip = TagAndPrefaps.eat;
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();

        if (CreatDataJson.ChangeArtifact == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;

            string itemName = CreatDataJson.ChangeArtifact.ItemName;
            string Class = CreatDataJson.ChangeArtifact.Class.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Rank: " + CreatDataJson.ChangeArtifact.Rate + "\n");
            stringBuilder.Append("Level: " + CreatDataJson.ChangeArtifact.LevelEquipment + "\n");
            stringBuilder.Append("AddHp: " + CreatDataJson.ChangeArtifact.AddHp + "\n");
            stringBuilder.Append("AddDame: " + CreatDataJson.ChangeArtifact.AddDame + "\n");
            stringBuilder.Append("BuyCost: " + CreatDataJson.ChangeArtifact.BuyCost + "\n");
            stringBuilder.Append("SellCost: " + CreatDataJson.ChangeArtifact.SellCost);
            string itemInfo = stringBuilder.ToString();

            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.IndexOf(CreatDataJson.ChangeArtifact), ImgCovat.sprite, itemName, Class, itemInfo);
        }
    }

    public void BtnSpell1()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        // Both spell buttons set the same slot type. They differ in the equipped item they read
        // (ChangeSpell1 here) and in the inventory method they call.
        GameData.Instance.TypeSlotEquip = TagAndPrefaps.spell;
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();

        if (CreatDataJson.ChangeSpell1 == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;

            string itemName = CreatDataJson.ChangeSpell1.ItemName;
            string Class = CreatDataJson.ChangeSpell1.Class.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Rank: " + CreatDataJson.ChangeSpell1.Rate + "\n");
            stringBuilder.Append("Level: " + CreatDataJson.ChangeSpell1.LevelEquipment + "\n");
            stringBuilder.Append("AddHp: " + CreatDataJson.ChangeSpell1.AddHp + "\n");
            stringBuilder.Append("AddDame: " + CreatDataJson.ChangeSpell1.AddDame + "\n");
            stringBuilder.Append("BuyCost: " + CreatDataJson.ChangeSpell1.BuyCost + "\n");
            stringBuilder.Append("SellCost: " + CreatDataJson.ChangeSpell1.SellCost);
            string itemInfo = stringBuilder.ToString();

            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.IndexOf(CreatDataJson.ChangeSpell1), ImgSpell1.sprite, itemName, Class, itemInfo);
        }
    }

    public void BtnSpell2()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        GameData.Instance.TypeSlotEquip = TagAndPrefaps.spell;
        GameData.Instance.ShowPanelInventory();
        // Calls CheckInventorySpell, where BtnSpell1 calls ButtonSpells.
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().CheckInventorySpell();

        if (CreatDataJson.ChangeSpell2 == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;

            string itemName = CreatDataJson.ChangeSpell2.ItemName;
            string Class = CreatDataJson.ChangeSpell2.Class.ToString();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Rank: " + CreatDataJson.ChangeSpell2.Rate + "\n");
            stringBuilder.Append("Level: " + CreatDataJson.ChangeSpell2.LevelEquipment + "\n");
            stringBuilder.Append("AddHp: " + CreatDataJson.ChangeSpell2.AddHp + "\n");
            stringBuilder.Append("AddDame: " + CreatDataJson.ChangeSpell2.AddDame + "\n");
            stringBuilder.Append("BuyCost: " + CreatDataJson.ChangeSpell2.BuyCost + "\n");
            stringBuilder.Append("SellCost: " + CreatDataJson.ChangeSpell2.SellCost);
            string itemInfo = stringBuilder.ToString();

            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.IndexOf(CreatDataJson.ChangeSpell2), ImgSpell2.sprite, itemName, Class, itemInfo);
        }
    }

    public void LoadInfoEquip()
    {
        // An equipped piece's Id indexes the matching GameData sprite array, and both spell slots
        // share SpriteEsp. White is set only when an item is present, so an emptied slot keeps
        // white from an earlier call, or whatever tint the scene gave it.
        if (CreatDataJson.ChangeAmor != null)
        {
            ImgGiap.sprite = GameData.Instance.SpriteEam[CreatDataJson.ChangeAmor.Id];
            ImgGiap.color = Color.white;
        }
        else
        {
            ImgGiap.sprite = GameData.Instance.PlaceholderEam;
        }

        if (CreatDataJson.ChangeSword != null)
        {
            ImgVukhi.sprite = GameData.Instance.SpriteEs[CreatDataJson.ChangeSword.Id];
            ImgVukhi.color = Color.white;
        }
        else
        {
            ImgVukhi.sprite = GameData.Instance.PlaceholderEs;
        }

        if (CreatDataJson.ChangeArtifact != null)
        {
            ImgCovat.sprite = GameData.Instance.SpriteEat[CreatDataJson.ChangeArtifact.Id];
            ImgCovat.color = Color.white;
        }
        else
        {
            ImgCovat.sprite = GameData.Instance.PlaceholderEat;
        }

        if (CreatDataJson.ChangeSpell1 != null)
        {
            ImgSpell1.sprite = GameData.Instance.SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            ImgSpell1.color = Color.white;
        }
        else
        {
            // Empty spell slots use this panel's own sprites instead of GameData placeholders.
            ImgSpell1.sprite = Spell1;
        }

        if (CreatDataJson.ChangeSpell2 != null)
        {
            ImgSpell2.sprite = GameData.Instance.SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            ImgSpell2.color = Color.white;
        }
        else
        {
            ImgSpell2.sprite = Spell2;
        }
    }

    public void BtnAbilitiC(Image Img)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        // Opens the shared info panel and fills it with fixed text. Img is the clicked button's
        // image, and its sprite becomes the avatar.
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "Soul sword";
        _textDesAbiliti.text = "Soul Sword: Call forth a giant blade and smash down, dealing 250% attack damage";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }

    public void BtnAbilitiB(Image Img)
    {
        // Same as BtnAbilitiC with ability B's text. LoadText enables this button from rank 2.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "KienCuong";
        _textDesAbiliti.text = "Indomitable Spirit: Increase 100% attack damage when your HP is below 40%.";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }

    public void BtnAbilitiA(Image Img)
    {
        // Ability A's text; LoadText enables this button from rank 3.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "LifeSteal";
        _textDesAbiliti.text = "Lifesteal: Each attack heal 3% of damage dealt";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }

    public void BtnAbilitiS(Image Img)
    {
        // Ability S's text; LoadText enables this button only at rank 4.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "KienCuong2";
        _textDesAbiliti.text = "Enhanced Indomitable Spirit: Increase 100% attack and decrease damage received by 50%  when your HP drops below 40%";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }
    /// <summary>
    /// Buys one level at the price LoadText last set. The coin check comes first, so a capped
    /// player short of coins sees the coin message, not the rank one.
    /// </summary>
    public void BtnUpgrade()
    {
        Player player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];

        if (CreatDataJson.SaveDataInfo.Coin >= _costLevelUp)
        {
            // Level cap by rank: below rank 2 the player can level only while under 40, at rank 2
            // under 60, at rank 3 under 80, at rank 4 under 100. For example, rank 2 at level 59
            // can reach 60, then needs rank 3.
            if (player.Level < 40 || (player.Level < 60 && player.Rank == 2) || (player.Level < 80 && player.Rank == 3) || (player.Level < 100 && player.Rank == 4))
            {
                // Coins are taken and saved, and listeners get the new total, before the level
                // changes.
                CreatDataJson.SaveDataInfo.Coin -= _costLevelUp;
                CreatDataJson.SaveSetDataInfo();
                GameData.Instance.OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);

                player.Level += 1;
                GameData.Instance.effects.Spawn(FxUiUpLevel, transform.position + new Vector3(0, -1.1f, -14), Quaternion.identity);

                // Per-level gains depend on rank: rank 4 gives +40 HP, +10 damage and +20 magic;
                // rank 3 gives +30/+8/+15; rank 2 gives +20/+6/+10; any other rank gives
                // +10/+3/+5.
                if (player.Rank == 4)
                {
                    player.Hp += 40;
                    player.Damage += 10;
                    player.MagicPower += 20;
                }
                else if (player.Rank == 3)
                {
                    player.Hp += 30;
                    player.Damage += 8;
                    player.MagicPower += 15;
                }
                else if (player.Rank == 2)
                {
                    player.Hp += 20;
                    player.Damage += 6;
                    player.MagicPower += 10;
                }
                else
                {
                    player.Hp += 10;
                    player.Damage += 3;
                    player.MagicPower += 5;
                }

                // Saves the player, then LoadText prices the next level. For example, 1000 coins
                // at level 10 buy level 11, and the label then reads 0/1200.
                CreatDataJson.SaveSetDataPlayer();
                LoadText();

                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Level_up, 1);
            }
            else if (player.Level >= 100)
            {
                // Reached only when the cap check fails at level 100 or more.
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "max level!";
                _textNotEnough.color = Color.white;
                // Flashes the notice between white and yellow for 27 half-cycles of 0.1 s, about
                // 2.7 s. With an odd count it ends on yellow.
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
            }
            else
            {
                // The level is under 100 but at the cap for the current rank.
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "not enough rank!";
                _textNotEnough.color = Color.white;
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
            }
        }
        else
        {
            _textNotEnough.gameObject.SetActive(true);
            _textNotEnough.text = "not enough coin!";
            _textNotEnough.color = Color.white;
            _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
        }
    }

    /// <summary>
    /// Buys the next rank for _rankUp shards once the level is high enough. The evolve sound plays
    /// before any check, so it also plays on failed attempts.
    /// </summary>
    public void BtnUpgradeRank()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Evolve, 1);
        Player player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
        // At rank 4 _rankUp is 0, so this passes even with no shards, and the next check answers.
        if (player.SlgShard >= _rankUp)
        {
            if (player.Rank < 4)
            {
                // Level gates: reaching rank 2 needs level 40, rank 3 needs 60 and rank 4 needs
                // 80. For example, rank 1 at level 45 passes the first term, while rank 3 at level
                // 70 fails all three.
                if ((player.Level >= 40 && player.Rank < 2) || (player.Level >= 60 && player.Rank < 3) || (player.Level >= 80 && player.Rank <= 4))
                {
                    GameData.Instance.effects.Spawn(FxUiUpRank, transform.position + new Vector3(0, -1.1f, -14), Quaternion.identity);
                    player.SlgShard -= _rankUp;
                    // Rank rises before the bonus is chosen, so the tests below use the new rank.
                    // Reaching rank 2 or lower adds +400 HP, +120 damage and +200 magic; rank 3
                    // adds +600/+120/+300; rank 4 adds +800/+160/+400.
                    player.Rank += 1;

                    if (player.Rank < 3)
                    {
                        player.Hp += 400;
                        player.Damage += 120;
                        player.MagicPower += 200;
                    }
                    else if (player.Rank < 4)
                    {
                        player.Hp += 600;
                        player.Damage += 120;
                        player.MagicPower += 300;
                    }
                    else
                    {
                        player.Hp += 800;
                        player.Damage += 160;
                        player.MagicPower += 400;
                    }

                    GameData.Instance.ChangeTextureRank();

                    // After the save, LoadText prices the following rank and unlocks abilities.
                    // For example, after reaching rank 2 the shard label shows the remaining
                    // shards over 120.
                    CreatDataJson.SaveSetDataPlayer();
                    LoadText();
                }
                else
                {
                    // Unlike BtnUpgrade, the failure branches here play no extra sound, since the
                    // evolve sound has already played.
                    _textNotEnough.gameObject.SetActive(true);
                    _textNotEnough.text = "not enough level!";
                    _textNotEnough.color = Color.white;
                    _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                }
            }
            else
            {
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "max rank!";
                _textNotEnough.color = Color.white;
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
            }

        }
        else
        {
            _textNotEnough.gameObject.SetActive(true);
            _textNotEnough.text = "not enough shard!";
            _textNotEnough.color = Color.white;
            _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
        }
    }
}
