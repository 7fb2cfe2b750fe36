/*
 * Holds the state a traffic car shares with traffic logic: turn direction, braking, crossroad
 * flags, and a transform and position cached in Awake.
 */
using UnityEngine;

namespace ParkingGame.Traffic_v2
{
    public class TrafficClientBase : MonoBehaviour
    {
        public Direction dir;
        public float frontStopOffset = 7;

        public bool Braking { get; set; }

        public Transform CarTransform { get; protected set; }
        public Vector3 CarPosition { get; set; }
        /// <summary>
        /// Reads and writes the public dir field, so the inspector value and the property stay the
        /// same.
        /// </summary>
        public Direction CarTurnDirection
        {
            get
            {
                return dir;
            }
            set
            {
                dir = value;
            }
        }
        public bool WaitingOnCrossroad { get; set; }
        public bool OnCrossroad { get; set; }

        /// <summary>
        /// Subclasses that override this must call the base so CarTransform is set.
        /// </summary>
        protected virtual void Awake()
        {
            CarTransform = GetComponent<Transform>();
            CarPosition = CarTransform.position;
        }
    }
}
