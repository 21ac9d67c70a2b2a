using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel: GameData sets Avatar to the profile picture after a Facebook login.
/// </summary>
public class PanelSettingsControl : MonoBehaviour
{
    public Image Avatar;
}
