using System;

/// <summary>
/// The two rewards of an achievement or daily quest.
/// </summary>
[Serializable]
public class ConfigItemAchievement
{
    public TypeItemAchievements ItemAchis1;
    public int Value1;
    public TypeItemAchievements ItemAchis2;
    public int Value2;
}
