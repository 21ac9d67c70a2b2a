/// <summary>
/// Display names for the hero screen.
/// </summary>
public static class ConvertData
{
    public static string Class(int value)
    {
        switch (value)
        {
            case 1:
                return "Warrior";
            case 2:
                return "Dualblade";
            case 3:
                return "BattleMage";
            default:
                return "All";
        }
    }

    /// <summary>
    /// Ranks 1 to 4 read C, B, A, S; any other value is shown as its number.
    /// </summary>
    public static string Rank(int value)
    {
        switch (value)
        {
            case 1:
                return "C";
            case 2:
                return "B";
            case 3:
                return "A";
            case 4:
                return "S";
            default:
                return value.ToString();
        }
    }
}
