using System;

/// <summary>
/// Per-level data; entry [n - 1] belongs to level n.
/// </summary>
[Serializable]
public class DescriptMission
{
    public int BonusCoin;
}
