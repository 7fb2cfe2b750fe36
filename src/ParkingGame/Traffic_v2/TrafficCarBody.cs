using UnityEngine;

namespace ParkingGame.Traffic_v2
{
    /// <summary>
    /// The renderer of a traffic car's body: whether a camera sees it, so that the car's visuals are
    /// updated only then.
    /// </summary>
    public class TrafficCarBody : MonoBehaviour
    {
        public bool visible = true;

        void OnBecameVisible()
        {
            visible = true;
        }

        void OnBecameInvisible()
        {
            visible = false;
        }
    }
}
