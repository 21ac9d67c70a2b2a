using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory: each tab lists what the player owns of one kind under Content. A tap on an owned
/// piece of equipment opens the equip-info panel for it, offering Sell and UnEquip for a worn
/// piece and Sell and Change for any other; items are only listed.
/// </summary>
public class PanelInventoryControl : MonoBehaviour
{
    public Transform Content;
    /// <summary>
    /// Row template: a GameObject with an Image and a Button.
    /// </summary>
    public GameObject ItemInventory;

    /// <summary>
    /// The Type of the tab shown last, or null for the item tab.
    /// </summary>
    string _type;
    Sprite[] _sprites;

    public void ButtonWeapons()
    {
        ShowEquip(TagAndPrefaps.es, GameData.Instance.SpriteEs);
    }

    public void ButtonAmors()
    {
        ShowEquip(TagAndPrefaps.eam, GameData.Instance.SpriteEam);
    }

    public void ButtonArtifacts()
    {
        ShowEquip(TagAndPrefaps.eat, GameData.Instance.SpriteEat);
    }

    public void ButtonSpells()
    {
        ShowEquip(TagAndPrefaps.spell, GameData.Instance.SpriteEsp);
    }

    public void CheckInventoryAmor()
    {
        ButtonAmors();
    }

    public void CheckInventorySpell()
    {
        ButtonSpells();
    }

    public void ButtonItem()
    {
        _type = null;
        Content.RemoveAllChildOnEditor();
        for (int i = 0; i < CreatDataJson.ListDataItems.Count; i++)
        {
            Items item = CreatDataJson.ListDataItems[i];
            GameObject row = Instantiate(ItemInventory, Content);
            row.name = "Item" + i;
            row.GetComponent<Image>().sprite = GameData.Instance.SpriteItem[item.Id];
        }
    }

    /// <summary>
    /// Lists the tab shown last again, after a piece was sold or changed.
    /// </summary>
    public void Refresh()
    {
        if (_type == null)
        {
            ButtonItem();
        }
        else
        {
            ShowEquip(_type, _sprites);
        }
    }

    /// <summary>
    /// Lists every owned piece of the given Type. The open tab also becomes the slot that the
    /// equip-info panel's Change fills, so a piece always goes into a slot of its own kind.
    /// </summary>
    void ShowEquip(string type, Sprite[] sprites)
    {
        _type = type;
        _sprites = sprites;
        GameData.Instance.TypeSlotEquip = type;
        Content.RemoveAllChildOnEditor();
        for (int i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
        {
            Equipments piece = CreatDataJson.ListDataEquip[i];
            if (piece.Type != type)
            {
                continue;
            }
            // The row's name carries the piece's index in ListDataEquip, e.g. "Equip3".
            int index = i;
            Sprite sprite = sprites[piece.Id];
            GameObject row = Instantiate(ItemInventory, Content);
            row.name = "Equip" + index;
            row.GetComponent<Image>().sprite = sprite;
            row.GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
                bool worn = piece == CreatDataJson.ChangeSword || piece == CreatDataJson.ChangeAmor || piece == CreatDataJson.ChangeArtifact
                    || piece == CreatDataJson.ChangeSpell1 || piece == CreatDataJson.ChangeSpell2;
                GameData.Instance.ActiveBtnSell = true;
                GameData.Instance.ActiveBtnUnEquip = worn;
                GameData.Instance.ActiveBtnChange = !worn;
                GameData.Instance.ShowPanelEquipInfo(index, sprite, piece.ItemName, piece.Class.ToString(), GetDetails(piece));
            });
        }
    }

    /// <summary>
    /// The same detail lines the hero screen shows for an equipped piece.
    /// </summary>
    string GetDetails(Equipments piece)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Rank: " + piece.Rate + "\n");
        stringBuilder.Append("Level: " + piece.LevelEquipment + "\n");
        stringBuilder.Append("AddHp: " + piece.AddHp + "\n");
        stringBuilder.Append("AddDame: " + piece.AddDame + "\n");
        stringBuilder.Append("BuyCost: " + piece.BuyCost + "\n");
        stringBuilder.Append("SellCost: " + piece.SellCost);
        return stringBuilder.ToString();
    }
}
