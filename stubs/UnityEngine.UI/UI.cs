// Stand-in for UnityEngine.UI's Image, Text and Button (Unity is not available here); nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public void SetNativeSize()
        {
            if (sprite != null && sprite.texture != null)
                rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        // Stand-in entry for a tap: like Unity's pointer click, it does nothing unless the button
        // is active, enabled and interactable.
        public void Click()
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }
}
