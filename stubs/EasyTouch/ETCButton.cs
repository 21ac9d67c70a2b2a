// Stand-in for the EasyTouch plug-in's on-screen button: its events and sprites; tests and the host raise the events.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public UnityEvent onDown = new UnityEvent();
    public UnityEvent onUp = new UnityEvent();
    public UnityEvent onPressed = new UnityEvent();
    public Sprite normalSprite;
    public Sprite pressedSprite;
    public bool activated = true;
}
