/*
 * Shows a loading screen that fills a bar and then reveals a play button. Enabling it hides the
 * main menu with its 3D player and effect, and starts the bar. Pressing play runs Loading, which
 * swaps in the tutorial or the main menu behind the fully opaque screen and then fades that screen
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;


public class LoadingController : MonoBehaviour
{
    public Image Loadding;
    public GameObject BtnPlay;
    public Text TextLoad;
    public CanvasGroup Canvas;
    void OnEnable()
    {
        Canvas.alpha =1;
        BtnPlay.SetActive(false);
        StartCoroutine(LoadBar());
        GameData.Instance.HideMainMenu();
        GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi.gameObject.SetActive(false);
        GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().EffectPlayerUi.gameObject.SetActive(false);
    }
    IEnumerator LoadBar()
    {
        TextLoad.gameObject.SetActive(true);
        Loadding.fillAmount = 0;
        WaitForSeconds time = new WaitForSeconds(0.005f);
        // Adds 0.005 per wait, so about 200 steps, and each yield lasts at least one frame, so at
        // 60 fps the fill takes roughly 3.3 seconds; the loop ends because Image clamps fillAmount
        // to 1.
        while (Loadding.fillAmount < 1)
        {
            yield return time;
            Loadding.fillAmount += 0.005f;
        }
        yield return time;
        BtnPlay.SetActive(true);
        TextLoad.gameObject.SetActive(false);
    }
    public void BtnPlayGame()
    {
        Loading(() =>
        {
        // A missing "toturial" key reads as 0, so a first run shows the tutorial; otherwise the
        // menu returns along with the player model and effect hidden in OnEnable.
        if (PlayerPrefs.GetInt("toturial", 0) == 0 )
        {
            GameData.Instance.ShowToturial();
            
        }else
        {
            GameData.Instance.ShowMainMenu();
            GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi.gameObject.SetActive(true);
            GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().EffectPlayerUi.gameObject.SetActive(true);
        }
        });
        
        
    }
    public void Loading(Action callBack)
    {
        gameObject.SetActive(true);
        Canvas.alpha = 1;
        // The callback runs while alpha is 1, so the swap is hidden; the 0.3 s fade then
        // deactivates this object. If the object was inactive, SetActive(true) above first
        // triggers OnEnable, which restarts the bar.
        callBack();
        Canvas.DOFade(0, 0.3f).OnComplete(() => { gameObject.SetActive(false); });
    }   
}
