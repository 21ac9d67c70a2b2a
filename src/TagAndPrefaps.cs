using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;

/// <summary>
/// Scene-wide holder of tag names and prefab references; Awake publishes it through the static Ins,
/// so readers must run after this Awake.
/// </summary>
public class TagAndPrefaps : MonoBehaviour
{
    public static TagAndPrefaps Ins;
    public const string PlayerTag = "Player";
    public const string GroundTag = "Ground";
    public const string kiemTag = "kiemTag";
    public const string Enemy = "Enemy";
    public const string boxdie = "boxdie";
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


    [ContextMenu("CreateClass")]
    public void CreateClass()
    {
        // The generated class gets one public GameObject field per prefab found under
        // Resources/FolderName, named exactly as the prefab.
        string sInData = string.Empty;
        List<GameObject> AllRow = Resources.LoadAll<GameObject>(FolderName).ToList();
        foreach (GameObject row in AllRow)
        {            
            sInData += "public GameObject " + row.name + ";";
        }
        // Emitted as one line; the class name is FolderName itself, so FolderName must be a valid
        // C# identifier and match a Resources folder.
        string data = "using System;using UnityEngine;[Serializable]public class " + FolderName + "{" + sInData + "}";
        print("Data: " + data);


        string path = Application.dataPath;
        string nameTxt = path + "/" + FolderName + ".cs";

        // Either branch replaces the whole file, so hand edits to the generated class are lost on
        // each run.
        if (File.Exists(nameTxt))
        {
            File.WriteAllText(nameTxt, data);
        }
        else
        {
            StreamWriter _file = File.CreateText(nameTxt);
            _file.WriteLine(data);
            _file.Close();
        }
    }

    /// <summary>
    /// Fills every public field of the five reference classes by loading the prefab of the same
    /// name from the matching Resources folder; a field with no such prefab is set to null.
    /// </summary>
    [ContextMenu("AddRefereneAll")]
    public void AddRefereneAll()
    {
        System.Reflection.FieldInfo[] hi = typeof(items).GetFields();
        foreach (System.Reflection.FieldInfo ds in hi)
        {
            var model = Resources.Load<GameObject>("items/" + ds.Name);
            _items.GetType().GetField(ds.Name).SetValue(_items, model);
        }
        System.Reflection.FieldInfo[] hi1 = typeof(enemy).GetFields();
        foreach (System.Reflection.FieldInfo ds in hi1)
        {
            var model = Resources.Load<GameObject>("enemy/" + ds.Name);
            _enemy.GetType().GetField(ds.Name).SetValue(_enemy, model);
        }
        System.Reflection.FieldInfo[] hi2 = typeof(obstacles).GetFields();
        foreach (System.Reflection.FieldInfo ds in hi2)
        {
            var model = Resources.Load<GameObject>("obstacles/" + ds.Name);
            _obstacles.GetType().GetField(ds.Name).SetValue(_obstacles, model);
        }
        System.Reflection.FieldInfo[] hi3 = typeof(effects).GetFields();
        foreach (System.Reflection.FieldInfo ds in hi3)
        {
            var model = Resources.Load<GameObject>("effects/" + ds.Name);
            _effects.GetType().GetField(ds.Name).SetValue(_effects, model);
        }
        System.Reflection.FieldInfo[] hi4 = typeof(equipment).GetFields();
        foreach (System.Reflection.FieldInfo ds in hi4)
        {
            var model = Resources.Load<GameObject>("equipment/" + ds.Name);
            _equipment.GetType().GetField(ds.Name).SetValue(_equipment, model);
        }
    }

}
