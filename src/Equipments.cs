using System;

/// <summary>
/// One piece of equipment. Type is one of the TagAndPrefaps names "Weapon", "Armor", "Artifact",
/// "spell"; Ids start at 1 within each type.
/// </summary>
[Serializable]
public class Equipments
{
    public int Id;
    public string Type;
    public string ItemName;
    public int Class;
    public int Rate;
    public int LevelEquipment;
    public int AddHp;
    public int AddDame;
    public float AddAttackSpeed;
    public float AddMoveSpeed;
    public int BuyCost;
    public int SellCost;
}
