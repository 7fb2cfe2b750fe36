/*
 * Startup component that sends an SDK call and resets the shared banner state in Awake. It then
 * waits two frames before initializing the application.
 */
using System.Collections;
using UnityEngine;

public class LoadSceneAfterInit : MonoBehaviour
{
  private void Awake()
  {
    UnityCallSDK.U3dCallSDK("500");
    Singleton<UnityCallSDK>.Instance.stateBanner = 0;
    Singleton<UnityCallSDK>.Instance.lastInterval = Time.realtimeSinceStartup;
    Singleton<UnityCallSDK>.Instance.fiftyState = true;
    Singleton<UnityCallSDK>.Instance.shangxiaqihuan = false;
  }

  private IEnumerator Start()
  {
    Debug.Log("111");
    yield return StartCoroutine(ParkingGame.Util.WaitForFrames(2));
    ApplicationInitialization.InitInstance();
  }
}
