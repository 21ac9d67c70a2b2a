/*
 * Asset made from the Shop menu that holds a single number.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GemShop", menuName = "Shop/Gem Shop Config", order = 1)]

public class GemShopConfig : ScriptableObject
{
    public int Number;
}
