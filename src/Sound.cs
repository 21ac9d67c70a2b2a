using System;
using UnityEngine;

/// <summary>
/// The clips SoundController plays, set in the inspector.
/// </summary>
[Serializable]
public class Sound
{
    public AudioClip obj_checkpoint_sfx;
    public AudioClip Ui_Win;
    public AudioClip Ui_Button_In;
    public AudioClip Ui_Button_out;
    public AudioClip Ui_Sell;
    public AudioClip Ui_Level_up;
    public AudioClip Ui_Evolve;
    public AudioClip Ui_main_menu;
    public AudioClip map_background_wind_chimes;
    public AudioClip map_hang_dong;
}
