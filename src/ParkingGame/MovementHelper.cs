using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// Keeps a level object at its ground height while it is moved: each frame its height becomes
    /// CalculateGroundOffset(), by default the height it had when it woke.
    /// </summary>
    public class MovementHelper : MonoBehaviour
    {
        private float fixedHeight;

        void Awake()
        {
            fixedHeight = transform.position.y;
        }

        protected virtual float CalculateGroundOffset()
        {
            return fixedHeight;
        }

        void Update()
        {
            Vector3 position = transform.position;
            position.y = CalculateGroundOffset();
            transform.position = position;
        }
    }
}
