using System.Collections;
using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Coroutines that animate one value in real time, so they run while the game is paused.
    /// </summary>
    public static class Animator
    {
        /// <summary>
        /// Scales the transform from its current local scale to targetScale over time seconds.
        /// </summary>
        public static IEnumerator ScaleToRealTime(Transform transform, Vector3 targetScale, float time, Ease ease)
        {
            return PlayRealTime(new ScaleAnimation(transform, transform.localScale, targetScale, time, ease));
        }

        /// <summary>
        /// Changes the sprite's colour from its current one to targetColor over time seconds.
        /// </summary>
        public static IEnumerator LerpMeshColorRealTime(exSprite sprite, Color targetColor, float time)
        {
            return PlayRealTime(new exSpriteColorAnimation(sprite, sprite.color, targetColor, time, Ease.Linear));
        }

        private static IEnumerator PlayRealTime(AnimationContainer animation)
        {
            float startTime = Time.realtimeSinceStartup;
            while (animation.MoveTo(Time.realtimeSinceStartup - startTime))
            {
                yield return null;
            }
        }
    }
}
