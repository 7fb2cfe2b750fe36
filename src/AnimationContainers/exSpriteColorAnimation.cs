/*
 * Blends a sprite's colour, alpha included, between two fixed colours for each factor Apply
 * receives. Time and ease go to the AnimationContainer base.
 */
using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Changes a sprite's colour, alpha included.
    /// </summary>
    public class exSpriteColorAnimation : AnimationContainer
    {
        private exSprite sprite;
        private Color from;
        private Color to;

        public exSpriteColorAnimation(exSprite sprite, Color from, Color to, float time, Ease ease) : base(time, ease)
        {
            this.sprite = sprite;
            this.from = from;
            this.to = to;
        }

        protected override void Apply(float factor)
        {
            // Unclamped, so a factor past 1 goes beyond to.
            sprite.color = Color.LerpUnclamped(from, to, factor);
        }
    }
}
