/*
 * Asset made from the Daily menu that pairs a TypeItemDailyLogin value with a number.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyLogin", menuName = "Daily/Daily Login Config", order = 1)]

public class DailyLoginConfig : ScriptableObject
{
    public TypeItemDailyLogin TypeItemDL;
    public int Number;
}
