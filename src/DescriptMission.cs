using System;

/// <summary>
/// Per-level data. ShowWin reads it after FinishMission has raised Level, so entry [n] is the bonus
/// for winning level n; entry [0] stands for the tutorial, which shows no win, and the last shipped
/// level has no finish.
/// </summary>
[Serializable]
public class DescriptMission
{
    public int BonusCoin;
}
