// Stand-in for DOTween: the one tween the game uses.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves y linearly to endValue over duration seconds of scaled time.</summary>
        public static void DOMoveY(this Transform target, float endValue, float duration, bool snapping)
        {
            Engine.Run(target, Move(target, endValue, duration, snapping));
        }

        static IEnumerator Move(Transform target, float endValue, float duration, bool snapping)
        {
            float start = target.position.y, elapsed = 0;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                float y = start + (endValue - start) * Mathf.Clamp(elapsed / duration, 0, 1);
                target.position = new Vector3(target.position.x, snapping ? (int)System.Math.Round(y) : y, target.position.z);
            }
        }
    }
}
