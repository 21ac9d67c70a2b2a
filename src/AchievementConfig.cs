/*
 * Asset type, creatable from the editor menu, holding a mission name and an array of entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Achievement", menuName = "Achievement/Achievement Config", order = 4)]

public class AchievementConfig : ScriptableObject
{
    public string MissionName;
    public ConfigItemAchievement[] CftypeItem;


}
