using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cooldown of a skill or spell button: the overlay fill starts full and drains by Delay per
/// second (scaled time); the button is ready again when it is empty.
/// </summary>
public class CoolDownControll : MonoBehaviour
{
    public float Delay = 0.2f;
    public Image ImgCoolDown;
    public bool IsCoolDown;
    private float _fill;

    void Update()
    {
        if (!IsCoolDown)
        {
            return;
        }
        _fill -= Delay * Time.deltaTime;
        if (_fill <= 0)
        {
            _fill = 0;
            IsCoolDown = false;
        }
        ImgCoolDown.fillAmount = _fill;
    }

    public void StartCoolDown()
    {
        IsCoolDown = true;
        _fill = 1;
        ImgCoolDown.fillAmount = _fill;
    }
}
