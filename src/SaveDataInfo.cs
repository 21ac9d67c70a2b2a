using System;

/// <summary>
/// Saved balances and progress. SlgItemHealth is the number of healing potions.
/// </summary>
[Serializable]
public class SaveDataInfo
{
    public int Coin;
    public int Gem;
    public int Stamina;
    public int MaxLevel;
    public int SlgItemHealth;
    public int Shard;
}
