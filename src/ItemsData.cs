using System;

/// <summary>
/// One consumable item.
/// </summary>
[Serializable]
public class Items
{
    public int Id;
    public string ItemName;
    public int AddStamina;
    public int AddCoin;
    public int BuyCost;
    public int SellCost;
}
