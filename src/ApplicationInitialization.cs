/*
 * Bootstraps the app once at startup from a persistent object. Start shows an activity view and
 * runs static ad setup, then initializes every subsystem in InitializeComponents and calls
 * OnInitialize. OnInitialize marks the app ready, hides the view, raises InitializedEvent and
 * leaves the loading scene for the menu. Config refreshes from PluginManager are relayed to
 * Refresh subscribers for the object's lifetime. The Instance accessor finds or creates the
 * component on demand.
 */
using UnityEngine;

using ControllerMenuSupport;
using Performance;
using PluginAgents;
using PluginAgents.ValvitixAsyncMultiplayer;
using ParkingGame.Statistics;

public class ApplicationInitialization : MonoBehaviour
{
	private bool isInitialized = false;
	private static ApplicationInitialization instance = null;

	public static bool IsInitialized {
		// Reading this may create the initializer object, and its Start runs later, so the value
		// stays false until that startup has completed.
		get { return Instance.isInitialized; }
	}

	private static ApplicationInitialization Instance {
		get {
			InitInstance ();
			return instance;
		}
	}

	private void Start()
	{
		EtceteraWrapper.ShowActivityView ();
		BuildVersionInfo.MonoBehaviourSingleton<BuildVersionInfo.BuildVersion>.Instance.Init ();

		// Keeps the object and its event subscriptions alive across the switch to the menu scene.
		DontDestroyOnLoad (gameObject);
		InitializeComponentsStatic ();

		PluginManager.RefreshConfigSuccessEvent += HandleRefreshConfigSuccessEvent;

		if (!isInitialized)
		{
			PluginManager.PluginManagerIsReadyEvent += HandlePluginManagerIsReadyEvent;
			// Runs initialization at once instead of waiting, so startup proceeds even if the
			// ready event has already fired. The handler unsubscribes, so a later event does not
			// run initialization and the scene switch again.
			HandlePluginManagerIsReadyEvent ();
		}
		else
		{
			InitializeComponents ();
			OnInitialize ();
		}
	}

	public static void InitInstance()
	{
		if (instance == null)
		{
			if (ExistsOnScene ())
			{
				instance = FindObjectOfType (typeof(ApplicationInitialization)) as ApplicationInitialization;
			}
			else
			{
				instance = CreateInitializator ();
			}
		}
	}

	private static ApplicationInitialization CreateInitializator()
	{
		// The component is added through the constructor, so Unity calls its Start on a later
		// frame, and that runs the startup sequence.
		GameObject temp = new GameObject ("ApplicationInitializer", new System.Type[] { typeof(ApplicationInitialization) });
		return temp.GetComponent<ApplicationInitialization> ();
	}

	private static bool ExistsOnScene()
	{
		return FindObjectOfType (typeof(ApplicationInitialization)) != null;
	}

	public static event System.Action Refresh;

	private void OnRefresh()
	{
		if (Refresh != null)
			Refresh ();
	}

	void HandleRefreshConfigSuccessEvent ()
	{
		OnRefresh ();
	}

	public static event System.Action InitializedEvent;

	private void OnInitialize()
	{
		// Set before the event is raised, so handlers reading IsInitialized see true.
		isInitialized = true;
		EtceteraWrapper.HideActivityView ();
		if (InitializedEvent != null)
			InitializedEvent ();

		LeaveLoadingScene ();
	}

	void HandlePluginManagerIsReadyEvent ()
	{
		PluginManager.PluginManagerIsReadyEvent -= HandlePluginManagerIsReadyEvent;
		InitializeComponents ();
		OnInitialize ();
	}

	private void InitializeComponentsStatic()
	{
		AdManager.InitStatic ();
	}

	private void InitializeComponents()
	{
		UnitySceneManager.InitScenes ();
		DevicePerformance.Instance.InitPerformance();
		IAP.StoreManager.Instance.InitInApps();
		InstalledAppsBase.Instance.InitIDList();
		StatsTrackingController.Instance.Init();
		VideoAdRequest.InitVideoAds();
		AdvertIconManager.Instance.InitIcons();
		CustomPluginAgent.Init();
		AdManager.Init();
		MonoBehaviourSingleton<DevGUITools>.Instance.Init();
		StatisticsManager.Instance.Init();
		GameStateAgent.Init();
		SocialAgent.Init();

		ControllerMenuSupportAgent.Init();
		InputManagement.InputManagerBinding.Bind();
		ValvitixAsyncMultiplayerManager.Init();
	}

	private void LeaveLoadingScene()
	{
		// Switches to the menu only when started from the loading scene; from any other scene the
		// current scene stays.
		if (UnitySceneManager.CurrentSceneEquals (UnitySceneManager.LoadingSceneName)) {
			UnitySceneManager.LoadUnityScene (UnitySceneManager.MenuSceneName);
		}
	}
}
