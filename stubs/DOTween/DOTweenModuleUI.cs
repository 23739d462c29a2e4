// Stand-in for DOTween's UI module (Demigiant DOTween, not served here): Image and Slider tweens.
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

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return DOTween.To(() => target.value, v => target.value = v, endValue, duration).SetTarget(target);
        }
    }
}
