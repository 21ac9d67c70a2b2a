/*
 * Closes this info panel, with the back-button sound, when its back button is pressed.
 */
using UnityEngine;

public class PanelAbilityInfo : MonoBehaviour
{


    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        gameObject.SetActive(false);
    }

}
