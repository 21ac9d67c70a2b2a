using System;

/// <summary>
/// Running counters the daily quests check.
/// </summary>
[Serializable]
public class AchievementData
{
    public int UseStamina;
    public int CollectCoin;
    public int KillEnemy;
    public int KillBoss;
    public int DailyLogin;
}
