using UnityEngine;

namespace UnityExtensions
{
    /// <summary>
    /// Lazily finds or creates the single instance of T; a created one persists across scene loads.
    /// </summary>
    public class UnitySingleton <T> : MonoBehaviour where T : MonoBehaviour 
    {
        private static T _instance = null;
        private static readonly object padlock = new object();
        private static bool onDestroy = false;

        public static T Instance
        {
            get
            {
                // Once any instance has been destroyed, this returns null for the rest of the
                // session, so callers must handle null during shutdown.
                if (onDestroy)
                    return null;
                                
                lock(padlock)
                {
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType(typeof(T)) as T;

                        // More than one instance in the scene is treated as an error and yields
                        // null, although _instance has already been assigned and later calls
                        // return it.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("You have more than 1 singleton object on your scene?!\nThere should never be more than 1 singleton object!");
                            return null;
                        }

                        if (_instance == null)
                        {
                            GameObject singleton =new GameObject(typeof(T).Name);
                            _instance = singleton.AddComponent<T>();
                            DontDestroyOnLoad(singleton);
                        }
                    }
                    return _instance;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            onDestroy = true;
        }
    }
}
