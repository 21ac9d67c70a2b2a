/*
 * GemShopMonth asset made from the Shop menu that holds a single number.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GemShopMonth", menuName = "Shop/Gem Shop Month", order = 2)]

public class GemShopMonth : ScriptableObject
{
    public int NumberX;
}
