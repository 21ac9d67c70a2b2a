/// <summary>
/// Equipment shop tabs.
/// </summary>
public enum TypeItems
{
    Weapon,
    Armor,
    Artifact,
    Spell
}
