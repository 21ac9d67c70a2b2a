/*
 * A coin-shop entry. A click raises the static EventBuy with its cost and ID. When
 * PanelShopControl reports BuyItemSuccess for this ID, the entry shows its lock, adds the ID to
 * ListIDBuy and saves the list. On Start, it shows the lock if its ID is already in that list.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	public int ID;

	public Image ImgItem;

	public GameObject ImgLock;

	public Button BtnBuy;

	public TextMeshProUGUI TxtCost;

	public int CostCoin;

	public static event Action<int, int> EventBuy;

	void Start()
	{
		// This is a static event, so OnDestroy unsubscribes. Otherwise the destroyed entry would
		// keep being called.
		PanelShopControl.BuyItemSuccess += BuyItemSuccess;
		BtnBuy.onClick.AddListener(BuyItem);
		CheckIdbuy();

	}
	void OnDestroy()
	{
		PanelShopControl.BuyItemSuccess -= BuyItemSuccess;
	}
	void CheckIdbuy()
	{
		for (int i = 0; i < PanelShopControl.ListIDBuy.ListId.Count; i++)
		{
			if (ID == PanelShopControl.ListIDBuy.ListId[i])
			{
				ImgLock.SetActive(true);
			}
		}

	}
	void BuyItemSuccess(int costCoin, int idItem)
	{
		// Every entry hears every success, so only the entry with the matching ID reacts.
		if (ID == idItem)
		{
			ImgLock.SetActive(true);
			PanelShopControl.ListIDBuy.ListId.Add(ID);
			PanelShopControl.SetSaveDataIdBuy();
		}

	}


	void BuyItem()
	{
		if (EventBuy != null)
		{
			EventBuy(CostCoin, ID);
		}
	}

}
