using TMPro;
using UnityEngine;

/// <summary>
/// Map screen: shows the coin, gem and stamina balances. GameData.ActionTextUi keeps the labels
/// current while the screen is open.
/// </summary>
public class PanelMaplvControl : MonoBehaviour
{
    public TextMeshProUGUI _textCoin;
    public TextMeshProUGUI _textGem;
    public TextMeshProUGUI _textStamina;

    void OnEnable()
    {
        // The labels are filled from the saved balances each time the map opens, since a balance
        // that has not changed since start-up raises no event.
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
    }
}
