/*
 * A shop entry for a gem pack. A click routes by ID: 1 buys the monthly pack, 2 to 5 buy gem
 * packs, 6 buys ad removal, and any other ID does nothing. Each purchase goes through UnityIap
 * with a success callback. The gem callbacks credit CreatDataJson.SaveDataInfo.Gem, save it and
 * post BuyGemSucess with the amount. The count of gem-pack purchases persists in PlayerPrefs under
 * the pack's key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GemItem : MonoBehaviour
{
	public int ID;

	public Button BtnBuy;
	public Image Img;

	public Text TxtNumber;
	public Text TxtNumberY;

	public Text TxtCost;

	public GemShopConfig DataConfig;
	public GemShopMonth DataMonth;
	public RemoveAdsConfig DataRemoveAds;
	int NumberBuy;
	void Start()
	{
		// ID is 1-based, so ID 3 reads GemPack[2]. An ID of 0, or one beyond the array, throws
		// here, before the click listener is added.
		NumberBuy = PlayerPrefs.GetInt(UnityIapKey.GemPack[ID - 1].Key, 0);
		BtnBuy.onClick.AddListener(BuyGemClick);


	}

	void BuyGemClick()
	{
		switch (ID)
		{
			case 1:
				BuyGemMonth(ID);
				break;
			case 2:
				CheckGem(ID);

				break;
			case 3:
				CheckGem(ID);

				break;

			case 4:
				CheckGem(ID);

				break;
			case 5:
				CheckGem(ID);

				break;
			case 6:
				RemoveAds();
				break;
			default:
				break;
		}

	}
	void CheckGem(int id)
	{
		UnityIap.Instance.BuyNonConsumable(UnityIapKey.GemPack[id - 1].Key, () =>
		{
			NumberBuy++;
			PlayerPrefs.SetInt(UnityIapKey.GemPack[ID - 1].Key, NumberBuy);
			// NumberBuy is raised before the test, so only the first purchase passes and is
			// doubled. With Number 100, the first buy gives 200 and later buys give 100.
			if (NumberBuy <= 1)
			{
				CreatDataJson.SaveDataInfo.Gem += DataConfig.Number * 2;
				CreatDataJson.SaveSetDataInfo();
				this.PostEvent(EventID.BuyGemSucess, DataConfig.Number * 2);
			}
			else
			{
				CreatDataJson.SaveDataInfo.Gem += DataConfig.Number;
				CreatDataJson.SaveSetDataInfo();
				this.PostEvent(EventID.BuyGemSucess, DataConfig.Number);
			}
		});
	}

	void BuyGemMonth(int id)
	{
		UnityIap.Instance.BuyNonConsumable(UnityIapKey.GemPack[id - 1].Key, () =>
		{
			CreatDataJson.SaveDataInfo.Gem += DataMonth.NumberX;
			CreatDataJson.SaveSetDataInfo();
			// GemMonthHasBuy shows this value as the days left, defaulting to 30. The stored day
			// is the day of the month (1 to 31).
			PlayerPrefs.SetInt("BuyGemMonth", 30);
			PlayerPrefs.SetInt("DayBuyPack", DateTime.Now.Day);
			this.PostEvent(EventID.BuyGemSucess, DataMonth.NumberX);
			this.PostEvent(EventID.BuyGemMonth, 30);
		});
	}

	void RemoveAds()
	{
		UnityIap.Instance.BuyConsumable("gt.removeads", () =>
		{
			// The callback only stores a RemoveAds string key. It adds no gems and posts no event.
			PlayerPrefs.SetString("RemoveAds", "RemoveAds");
		});
	}


}
