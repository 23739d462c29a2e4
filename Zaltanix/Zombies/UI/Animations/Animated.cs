/*
 * Base for components that describe their animation as a DOTween Sequence.
 */
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.Zombies.UI.Animations
{
    public abstract class Animated : MonoBehaviour, IAnimated
    {
        public abstract Sequence Animation();
    }
}
