using UnityEngine;

/// <summary>
/// Equip-info panel: shows one piece of equipment (GameData.ShowPanelEquipInfo fills it) and offers
/// to equip it into the slot GameData.TypeSlotEquip names, to empty that slot, or to sell it.
/// </summary>
public class PanelEquipInfoControl : MonoBehaviour
{
    /// <summary>
    /// The piece's index in CreatDataJson.ListDataEquip.
    /// </summary>
    public int Index;
    public GameObject BtnSell;
    public GameObject BtnChange;
    public GameObject BtnUnEquip;

    public void SetButton()
    {
        BtnSell.SetActive(GameData.Instance.ActiveBtnSell);
        BtnChange.SetActive(GameData.Instance.ActiveBtnChange);
        BtnUnEquip.SetActive(GameData.Instance.ActiveBtnUnEquip);
    }

    /// <summary>
    /// Equips the piece at Index. A spell goes into the first empty spell slot, else the second.
    /// </summary>
    public void BtnChangeClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
        Equipments piece = CreatDataJson.ListDataEquip[Index];
        switch (GameData.Instance.TypeSlotEquip)
        {
            case TagAndPrefaps.es:
                CreatDataJson.ChangeSword = piece;
                break;
            case TagAndPrefaps.eam:
                CreatDataJson.ChangeAmor = piece;
                break;
            case TagAndPrefaps.eat:
                CreatDataJson.ChangeArtifact = piece;
                break;
            case TagAndPrefaps.spell:
                if (CreatDataJson.ChangeSpell1 == null)
                {
                    CreatDataJson.ChangeSpell1 = piece;
                }
                else
                {
                    CreatDataJson.ChangeSpell2 = piece;
                }
                break;
        }
        CreatDataJson.SaveSetDataEquip();
        UpdateAfterChange();
    }

    /// <summary>
    /// Empties the slot GameData.TypeSlotEquip names. For spells it is the spell slot that holds the
    /// piece at Index.
    /// </summary>
    public void BtnUnEquipClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
        switch (GameData.Instance.TypeSlotEquip)
        {
            case TagAndPrefaps.es:
                CreatDataJson.ChangeSword = null;
                break;
            case TagAndPrefaps.eam:
                CreatDataJson.ChangeAmor = null;
                break;
            case TagAndPrefaps.eat:
                CreatDataJson.ChangeArtifact = null;
                break;
            case TagAndPrefaps.spell:
                if (CreatDataJson.ChangeSpell1 == CreatDataJson.ListDataEquip[Index])
                {
                    CreatDataJson.ChangeSpell1 = null;
                }
                else
                {
                    CreatDataJson.ChangeSpell2 = null;
                }
                break;
        }
        CreatDataJson.SaveSetDataEquip();
        UpdateAfterChange();
    }

    /// <summary>
    /// Removes the piece at Index and pays its SellCost. A slot holding that piece empties.
    /// </summary>
    public void BtnSellClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Sell, 1);
        Equipments piece = CreatDataJson.ListDataEquip[Index];
        CreatDataJson.ListDataEquip.RemoveAt(Index);
        if (CreatDataJson.ChangeSword == piece)
        {
            CreatDataJson.ChangeSword = null;
        }
        if (CreatDataJson.ChangeAmor == piece)
        {
            CreatDataJson.ChangeAmor = null;
        }
        if (CreatDataJson.ChangeArtifact == piece)
        {
            CreatDataJson.ChangeArtifact = null;
        }
        if (CreatDataJson.ChangeSpell1 == piece)
        {
            CreatDataJson.ChangeSpell1 = null;
        }
        if (CreatDataJson.ChangeSpell2 == piece)
        {
            CreatDataJson.ChangeSpell2 = null;
        }
        CreatDataJson.SaveSetDataEquip();

        CreatDataJson.SaveDataInfo.Coin += piece.SellCost;
        CreatDataJson.SaveSetDataInfo();
        GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);

        // The sold piece leaves the open list, so the list is rebuilt with the new indexes.
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().Refresh();
        UpdateAfterChange();
    }

    /// <summary>
    /// The hero screen's slots and the sword look follow the new loadout, then the panel closes.
    /// </summary>
    void UpdateAfterChange()
    {
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().LoadInfoEquip();
        GameData.Instance.ChangeSword();
        GameData.Instance.HidePanelEquipInfo();
    }
}
