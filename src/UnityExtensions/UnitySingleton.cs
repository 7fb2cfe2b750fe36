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
                // Once an instance has been destroyed (a scene change, a removed duplicate or
                // shutdown), none is created any more, so callers must handle null during shutdown;
                // a live one, such as the next scene's, is still found.
                if (onDestroy && _instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                    return _instance;
                }
                                
                lock(padlock)
                {
                    if (_instance == null)
                    {
                        _instance = FindObjectOfType(typeof(T)) as T;

                        // More than one instance in the scene is logged as an error; the first one
                        // found is returned, by this call and the later ones alike.
                        if (FindObjectsOfType(typeof(T)).Length > 1)
                        {
                            Debug.LogError("You have more than 1 singleton object on your scene?!\nThere should never be more than 1 singleton object!");
                            return _instance;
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
