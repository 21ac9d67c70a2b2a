/*
 * One daily-quest row. DailyData gives its quest type and two rewards. Awake clears every daily
 * claim key in PlayerPrefs once the day number changes. OnEnable's CheckReward then enables the
 * claim button, and fills the progress bar, when the quest's goal in CreatDataJson's saved
 * progress is met and the quest is still unclaimed. ClampClick marks the quest claimed, raises the
 * shared CountClampDaily, grants both rewards through CheckType and posts BuyCoinSuccess with the
 * current coins, gems and stamina. The FinishAllDaily row also polls that count in Update.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemDailyQuest : MonoBehaviour
{
	public DailyQuestConfig DailyData;
	public int Id;
	public Button BtnClamp;

	public Text TxtDes;
	public Text TxtReward1;
	public Text TxtReward2;

	public Sprite ImgCoin;
	public Sprite ImgGem;
	public Sprite ImgHero;
	public Sprite ImgBag;
	public Sprite ImgBread;
	public Sprite ImgMeats;
	public Sprite ImgStamina;
	public Sprite ImgSuperbag;
	public Sprite ImgTicket;
	public Sprite ImgTres;
	public Sprite ImgX2coin;

	public Image ImgProgress;
	public Image ImgReward1;
	public Image ImgReward2;

	/// <summary>
	/// Cache of PlayerPrefs CountClampDaily. It is re-read before each use, so it can't go stale
	/// between rows.
	/// </summary>
	int countDailyClamp;
	/// <summary>
	/// Static, so all rows share it. Each Awake overwrites it by parsing the same stored JSON.
	/// </summary>
	public static SaveDay SaveDayDaily;
	/// <summary>
	/// Resources.Load returns null when no DailyQuestConfig is at the path, and every later
	/// DailyData read then throws. For an active object, OnEnable already reads DailyData right
	/// after Awake, so DailyData must be assigned before the object is enabled.
	/// </summary>
	public void LoadData(string path)
	{
		DailyData = Resources.Load<DailyQuestConfig>(path);

	}

	private void Awake()
	{
		ImgProgress.fillAmount = 0;

		countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
		
		// SetReward parses this key, so on first run it is created first, stamped with today's day
		// number.
		if(PlayerPrefs.GetString("SaveDayDaily", string.Empty) == string.Empty)
		{
			SetDataSaveDay();
		}

		// This runs in Awake, before OnEnable's CheckReward, so a new day's keys are cleared
		// before any button is judged.
		SetReward();
	}

	private void OnEnable()
	{
		CheckReward();
	}

	void Start()
	{
		BtnClamp.onClick.AddListener(ClampClick);
		
	}

	void Update()
	{
		// Polling lets this row pick up claims made on other rows while it stays enabled.
		if(DailyData.TypeItemQuest == TypeDailyQuest.FinishAllDaily)
		{
			countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
			// The eight other quest types in ClampClick each add one to the count, and
			// ClampAllRequest 2 marks this reward as taken. Count 8 with ClampAllRequest 0 enables
			// the button. After the claim, the count is 9 and ClampAllRequest is 2.
			if(countDailyClamp == 8 && PlayerPrefs.GetInt("ClampAllRequest") != 2)
			{
				if(!BtnClamp.gameObject.activeInHierarchy)
				{
					ProgressAnim();
				}
				BtnClamp.interactable = true;
				
			}
		}
		
	}
	/// <summary>
	/// Starts a new day when the day of the quests' last reset ("DayResetQuest", on a first run the
	/// login calendar's day) differs from today. It deletes every per-day claim key and the claim
	/// count, so all quests can be claimed again, and records today as that day.
	/// </summary>
	void SetReward()
	{

		string dataDayStr = PlayerPrefs.GetString("SaveDayDaily");
		SaveDayDaily = JsonUtility.FromJson<SaveDay>(dataDayStr);
		// Days are counted from DateTime.MinValue, so each date has its own number.
		int dayCurrent = (DateTime.Today - DateTime.MinValue).Days;
		// The SaveDayDaily fallback applies only before DayResetQuest exists. On a first run it
		// holds today, so nothing is deleted.
		if (dayCurrent != PlayerPrefs.GetInt("DayResetQuest", SaveDayDaily.DayCurrent))
		{
			PlayerPrefs.DeleteKey("ClampAllRequest");
			PlayerPrefs.DeleteKey("ClampQuestGem");
			PlayerPrefs.DeleteKey("BuycoinX1");
			PlayerPrefs.DeleteKey("Kill10Enemy");
			PlayerPrefs.DeleteKey("KillBoss");
			PlayerPrefs.DeleteKey("UpgradeHero");
			PlayerPrefs.DeleteKey("Use30S");
			PlayerPrefs.DeleteKey("Use60S");
			PlayerPrefs.DeleteKey("Use120S");
			PlayerPrefs.DeleteKey("CountClampDaily");
			PlayerPrefs.DeleteKey("DayclampGem");
			PlayerPrefs.DeleteKey("Finish3Mission");

		}
		// Written on every Awake, even when unchanged, so later comparisons find a stored day.
		PlayerPrefs.SetInt("DayResetQuest", dayCurrent);

	}

	private void SetDataSaveDay()
	{
		// Only DayCurrent is read by SetReward. ReceivedDate starts as 30 false flags.
		SaveDay _saveDayDaily = new SaveDay()
		{
			DayReward = 1,
			DayCurrent = (DateTime.Today - DateTime.MinValue).Days,
			NumberDayReset = 30,
			ReceivedDate = new bool[30],

		};
		string _data = JsonUtility.ToJson(_saveDayDaily, true);
		PlayerPrefs.SetString("SaveDayDaily", _data);
	}
	void CheckReward()
	{
		// Most cases need two things: the goal met in saved progress, and the quest's key absent.
		// A met, unclaimed quest gets an enabled button and an animated bar. Any other case gets
		// an empty bar and a disabled button.
		switch (DailyData.TypeItemQuest)
		{
			case TypeDailyQuest.BuyCoin:
				// BuyCoin is the reverse pattern. Its key must exist before it can be claimed, and
				// 2 means done. A stored 1 is claimable, and claiming raises it to 2.
				if(PlayerPrefs.HasKey("BuycoinX1"))
				{
					if(PlayerPrefs.GetInt("BuycoinX1") != 2)
					{
						BtnClamp.interactable = true;

						ProgressAnim();
					}
					else
					{
						BtnClamp.interactable = false;
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
			
				break;
			case TypeDailyQuest.KillMoster:
				if(CreatDataJson.SaveAchievement.KillEnemy >= 10)
				{
					if(!PlayerPrefs.HasKey("Kill10Enemy"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.UpgradeHero:
				// Only the level of ListDataPlayer[0] counts. An empty list throws here.
				if(CreatDataJson.ListDataPlayer[0].Level >= 3)
				{
					if(!PlayerPrefs.HasKey("UpgradeHero"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.KillBoss:
				// The test is strictly greater than 1, so two boss kills are needed.
				if(CreatDataJson.SaveAchievement.KillBoss > 1)
				{
					if(!PlayerPrefs.HasKey("KillBoss"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.Finish3Mission:
				// Every later test implies MaxLevel > 3, so the whole condition equals MaxLevel >
				// 3.
				if(CreatDataJson.SaveDataInfo.MaxLevel > 3 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 6 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 9 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 12 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 15 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 18 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 21 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 24 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 27 ||
					CreatDataJson.SaveDataInfo.MaxLevel > 30)
				{
					if(!PlayerPrefs.HasKey("Finish3Mission"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.Use30Stamina:
				// The stamina thresholds are strict: 30 used is not enough, 31 is.
				if(CreatDataJson.SaveAchievement.UseStamina > 30)
				{	
					if(!PlayerPrefs.HasKey("Use30S"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.Use60Stamina:
				if(CreatDataJson.SaveAchievement.UseStamina > 60)
				{
					if(!PlayerPrefs.HasKey("Use60S"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.Use120Stamina:
				if(CreatDataJson.SaveAchievement.UseStamina > 120)
				{
					if(!PlayerPrefs.HasKey("Use120S"))
					{
						BtnClamp.interactable = true;
						ProgressAnim();
					}
					else
					{
						DisiableBtn();
					}
				}
				else
				{
					DisiableBtn();
				}
				break;
			case TypeDailyQuest.FinishAllDaily:
				countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
				if(countDailyClamp == 8 && PlayerPrefs.GetInt("ClampAllRequest") != 2)
				{
					BtnClamp.interactable = true;
					ProgressAnim();
				}
				else
				{
					BtnClamp.interactable = false;
				}
				// After the claim, the bar is replayed to full to show completion, while the
				// button stays disabled from the branch above.
				if(PlayerPrefs.GetInt("ClampAllRequest") == 2)
				{
					ImgProgress.fillAmount =0f;
					ProgressAnim();
				}
				break;
			default:
				break;
		}
	}
	void DisiableBtn()
	{
		ImgProgress.fillAmount = 0;
		BtnClamp.interactable = false;
	}
	/// <summary>
	/// Resets the bar, then tweens it linearly to 1 over 0.5 s. The start value is read after the
	/// reset, so it is 0.
	/// </summary>
	void ProgressAnim()
	{
		ImgProgress.fillAmount = 0;
		DOTween.To(value => ImgProgress.fillAmount = value, ImgProgress.fillAmount, 1f, 0.5f).SetEase(Ease.Linear);
	}
	private void ClampClick()
	{
		// Disabled first, so a second click cannot claim again.
		BtnClamp.interactable = false;
		int count;
		switch (DailyData.TypeItemQuest)
		{
			case TypeDailyQuest.BuyCoin:
				count = PlayerPrefs.GetInt("BuycoinX1", 0);
				count++;
				PlayerPrefs.SetInt("BuycoinX1", count);
				SaveClampDaily();


				// This case only re-announces the current coin total. Coin rewards come from
				// CheckType below, which announces again.
				GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
				break;
			case TypeDailyQuest.KillMoster:
				PlayerPrefs.SetInt("Kill10Enemy", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.UpgradeHero:
				PlayerPrefs.SetInt("UpgradeHero", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.KillBoss:
				PlayerPrefs.SetInt("KillBoss", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.Finish3Mission:
				PlayerPrefs.SetInt("Finish3Mission", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.Use30Stamina:
				PlayerPrefs.SetInt("Use30S", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.Use60Stamina:
				PlayerPrefs.SetInt("Use60S", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.Use120Stamina:
				PlayerPrefs.SetInt("Use120S", 1);
				SaveClampDaily();
				break;
			case TypeDailyQuest.FinishAllDaily:
				count = PlayerPrefs.GetInt("ClampAllRequest", 0);
				// Adds 2 instead of setting it, so a claim from 0 lands on 2, the value the checks
				// treat as done.
				count += 2;

				PlayerPrefs.SetInt("ClampAllRequest", count);
				SaveClampDaily();
				break;
			default:
				break;
		}
		// Both rewards come from the first CftypeItem entry alone. An empty collection throws
		// here, after the claim keys are already written.
		CheckType(DailyData.CftypeItem[0].ItemAchis1, DailyData.CftypeItem[0].Value1);
		CheckType(DailyData.CftypeItem[0].ItemAchis2, DailyData.CftypeItem[0].Value2);
		// The snapshot is taken after the rewards are applied, so listeners get the new totals.
		CoinGem coingem = new CoinGem();
		coingem.Coin = CreatDataJson.SaveDataInfo.Coin;
		coingem.Gem = CreatDataJson.SaveDataInfo.Gem;
		coingem.Stamina = CreatDataJson.SaveDataInfo.Stamina;
		this.PostEvent(EventID.BuyCoinSuccess, coingem);

	}
	/// <summary>
	/// Coin, Gem and ManhHero add value to SaveDataInfo and save it. Each item type appends the
	/// prefab's ItemControll.Infomations value times to ListDataItems, so Bread with 3 adds three
	/// entries. Unlisted types change nothing.
	/// </summary>
	void CheckType(TypeItemAchievements _type, int value)
	{
		switch (_type)
		{
			case TypeItemAchievements.Coin:
				CreatDataJson.SaveDataInfo.Coin += value;
				CreatDataJson.SaveSetDataInfo();
				GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
				break;
			case TypeItemAchievements.Gem:
				CreatDataJson.SaveDataInfo.Gem += value;
				CreatDataJson.SaveSetDataInfo();
				GameData.Instance.OnGemChanged?.Invoke(CreatDataJson.SaveDataInfo.Gem);
				break;
			case TypeItemAchievements.Bag:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.bag.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.Bread:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.bread.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.Meats:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.meats.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.Stamina:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.stamina.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.SuperBag:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.superbag.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.Ticket:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.ticket.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.Tres:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.tres.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.X2coin:
				for (int i = 0; i < value; i++)
				{
					CreatDataJson.ListDataItems.Add(TagAndPrefaps.Ins._items.x2coin.GetComponent<ItemControll>().Infomations);

				}
				break;
			case TypeItemAchievements.ManhHero:
				CreatDataJson.SaveDataInfo.Shard += value;
				CreatDataJson.SaveSetDataInfo();
				break;
			default:
				break;
		}
		if (_type != TypeItemAchievements.Coin || _type != TypeItemAchievements.ManhHero || _type != TypeItemAchievements.Gem)
		{
			CreatDataJson.SaveSetDataItems();
		}
	}
	/// <summary>
	/// Every claim adds one, the FinishAllDaily claim included. This is the shared counter the
	/// FinishAllDaily row watches.
	/// </summary>
	void SaveClampDaily()
	{
		countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
		countDailyClamp++;
		PlayerPrefs.SetInt("CountClampDaily", countDailyClamp);

	}
}
