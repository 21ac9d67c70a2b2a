/*
 * Plays the tutorial intro when enabled: it stores 1 under the "toturial" PlayerPrefs key, types
 * out the text, and after a pause sets the level to 0, hides the pause button, starts the game,
 * opens the dialogue panel, and disables itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class PanelToturialControl : MonoBehaviour
{
    public Text Toturial;
    #region Init Data
    private void OnEnable()
    {
        PlayerPrefs.SetInt("toturial", 1);
        Toturial.DOKill();
        // From() reverses the tween, so the text types from empty up to its current content over 4
        // s. The follow-up runs 3 s after that ends.
        Toturial.DOText(string.Empty, 4f)
            .From()
            .OnComplete(()=>
            {
                StartCoroutine(OnComplete());
            })
            .SetEase(Ease.Linear)
            .SetAutoKill(true);

    }

   private IEnumerator OnComplete()
    {
        yield return new WaitForSeconds(3f);
        GameData.Instance.Level = 0;
        GameData.Instance.BtnPause.gameObject.SetActive(false);
        GameData.Instance.LoadStartGame();
        GameData.Instance.HideEasyTouchBtn();
        GameData.Instance.ShowPanelThoai();
        gameObject.SetActive(false);
    }
    #endregion
}
