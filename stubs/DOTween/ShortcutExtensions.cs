// Stand-in for the DOTween tweening plug-in (DG.Tweening): the shortcut tweens on Unity components.
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float>(target, target.alpha, endValue, duration,
                v => target.alpha = v, () => target.alpha, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener DOColor(this TextMeshProUGUI target, Color endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Color>(target, target.color, endValue, duration,
                v => target.color = v, () => target.color,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)));
        }

        // Typewriter: shows a growing prefix of the end text.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<string>(target, target.text, endValue ?? string.Empty, duration,
                v => target.text = v, () => target.text,
                (a, b, t) => b.Substring(0, Mathf.Clamp((int)System.Math.Round(b.Length * t), 0, b.Length))));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3>(target, target.localScale, endValue, duration,
                v => target.localScale = v, () => target.localScale,
                (a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t)));
        }

        // Kills the tweens of this component or its transform without completing them.
        public static int DOKill(this Component target)
        {
            // This stub takes no complete flag, unlike DOTween's DOKill, which can be told to
            // finish the tweens before killing them.
            return DOTween.Kill(target);
        }
    }
}
