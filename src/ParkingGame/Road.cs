using UnityEngine;

namespace ParkingGame
{
    /// <summary>
    /// The level's road; its object's height is the road surface that the movement helpers keep
    /// objects on.
    /// </summary>
    public class Road : MonoBehaviour
    {
        public static Road Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
