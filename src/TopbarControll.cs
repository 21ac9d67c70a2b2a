/*
 * Draws the player's HP as two bars that each ease toward ValueHp every frame at their own speed,
 * so one trails the other after a hit; Start resets both to full and subscribes to the player's HP
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarControll : MonoBehaviour
{ 
    [SerializeField] private Image ImgHp;
    [SerializeField] private Image ImgFollowHp;
    [System.NonSerialized] public float ValueHp=1;
    [SerializeField] private float SpeedFollow;
    [SerializeField] private float Speed;
    void Start()
    {
        Reset();
        PlayerController.Ins.OnHPChanged += (currentHp)=> 
        {
            // Stored as a fraction: 30 of 120 HP gives 0.25.
            ValueHp = currentHp / PlayerController.Ins.MaxHp;
        };
    }
    void Update()
    {
        ImgHp.fillAmount = Mathf.Lerp(ImgHp.fillAmount, ValueHp, Speed * Time.deltaTime);
        ImgFollowHp.fillAmount = Mathf.Lerp(ImgFollowHp.fillAmount, ValueHp, SpeedFollow * Time.deltaTime);
    }
    public void Reset() 
    {
        ImgHp.fillAmount = 1;
        ImgFollowHp.fillAmount = 1;
        ValueHp = 1;
    }
}
