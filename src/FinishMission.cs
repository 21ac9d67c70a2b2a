/*
 * Ends a level when an object tagged as the player enters this trigger. A Level of zero or less
 * returns to the main menu, records a PlayerPrefs flag and restores the saved maximum level. A
 * higher Level advances the level, saves progress, stops input and schedules the win screen.
 */
using System.Collections;
using UnityEngine;

public class FinishMission : ItemBase
{
    readonly WaitForSeconds _time = new WaitForSeconds(0.3f);
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(TagAndPrefaps.PlayerTag))
        {
            // A Level of zero or less takes the menu path and restores the UI. It then sets Level
            // back to the saved MaxLevel.
            if (GameData.Instance.Level <=0){
                GameData.Instance.Camera2DTransitionsFx.TransitionEnter();
                GameData.Instance.BtnHome();
                GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi.gameObject.SetActive(true);
                GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().EffectPlayerUi.gameObject.SetActive(true);
                PlayerPrefs.SetInt("toturial",1);
                GameData.Instance.Level = CreatDataJson.SaveDataInfo.MaxLevel;
            }else{
                // With Level 3 and MaxLevel 3, Level becomes 4 and MaxLevel is raised to 4 and
                // saved. When replaying an earlier level, MaxLevel stays as it is.
                GameData.Instance.Level =GameData.Instance.Level+1;
            if(CreatDataJson.SaveDataInfo.MaxLevel<GameData.Instance.Level){
                CreatDataJson.SaveDataInfo.MaxLevel = GameData.Instance.Level;
                CreatDataJson.SaveSetDataInfo();
            }
            GameData.Instance.IsWin = true;
            // Releasing both direction buttons stops any held movement before the player is
            // hidden.
            PlayerController.Ins.PlayerMovement.Button_Left_Up();
            PlayerController.Ins.PlayerMovement.Button_Right_Up();
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_checkpoint_sfx, 1f);
            GameData.Instance.HideEasyTouchBtn();
            StartCoroutine(DelayShowWin());
            }
        }
        
    }
    /// <summary>
    /// After a 0.3 second pause the player object is hidden, the win sound plays, and API.ShowFull
    /// is given ShowWin to run.
    /// </summary>
    IEnumerator DelayShowWin(){
        yield return new WaitForSeconds(0.3f);
        GameData.Instance.PlayerObj.SetActive(false);
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Win, 1f);
        API.ShowFull(GameData.Instance.ShowWin);
    }
}
