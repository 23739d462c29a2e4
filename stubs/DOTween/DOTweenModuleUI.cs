// Stand-in for DOTween's UI module (Demigiant DOTween, not served here): Image, Slider, RectTransform and TMP_Text tweens.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a), endValue, duration).SetTarget(target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration).SetTarget(target);
        }

        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a => target.color = ShortcutExtensions.WithAlpha(target.color, a), endValue, duration).SetTarget(target);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration).SetTarget(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            DOSetter<Vector2> setter = p => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(p.x), Mathf.Round(p.y)) : p;
            return DOTween.To(() => target.anchoredPosition, setter, endValue, duration).SetTarget(target);
        }
    }
}
