// Stand-in for InControl's SingletonMonoBehavior and InControlManager: the scene object that
// updates the InputManager once a frame; when it is destroyed the devices are forgotten.
using UnityEngine;

namespace InControl
{
    public abstract class SingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>
        /// The one in the scene, or null.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }
    }

    public class InControlManager : SingletonMonoBehavior<InControlManager>
    {
        void Update()
        {
            InputManager.UpdateInternal();
        }

        void OnDestroy()
        {
            InputManager.ResetInternal();
        }
    }
}
