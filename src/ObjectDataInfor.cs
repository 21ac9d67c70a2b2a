using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemies, obstacles and level points of a level (Resources "Data" + level). Type "" is an enemy,
/// "obj" a level point, "obs" an obstacle; Name is the prefab. Hp 0 keeps the prefab's HP.
/// </summary>
[CreateAssetMenu]
public class ObjectDataInfor : ScriptableObject
{
    public List<Infor> Infors = new List<Infor>();

    [Serializable]
    public class Infor
    {
        public string Type = "";
        public string Name;
        public Vector3 Position;
        public float Hp;
    }
}
