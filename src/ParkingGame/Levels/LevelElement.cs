using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// An object of a level that the level's data file places and sets up: GameManager hands it its
    /// placement and parameters when it builds the level, and puts it back with ResetObjectState when
    /// the level restarts.
    /// </summary>
    public class LevelElement : MonoBehaviour
    {
        /// <summary>
        /// The element's own settings by name, as the level data file holds them (null when it has
        /// none).
        /// </summary>
        protected Dictionary<object, object> elementParameters;

        private TransformValue placement;

        /// <summary>
        /// An element that is not built from level data keeps the placement it wakes with.
        /// </summary>
        protected virtual void Awake()
        {
            if (placement == null)
            {
                placement = new TransformValue(transform);
            }
        }

        /// <summary>
        /// Subclasses detach their handlers here.
        /// </summary>
        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Places the element as the level data says and hands it its parameters.
        /// </summary>
        public void LoadElement(TransformValue elementPlacement, Dictionary<object, object> parameters)
        {
            placement = elementPlacement;
            ApplyPlacement(placement);
            elementParameters = parameters;
            ElementParametersLoaded();
        }

        /// <summary>
        /// Position in the world, rotation and scale local, as TransformValue keeps them.
        /// </summary>
        protected virtual void ApplyPlacement(TransformValue elementPlacement)
        {
            transform.position = elementPlacement.Position;
            transform.localRotation = Quaternion.Euler(elementPlacement.Rotation);
            transform.localScale = elementPlacement.Scale;
        }

        /// <summary>
        /// Puts the element back as the level started; subclasses reset their own state too.
        /// </summary>
        public virtual void ResetObjectState()
        {
            if (placement != null)
            {
                ApplyPlacement(placement);
            }
        }

        /// <summary>
        /// Subclasses read their settings from elementParameters here.
        /// </summary>
        protected virtual void ElementParametersLoaded()
        {
        }

        /// <summary>
        /// The level editor's hook: subclasses write their settings into elementParameters here.
        /// </summary>
        protected virtual void ElementParametersSaving()
        {
        }
    }
}
