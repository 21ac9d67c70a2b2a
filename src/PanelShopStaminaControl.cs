/*
 * Sells a fixed bundle of NumStamina stamina for NumGem gems; both are set in the inspector and
 * shown on the labels at Start. On success, BuyStamina updates and saves both values, posts
 * BuyStaminaSuccess with a CoinGem holding the new totals, and closes the panel. Otherwise it
 * shows a popup whose Yes button opens the gem shop.
 */
using TMPro;
using UnityEngine;

public class PanelShopStaminaControl : MonoBehaviour
{
    public TextMeshProUGUI TxtStamina;
    public TextMeshProUGUI TxtGem;

    [SerializeField]
    private int NumGem;
    [SerializeField]
    private int NumStamina;

    [SerializeField]
    private GameObject PopupBuyGem;

    #region Init Data
    private void OnEnable()
    {
        PopupBuyGem.SetActive(false);
    }

    void Start()
    {
        TxtGem.text = NumGem.ToString();
        TxtStamina.text = NumStamina.ToString();
    }

    public void BuyStamina()
    {
        int _gem = CreatDataJson.SaveDataInfo.Gem;
        int _stamina = CreatDataJson.SaveDataInfo.Stamina;

        // Equal counts pass: 10 gems buys a 10-gem bundle and leaves 0. On failure nothing is
        // changed or saved.
        if (_gem >= NumGem)
        {
            CoinGem coinGem = new CoinGem();
            
            _gem -= NumGem;
            coinGem.Gem = _gem;
            CreatDataJson.SaveDataInfo.Gem = _gem;

            _stamina += NumStamina;
            coinGem.Stamina = _stamina;
            CreatDataJson.SaveDataInfo.Stamina = _stamina;

            CreatDataJson.SaveSetDataInfo();

            this.PostEvent(EventID.BuyStaminaSuccess, coinGem);

            gameObject.SetActive(false);
        }
        else
        {
            BuyFail();
        }
    }
    #endregion

    #region Onclick
    public void YesBtnClick()
    {
        gameObject.SetActive(false);
        GameData.Instance.ShowPanelShopGem();
    }

    public void NoBtnClick()
    {
        PopupBuyGem.SetActive(false);
    }

    private void BuyFail()
    {
        PopupBuyGem.SetActive(true);
    }

    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    #endregion
}
