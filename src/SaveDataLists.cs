using System;
using System.Collections.Generic;

// JsonUtility cannot read or write a top-level array or list, so each saved list is wrapped in
// one of these.

[Serializable]
public class SaveDataPlayer
{
    public Player[] ListDataPlayer;
}

[Serializable]
public class SaveDataItems
{
    public List<Items> ListDataItems;
}

[Serializable]
public class SaveDataMission
{
    public DescriptMission[] DescriptDataMission;
}

/// <summary>
/// The owned equipment together with the five equipped slots. An empty slot is written as an
/// entry with Id 0.
/// </summary>
[Serializable]
public class SaveDataEquip
{
    public List<Equipments> ListDataEquip;
    public Equipments ChangeSword;
    public Equipments ChangeAmor;
    public Equipments ChangeArtifact;
    public Equipments ChangeSpell1;
    public Equipments ChangeSpell2;
}
