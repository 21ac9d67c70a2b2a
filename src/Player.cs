using System;

/// <summary>
/// One hero's saved stats. Rank runs from 1 to 4; SlgShard pays for the next rank.
/// </summary>
[Serializable]
public class Player
{
    public string Name;
    public int Class;
    public int Rank;
    public int Level;
    public int Hp;
    public int Damage;
    public int MagicPower;
    public int SlgShard;
}
