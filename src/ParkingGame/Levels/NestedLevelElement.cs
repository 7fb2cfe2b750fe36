using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// A level element that belongs to another one (its parent in the level data): it is placed
    /// relative to its parent, so it moves with it.
    /// </summary>
    public class NestedLevelElement : LevelElement
    {
        protected override void ApplyPlacement(TransformValue elementPlacement)
        {
            transform.localPosition = elementPlacement.Position;
            transform.localRotation = Quaternion.Euler(elementPlacement.Rotation);
            transform.localScale = elementPlacement.Scale;
        }
    }
}
