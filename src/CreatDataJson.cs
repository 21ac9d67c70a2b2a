using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the saved game data in statics. Awake loads it from PlayerPrefs (JsonUtility JSON); a key
/// that was never saved starts from the defaults in Resources/DefaultData. Must be the first object
/// of the scene, because other Awakes and Starts read these statics.
/// </summary>
public class CreatDataJson : MonoBehaviour
{
    const string KeyPlayer = "DataPlayer";
    const string KeyInfo = "DataInfo";
    const string KeyAchievement = "DataAchievement";
    const string KeyItems = "DataItems";
    const string KeyEquip = "DataEquip";

    public static Player[] ListDataPlayer;
    public static SaveDataInfo SaveDataInfo;
    public static AchievementData SaveAchievement;
    public static DescriptMission[] DescriptDataMission;
    public static List<Items> ListDataItems;
    public static List<Equipments> ListDataEquip;
    // Equipped slots; null means the slot is empty.
    public static Equipments ChangeSword;
    public static Equipments ChangeAmor;
    public static Equipments ChangeArtifact;
    public static Equipments ChangeSpell1;
    public static Equipments ChangeSpell2;

    void Awake()
    {
        ListDataPlayer = Load<SaveDataPlayer>(KeyPlayer).ListDataPlayer;
        SaveDataInfo = Load<SaveDataInfo>(KeyInfo);
        SaveAchievement = Load<AchievementData>(KeyAchievement);
        ListDataItems = Load<SaveDataItems>(KeyItems).ListDataItems;

        SaveDataEquip equip = Load<SaveDataEquip>(KeyEquip);
        ListDataEquip = equip.ListDataEquip;
        ChangeSword = Slot(equip.ChangeSword);
        ChangeAmor = Slot(equip.ChangeAmor);
        ChangeArtifact = Slot(equip.ChangeArtifact);
        ChangeSpell1 = Slot(equip.ChangeSpell1);
        ChangeSpell2 = Slot(equip.ChangeSpell2);

        // The level rewards are shipped data, never saved.
        string mission = Resources.Load<TextAsset>("DefaultData/DataMission").text;
        DescriptDataMission = JsonUtility.FromJson<SaveDataMission>(mission).DescriptDataMission;
    }

    /// <summary>
    /// Reads the saved JSON under key, or the shipped default of the same name on a first run.
    /// </summary>
    static T Load<T>(string key)
    {
        string json = PlayerPrefs.GetString(key, string.Empty);
        if (json == string.Empty)
        {
            json = Resources.Load<TextAsset>("DefaultData/" + key).text;
        }
        return JsonUtility.FromJson<T>(json);
    }

    static void Save(string key, object data)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// A slot holds the owned piece itself, so its index in ListDataEquip can be found. Equipment
    /// Ids start at 1, so a missing slot or one with Id 0 is empty.
    /// </summary>
    static Equipments Slot(Equipments saved)
    {
        if (saved == null)
        {
            return null;
        }
        return ListDataEquip.Find(piece => piece.Type == saved.Type && piece.Id == saved.Id);
    }

    public static void SaveSetDataPlayer()
    {
        Save(KeyPlayer, new SaveDataPlayer() { ListDataPlayer = ListDataPlayer });
    }

    public static void SaveSetDataInfo()
    {
        Save(KeyInfo, SaveDataInfo);
    }

    public static void SaveSetAchievement()
    {
        Save(KeyAchievement, SaveAchievement);
    }

    public static void SaveSetDataItems()
    {
        Save(KeyItems, new SaveDataItems() { ListDataItems = ListDataItems });
    }

    /// <summary>
    /// Saves the owned equipment and the five equipped slots together.
    /// </summary>
    public static void SaveSetDataEquip()
    {
        Save(KeyEquip, new SaveDataEquip()
        {
            ListDataEquip = ListDataEquip,
            ChangeSword = ChangeSword,
            ChangeAmor = ChangeAmor,
            ChangeArtifact = ChangeArtifact,
            ChangeSpell1 = ChangeSpell1,
            ChangeSpell2 = ChangeSpell2
        });
    }
}
