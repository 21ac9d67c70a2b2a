/*
 * Asset made from the Daily menu that holds a TypeDailyQuest, its description text and its reward
 * entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyQuest", menuName = "Daily/Daily Quest Config", order = 2)]

public class DailyQuestConfig : ScriptableObject
{
    public TypeDailyQuest TypeItemQuest;
    public string Description;
    public ConfigItemAchievement[] CftypeItem;
}
