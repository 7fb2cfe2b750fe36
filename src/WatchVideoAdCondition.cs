/*
 * Gates a button on watched video ads: the video menu is registered for its ad variant while this
 * object lives. Each ad-cycle outcome first unhooks all three cycle handlers. Completion closes
 * the video menu when configured, spends one ad credit and reports the condition fulfilled.
 * Failure shows a failure popup and reports failure once it closes. Cancellation shows a cancel
 * popup and reopens the video menu once that closes.
 */
using UnityEngine;

public class WatchVideoAdCondition : ButtonConditionAsync
{

	public string videosMenuName = "CrashVideoAdMenu";
	public string popupCanceledName = "VideoAdCanceledMenu";
	public string popupFailedName = "VideoAdNotAvailableMenu";

	public bool closeMenuWhenFinished = true;

	public VideoAdRequest.VideoAdVariant videoAdVariant =
		VideoAdRequest.VideoAdVariant.CRASH;


	protected void Awake()
	{
		VideoAdRequest.RegisterVideoAdMenu(videosMenuName, videoAdVariant);
	}

	protected void OnDestroy()
	{
		VideoAdRequest.RemoveVideoAdMenu(videosMenuName);
	}

	private void HandleVideoAdCycleFailed(VideoAdRequest.VideoAdVariant videoAdVariant)
	{
		Debug.LogError("VIDEOS WATCHING FAILED");

		VideoAdRequest.VideoAdCycleCompleted -= HandleVideoCycleComplete;
		VideoAdRequest.VideoAdCycleCanceled -= HandleVideoCycleCancel;
		VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

		MenuManager.Instance.CloseMenu(videosMenuName);
		MenuManager.Instance.MenuClose += HandleMenuClose;
		MenuManager.Instance.OpenMenu(popupFailedName, true);
	}

	void HandleMenuClose (MenuWindow obj)
	{
        Debug.LogError("VIDEOS WATCHING FAILED");

        // MenuClose fires for every menu, so only the failure popup closing unhooks this handler
        // and raises the failure event.
        if (obj.name == popupFailedName)
		{
			MenuManager.Instance.MenuClose -= HandleMenuClose;
			OnConditionFailedEvent();
		}
	}

	private void HandleVideoCycleComplete(VideoAdRequest.VideoAdVariant videoAdVariant)
	{
		// The completion steps run inside the callback passed to UnityCallSDK.Instance.sjdh rather
		// than directly in this handler.
		UnityCallSDK.Instance.sjdh(() =>
		{
			Debug.LogError("VIDEOS WATCHING SUCCESS");

			VideoAdRequest.VideoAdCycleCompleted -= HandleVideoCycleComplete;
			VideoAdRequest.VideoAdCycleCanceled -= HandleVideoCycleCancel;
			VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

			if (closeMenuWhenFinished)
			{
				MenuManager.Instance.CloseMenu(videosMenuName);
			}

			VideoAdRequest.UseVideoAdCredit();
			OnConditionFullfilled();
		}
		);
	}


	private void HandleVideoCycleCancel(VideoAdRequest.VideoAdVariant videoAdVariant)
	{
		Debug.LogError("VIDEO CYCLE CANCELED");

		VideoAdRequest.VideoAdCycleCompleted -= HandleVideoCycleComplete;
		VideoAdRequest.VideoAdCycleCanceled -= HandleVideoCycleCancel;
		VideoAdRequest.VideoAdCycleFailed -= HandleVideoAdCycleFailed;

		MenuManager.Instance.CloseMenu(videosMenuName);
		MenuManager.Instance.MenuClose += HandleCancelMenuClose;
		MenuManager.Instance.OpenMenu(popupCanceledName, true);
	}

	void HandleCancelMenuClose (MenuWindow obj)
	{
		if (obj.name == popupCanceledName)
		{
			MenuManager.Instance.MenuClose -= HandleCancelMenuClose;
			MenuManager.Instance.CloseMenu(obj.name);

			// Reopening the video menu lets the player start another ad cycle after cancelling.
			MenuManager.Instance.OpenMenu(videosMenuName, true);
		}
	}

	public override bool IsFullfiled()
	{
		// Any positive credit counts as fulfilled, so a credit count of 0 returns false.
		return VideoAdRequest.VideoAdCredit > 0;
	}

	public override void TryFulfilling()
	{
		// Runs the completion path directly, which spends a credit and reports fulfilment.
		HandleVideoCycleComplete(VideoAdRequest.VideoAdVariant.VIDEO);
	}
}
