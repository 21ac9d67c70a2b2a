/// <summary>
/// The daily quests; each picks the goal ItemDailyQuest checks.
/// </summary>
public enum TypeDailyQuest
{
    BuyCoin,
    KillMoster,
    UpgradeHero,
    KillBoss,
    Finish3Mission,
    Use30Stamina,
    Use60Stamina,
    Use120Stamina,
    FinishAllDaily
}
