using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout of a level (Resources "LV" + level). Type "" is a road piece, "deco" or "tiencanh" a
/// decoration, "bg" or "scollbg" a background; Name is the prefab.
/// </summary>
[CreateAssetMenu]
public class ObjectBaseInfor : ScriptableObject
{
    public List<Infor> Infors = new List<Infor>();

    [Serializable]
    public class Infor
    {
        public string Type = "";
        public string Name;
        public Vector3 Position;
    }
}
