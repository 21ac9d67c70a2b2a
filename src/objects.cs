/*
 * Groups twelve GameObject references in one plain serializable class that holds no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable lets Unity save these references and show them in the Inspector wherever an
/// instance is a serialized field.
/// </summary>
[System.Serializable]
public class objects
{
    public GameObject Obj1;
    public GameObject Obj11;
    public GameObject Obj16;
    public GameObject Obj17;
    public GameObject Obj18;
    public GameObject Obj19;
    public GameObject Obj20;
    public GameObject Obj21;
    public GameObject Obj22;
    public GameObject Obj26;
    public GameObject Obj27;
    public GameObject Obj6;
}
