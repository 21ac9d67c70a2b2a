using TMPro;
using UnityEngine;

/// <summary>
/// Win panel: GameData.ShowWin writes the level bonus and the coin balance into these labels.
/// </summary>
public class PanelWinControl : MonoBehaviour
{
    public TextMeshProUGUI TextCoinBonusWin;
    public TextMeshProUGUI TextCoinWin;
}
