using TMPro;
using UnityEngine;

public class GemMonthHasBuy : MonoBehaviour
{
	public TextMeshProUGUI TxtDay;
	// Start is called before the first frame update
	void Start()
	{
		int day;
		// With no purchase recorded it shows the full 30 days.
		if (PlayerPrefs.HasKey("BuyGemMonth"))
		{
			day = PlayerPrefs.GetInt("BuyGemMonth");
		}
		else
		{
			day = 30;
		}
		TxtDay.text = day + " has left";
	}


}
