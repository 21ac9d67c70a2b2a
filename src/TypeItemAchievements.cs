/// <summary>
/// Reward kinds of achievements and daily quests.
/// </summary>
public enum TypeItemAchievements
{
    Coin,
    Gem,
    ManhHero,
    Bag,
    Bread,
    Meats,
    Stamina,
    SuperBag,
    Ticket,
    Tres,
    X2coin
}
