/*
 * Loads scenes through static calls backed by one private instance. A load sets IsLoading, stores
 * the active scene as LastLoadedScene and raises LoadSceneStarted. It then loads the target scene
 * and the common scene additively, and one frame later a coroutine raises LoadSceneFinished, which
 * clears IsLoading. The game scene first loads the empty scene and, on devices allowed lightmaps,
 * swaps to a scenery-specific scene with the game scene added on top. Scene names are compared by
 * substring.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Performance;
using IAP;
using System.Collections;
using System;

using Metrica;
using Settings;

public class UnitySceneManager
{
	static readonly UnitySceneManager instance = new UnitySceneManager ();

	string _lastLoadedScene;
	bool _isLoading;

	string _loadingSceneName = "loading";
	string _menuSceneName = "menu";
	string _gameSceneName = "game";
	string _commonSceneName = "common";
	string _emptySceneName = "empty";

    public static string LoadingSceneName
    {
        get { return instance._loadingSceneName; }
    }

    public static string MenuSceneName
    {
        get { return instance._menuSceneName; }
    }

    public static string GameSceneName
    {
        get { return instance._gameSceneName; }
    }

	/// <summary>
	/// Previously loaded scene name
	/// </summary>
	public static string LastLoadedScene
	{
		get { return instance._lastLoadedScene; }
		private set { instance._lastLoadedScene = value; }
	}

	public static bool IsLoading
	{
		get { return instance._isLoading; }
		private set { instance._isLoading = value; }
	}

	public static string CurrentSceneName
	{
		get { return SceneManager.GetActiveScene ().name; }
	}

	public static void ReloadScenes()
	{
		// Reloading always goes to the menu scene.
		instance.loadUnityScene(MenuSceneName);
	}

	public static void InitScenes()
	{
		instance.initScenes ();
	}

	void initScenes()
	{
		if (IsLoading)
		{
			Debug.LogWarning ("Loading already in progress");
			return;
		}

		{
			if (!CurrentSceneEquals (_loadingSceneName))
			{
			}
		}

		// No scene is loaded here; listeners are told the current scene is finished and IsLoading
		// is cleared.
		OnLoadSceneFinished (CurrentSceneName);
	}
		
	void loadCommonScene()
	{
		// Common is skipped only when it is already current and no load has set LastLoadedScene.
		// From loadUnityScene, LastLoadedScene has just been set, so common is always added there.
		if (!CurrentSceneEquals (_commonSceneName) || LastLoadedScene != null)
		{
			LoadUnitySceneAdditive (_commonSceneName);
		}
	}

	public static void LoadUnityScene(string sceneName)
	{
		instance.loadUnityScene (sceneName);
	}

	void loadUnityScene(string sceneName)
	{
		// A request made during a load is ignored with a warning rather than queued.
		if (IsLoading)
		{
			Debug.LogWarning ("Loading already in progress");
			return;
		}
		IsLoading = true;
			
		LastLoadedScene = SceneManager.GetActiveScene ().name;

		OnLoadSceneStarting (sceneName);

		if(sceneName == GameSceneName){
			SceneManager.LoadScene (_emptySceneName);
		}

		//Disables Light mapped scenes for worse performance devices
		if (sceneName == GameSceneName && !DevicePerformance.Instance.ClassSlowerEqual (PerformanceFunctionality.LIGHTMAPS, DevicePerformanceClass.Medium_Slow) 
			&& !DevicePerformance.Instance.IsFunctionalityDisabledOnDevice(PerformanceFunctionality.LIGHTMAPS))
		{
			// For example, scenery "Desert" gives "game_Desert", which still matches "game" under
			// the substring comparison.
			sceneName = GameSceneName + "_" + GameSettings.Instance.levelSettings.SceneryName;
			LoadGameSceneCycle (sceneName);
			return;
		}

		SceneManager.LoadScene (sceneName);
		loadCommonScene ();

        MonoBehaviourSingleton<CoroutineHost>.Instance.StartCoroutine(WaitForSceneAndSignal(sceneName));
	}

    private IEnumerator WaitForSceneAndSignal(string sceneName)
    {
        // Waiting one frame lets the single-mode load complete before listeners hear of it.
        yield return null;
        OnLoadSceneFinished(sceneName);
    }

	void LoadGameSceneCycle(string firstSceneName)
	{
		SceneManager.LoadScene (firstSceneName);

		LoadUnitySceneAdditive(GameSceneName);
		loadCommonScene ();

        MonoBehaviourSingleton<CoroutineHost>.Instance.StartCoroutine(WaitForSceneAndSignal(firstSceneName));
	}

	public static void LoadUnitySceneAdditive(string sceneName)
	{
		instance.loadUnitySceneAdditive (sceneName);
	}

	void loadUnitySceneAdditive(string sceneName)
	{
		Application.LoadLevelAdditive (sceneName);
	}
	public static bool PreviousSceneEquals(string sceneName)
	{
		return instance.sceneEquals (LastLoadedScene, sceneName);
	}

	public static bool CurrentSceneEquals(string sceneName)
	{
		return instance.sceneEquals (CurrentSceneName, sceneName);
	}

	public static bool SceneEquals(string sceneNameA, string sceneNameB)
	{
		return instance.sceneEquals (sceneNameA, sceneNameB); 
	}

	bool sceneEquals(string sceneNameA, string sceneNameB)
	{
		// A null or empty first name never matches, and otherwise any name containing the second
		// counts as a match.
		return !string.IsNullOrEmpty (sceneNameA) && sceneNameA.Contains(sceneNameB);
	}
	public static event Action<string> LoadSceneStarted;
	
	static void OnLoadSceneStarting (string sceneName)
	{
		if (LoadSceneStarted != null)
			LoadSceneStarted (sceneName);
	}
	
	public static event Action<string> LoadSceneFinished;
	
	static void OnLoadSceneFinished(string sceneName)
	{
		// IsLoading is cleared before handlers run, so a handler can start another load.
		IsLoading = false;
		if (LoadSceneFinished != null)
			LoadSceneFinished (sceneName);
	}
}
