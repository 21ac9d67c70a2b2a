using UnityEngine;

/// <summary>
/// Reward icons of an achievement row; PanelAchievementControl.SetImg picks one per reward type.
/// </summary>
public class ItemAchievementNew : MonoBehaviour
{
    public Sprite ImgCoin;
    public Sprite ImgGem;
    public Sprite ImgHero;
    public Sprite ImgBag;
    public Sprite ImgBread;
    public Sprite ImgMeats;
    public Sprite ImgStamina;
    public Sprite ImgSuperbag;
    public Sprite ImgTicket;
    public Sprite ImgTres;
    public Sprite ImgX2coin;
}
