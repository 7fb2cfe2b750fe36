using UnityEngine;

namespace ButtonsHighlightSystem
{
    /// <summary>
    /// A button's own way to give its bounds, called with the parameters assigned along with it.
    /// </summary>
    public delegate Bounds BoundsCalculationMethod(params object[] parameters);
}
