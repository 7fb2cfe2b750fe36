/*
 * Fades a sprite font's top and bottom colours together between two colour pairs. Time and ease go
 * to the AnimationContainer base, and Apply sets both colours from one factor.
 */
using UnityEngine;

namespace AnimationContainers
{
    /// <summary>
    /// Changes a font's top and bottom colours, alpha included.
    /// </summary>
    public class exFontColorAnimation : AnimationContainer
    {
        private exSpriteFont font;
        private Color topFrom;
        private Color botFrom;
        private Color topTo;
        private Color botTo;

        public exFontColorAnimation(exSpriteFont font, Color topFrom, Color botFrom, Color topTo, Color botTo, float time, Ease ease) : base(time, ease)
        {
            this.font = font;
            this.topFrom = topFrom;
            this.botFrom = botFrom;
            this.topTo = topTo;
            this.botTo = botTo;
        }

        protected override void Apply(float factor)
        {
            // LerpUnclamped treats all four channels alike, so alpha fades too: a top alpha going
            // from 0 to 1 gives 0.25 at factor 0.25. Factors outside 0..1 extrapolate.
            font.topColor = Color.LerpUnclamped(topFrom, topTo, factor);
            font.botColor = Color.LerpUnclamped(botFrom, botTo, factor);
        }
    }
}
