using UnityEngine;

/// <summary>
/// Item prefab component: the item's data.
/// </summary>
public class ItemControll : MonoBehaviour
{
    public Items Infomations;
}
