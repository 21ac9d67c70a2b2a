/// <summary>
/// Reward kinds of the daily login calendar.
/// </summary>
public enum TypeItemDailyLogin
{
    Coin,
    ItemHealth,
    ItemBread,
    ItemStamina,
    ItemMeats,
    Itemx2Coin,
    ItemTicket,
    Gem,
    GuradianShard
}
