/*
 * Statically batches the meshes under this object, but only after a GameManager instance exists
 * and reports its level as loaded. Awake starts a coroutine that polls once per frame for the
 * instance, then starts a second coroutine, by name, that polls for the loaded flag.
 */
using System.Collections;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    public class StaticBatchingAfterLevelLoadedObstacles : MonoBehaviour
    {
       
        void Awake()
        {
           
             StartCoroutine("WaitForGameManager");
            
           
        }
        IEnumerator WaitForGameManager()
        {

            while (GameManager.Instance == null)
            {

                yield return new WaitForEndOfFrame();

            }
            Debug.LogError("do wait");
            HandleLevelLoaded();

        }

        private void OnDestroy()
        {
        }

        void HandleLevelLoaded()
        {
            Debug.LogError("is combining");
            if (GameManager.Instance != null)
            {
                StartCoroutine("WaitForload");
            }
        }

        IEnumerator WaitForload()
        {
            while (!GameManager.Instance.IsLevelLoaded)
            {
                yield return new WaitForEndOfFrame();
            }
            // Runs once, after loading, so meshes are batched where the level put them; batched
            // children can't be moved individually afterwards.
            StaticBatchingUtility.Combine(this.gameObject);
        }
    }
}
