/*
 * Floating number: Play places the text at a world point, shows Prefix plus Number in Color, and
 * tweens it up by rise over duration before calling OnStopAction.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours
{
    public class NumberDisplayer : MonoBehaviour
    {
        public TextMeshPro label;
        public float duration = 1f;
        public float rise = 1f;

        /// <summary>
        /// These are write-only and are read when Play runs, so they must be set before it.
        /// </summary>
        public string Prefix { private get; set; }
        public int Number { private get; set; }
        public Color Color { private get; set; }
        public Action OnStopAction { private get; set; }

        public void Play(Vector3 worldPosition)
        {
            transform.position = worldPosition;
            // Prefix and number are joined directly; e.g. "+" and 5 give "+5".
            label.text = Prefix + Number;
            label.color = Color;
            // The callback runs when the move tween ends and is skipped if unset.
            transform.DOMove(worldPosition + Vector3.up * rise, duration).OnComplete(() => OnStopAction?.Invoke());
        }
    }
}
