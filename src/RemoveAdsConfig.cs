/*
 * An empty ScriptableObject asset type, created from the Shop asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RemoveAds", menuName = "Shop/Remove Ads Config", order = 3)]

public class RemoveAdsConfig : ScriptableObject
{
}
