using UnityEngine;

/// <summary>
/// Equipment prefab component: the piece's data.
/// </summary>
public class EquipController : MonoBehaviour
{
    public Equipments Infomations;
}
