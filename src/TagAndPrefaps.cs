/*
 * Holds the game's tag and slot-type string constants and five serialized groups of prefab
 * references, reachable through the static Ins set in Awake. Two editor context-menu actions
 * maintain the groups: CreateClass writes a group class from a Resources folder, and
 * AddRefereneAll fills every group's fields by reflection from the matching folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;

public class TagAndPrefaps : MonoBehaviour
{
    public static TagAndPrefaps Ins;
    public const string PlayerTag = "Player";
    public const string GroundTag = "Ground";
    public const string kiemTag = "kiemTag";
    public const string Enemy = "Enemy";
    public const string boxdie = "boxdie";
    /// <summary>
    /// These four slot names are what MainMenuControl compares against GameData.TypeSlotEquip to
    /// pick the inventory tab.
    /// </summary>
    public const string eam = "Armor";
    public const string eat = "Artifact";
    public const string es = "Weapon";
    public const string spell = "spell";
    public items _items;
    public enemy _enemy;
    public obstacles _obstacles;
    public effects _effects;
    public equipment _equipment;
    public string FolderName;
    void Awake()
    {
        Ins = this;        
    }
    void Start()
    {
        // Spawns a Hit effect well below the scene at start-up, so the effect pool has one
        // instance ready before combat.
        GameData.Instance.effects.Spawn(_effects.Hit, Vector3.down * 10, Quaternion.identity);
    }


    /// <summary>
    /// Builds one-line C# source with a public GameObject field per prefab in Resources/FolderName,
    /// so prefab names must be valid identifiers. Example: FolderName effects holding Hit and Davo
    /// gives public class effects{public GameObject Hit;public GameObject Davo;}, written to
    /// effects.cs under the project's Assets folder.
    /// </summary>
    [ContextMenu("CreateClass")]
    public void CreateClass()
    {
        string fields = string.Empty;
        foreach (GameObject prefab in Resources.LoadAll<GameObject>(FolderName))
        {            
            fields += "public GameObject " + prefab.name + ";";
        }
        string data = "using System;using UnityEngine;[Serializable]public class " + FolderName + "{" + fields + "}";
        print("Data: " + data);


        string filePath = Application.dataPath + "/" + FolderName + ".cs";

        // Either branch replaces the whole file with the new text.
        if (File.Exists(filePath))
        {
            File.WriteAllText(filePath, data);
        }
        else
        {
            StreamWriter _file = File.CreateText(filePath);
            _file.WriteLine(data);
            _file.Close();
        }
    }

    [ContextMenu("AddRefereneAll")]
    public void AddRefereneAll()
    {
        // Each public field of a group class is set from the Resources folder of the same name as
        // the class, using the field's name as the asset name; a prefab that isn't found sets the
        // field to null, and a null group instance throws.
        foreach (System.Reflection.FieldInfo field in typeof(items).GetFields())
        {
            var model = Resources.Load<GameObject>("items/" + field.Name);
            _items.GetType().GetField(field.Name).SetValue(_items, model);
        }
        foreach (System.Reflection.FieldInfo field in typeof(enemy).GetFields())
        {
            var model = Resources.Load<GameObject>("enemy/" + field.Name);
            _enemy.GetType().GetField(field.Name).SetValue(_enemy, model);
        }
        foreach (System.Reflection.FieldInfo field in typeof(obstacles).GetFields())
        {
            var model = Resources.Load<GameObject>("obstacles/" + field.Name);
            _obstacles.GetType().GetField(field.Name).SetValue(_obstacles, model);
        }
        foreach (System.Reflection.FieldInfo field in typeof(effects).GetFields())
        {
            var model = Resources.Load<GameObject>("effects/" + field.Name);
            _effects.GetType().GetField(field.Name).SetValue(_effects, model);
        }
        foreach (System.Reflection.FieldInfo field in typeof(equipment).GetFields())
        {
            var model = Resources.Load<GameObject>("equipment/" + field.Name);
            _equipment.GetType().GetField(field.Name).SetValue(_equipment, model);
        }
    }

}
