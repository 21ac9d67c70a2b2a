/// <summary>
/// Events sent through EventDispatcher.
/// </summary>
public enum EventID
{
    BuyGemSucess,
    BuyGemMonth,
    BuyCoinSuccess,
    BuyStaminaSuccess,
    ShopItem
}
