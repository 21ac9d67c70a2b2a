using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Treasure panel: answers ShopItem.EventBuy. An item not bought yet is paid in coins, then
/// BuyItemSuccess goes out so the ShopItem with that ID locks and records its ID in ListIDBuy,
/// which is kept in PlayerPrefs under "ListIDBuy".
/// </summary>
public class PanelShopControl : MonoBehaviour
{
    public static event Action<int, int> BuyItemSuccess;

    public static ListIDBuy ListIDBuy;

    void Awake()
    {
        // ListIDBuy must be read in Awake, before the ShopItems' Start reads it.
        GetDataIdBuy();
        ShopItem.EventBuy += BuyItem;
    }

    void OnDestroy()
    {
        ShopItem.EventBuy -= BuyItem;
    }

    void GetDataIdBuy()
    {
        // On first run, an empty list is written first so the parse below always has data.
        if (PlayerPrefs.GetString("ListIDBuy", string.Empty) == string.Empty)
        {
            ListIDBuy = new ListIDBuy()
            {
                ListId = new List<int>()
            };
            SetSaveDataIdBuy();
        }

        string jsonListIdBuy = PlayerPrefs.GetString("ListIDBuy");
        ListIDBuy = JsonUtility.FromJson<ListIDBuy>(jsonListIdBuy);
    }

    public static void SetSaveDataIdBuy()
    {
        string jsonListIdBuy = JsonUtility.ToJson(ListIDBuy, true);
        PlayerPrefs.SetString("ListIDBuy", jsonListIdBuy);
    }

    void BuyItem(int costCoin, int idItem)
    {
        if (ListIDBuy.ListId.Contains(idItem))
        {
            Debug.Log("Item " + idItem + " is already bought");
            return;
        }
        // Equal coins are enough: a 100-coin item with 100 coins is allowed and leaves 0.
        if (CreatDataJson.SaveDataInfo.Coin >= costCoin)
        {
            CreatDataJson.SaveDataInfo.Coin -= costCoin;
            CreatDataJson.SaveSetDataInfo();
            GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
            BuyItemSuccess?.Invoke(costCoin, idItem);
        }
        else
        {
            Debug.Log("Not enough coin to buy item " + idItem);
        }
    }
}

[Serializable]
public class ListIDBuy
{
    public List<int> ListId;
}
