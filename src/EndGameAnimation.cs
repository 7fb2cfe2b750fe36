/*
 * Drives a short end-of-level camera sweep. Play switches to the outside camera, aims it at the
 * vehicle's centre sensor (or the vehicle itself if there is none), enables this object's collider
 * and eases Time.timeScale down. Update then turns the camera and pulls it back each frame using
 * unscaled real time. The sweep ends on a touch-up on the collider, a key press, or when the time
 * limit passes, and every end path restores the time scale saved in Play. Listeners follow it
 * through the Started, Finished and Canceled events.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using ParkingGame.Cameras;
using ParkingGame.Gameplay;

public class EndGameAnimation : MonoBehaviour
{
	// animation settings
	private float animationPitchChange = 6.0f;
	private float animationYawChange = 15.0f;
	private float animationDistanceChange = 6.0f;
	/// <summary>
	/// Limit in real seconds. Over 1.5 s the sweep adds about 22.5 to yaw and about 9 each to
	/// distance and pitch.
	/// </summary>
	private float finishAnimationTimeLimit = 1.5f;
	private float animationRequiredTimeScale = 0.2f;
	/// <summary>
	/// Fraction of the time limit spent slowing time: 1.5 × 0.2 gives a 0.3 s ramp down to the 0.2
	/// time scale.
	/// </summary>
	private float animationTimeScaleReductionTimeMultiplier = 0.2f;
	// internal variable
	private CarCameras carCamera;
	private float finishAnimationStartTime;
	private bool animate = false;
	private float startingCameraValue;
	private float lastTime;
	/// <summary>
	/// Captured in Play so that Stop and EndAnimation can put the time scale back after
	/// ReduceTimeScale has lowered it.
	/// </summary>
	private float preAnimationTimeScale;
	private bool wasAnyKeyDown = false;
	public bool IsPlaying
	{
		get
		{
			return animate;
		}
	}
	public bool IsPaused
	{
		get;
		private set;
	}
	
	// Event for animation state changed
	public event System.Action AnimationStarted;
	
	public void OnAnimationStarted()
	{
		if(AnimationStarted != null)
		{
			AnimationStarted();
		}
	}
	
	public event System.Action AnimationFinished;
	
	public void OnAnimationFinished()
	{
		if(AnimationFinished != null)
		{
			AnimationFinished();
		}
	}
	
	public event System.Action AnimationCanceled;
	
	public void OnAnimationCanceled()
	{
		if(AnimationCanceled != null)
		{
			AnimationCanceled();
		}
	}
	
	void Start()
	{
		carCamera = ParkingGame.Cameras.CameraSettingsManager.Instance.CarCamera;

		GetComponent<ObserverCollider>().TouchUp += HandleTouchUp;
		GameManager.Instance.LevelLoaded += HandleLevelLoaded;
	}
	
	void OnDestroy()
	{
		if(GameManager.Instance != null)
		{
			GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
		}
	}
	
	private void HandleLevelLoaded()
	{
		// The collider stays off outside the sweep, so its touch-up handler can only fire while
		// Play has it enabled.
		GetComponent<Collider>().enabled = false;
	}
	
	private void HandleTouchUp (ObserverTouch touch)
	{
		if(animate == true)
		{
			EndAnimation();
		}
	}
	
	// Play Animation
	public void Play()
	{	
		wasAnyKeyDown = false;
		
		lastTime = Time.realtimeSinceStartup;
		preAnimationTimeScale = Time.timeScale;
		finishAnimationStartTime = Time.realtimeSinceStartup;
		
		StartCoroutine("ReduceTimeScale", finishAnimationTimeLimit * animationTimeScaleReductionTimeMultiplier);
		CameraSettingsManager.Instance.ChangeCameraType(ParkingGame.Cameras.CameraType.Outside);
		GetComponent<Collider>().enabled = true;
		animate = true;
		
		// center sesor as camera target
		CarProximitySensor sensor = GameManager.Instance.Vehicle.Sensors.Where(x => x.relativePosition == ParkingGame.Cameras.RelativeCameraPosition.Center).FirstOrDefault();
		
		if(sensor != null)
		{
			carCamera.target = sensor.transform;
		}
		else
		{
			if(GameManager.Instance.Vehicle != null)
			{
				carCamera.target = GameManager.Instance.Vehicle.transform;
			}
		}
		
		OnAnimationStarted();
	}
	
	// Finish Animation
	private void EndAnimation()
	{
		// Goes through Stop first, so while animating, AnimationCanceled is raised before
		// AnimationFinished.
		Stop();
		GetComponent<Collider>().enabled = false;
		StopCoroutine("ReduceTimeScale");
		
		Time.timeScale = preAnimationTimeScale;
		OnAnimationFinished();
	}
	
	// Force Stop
	public void Stop()
	{
		
		if(animate == true)
		{
			StopCoroutine("ReduceTimeScale");
			
			Time.timeScale = preAnimationTimeScale;
			OnAnimationCanceled();
			animate = false;
		}
		
		lastTime = Time.realtimeSinceStartup;
	}
	
	public void Pause(bool pauseState)
	{
		IsPaused = pauseState;
	}	
	
	void Update ()
	{
		if(animate && !IsPaused)
		{
			// Real-time delta is used because the time scale is being lowered, and a scaled delta
			// would shrink with it.
			float deltaTime = Time.realtimeSinceStartup - lastTime;
			
			carCamera.yawAngle += animationYawChange * deltaTime;
			carCamera.distance += animationDistanceChange * deltaTime;
			carCamera.pitchAngle += animationPitchChange * deltaTime;
			
			
			
			// check if max animation time is reached
			if(Time.realtimeSinceStartup-finishAnimationStartTime > finishAnimationTimeLimit && animate)
			{			
				EndAnimation();
			}
		
			lastTime = Time.realtimeSinceStartup;
			
			// A key press seen in one frame ends the sweep on the following frame.
			if(wasAnyKeyDown == true && animate)
			{
				wasAnyKeyDown = false;
				EndAnimation();
			}
	
			if(Input.anyKeyDown == true)
			{
				wasAnyKeyDown = true;
			}
			
		}
		
	}
	
	IEnumerator ReduceTimeScale(float timeScaleReductionDuration)
	{

		float elapsed = 0;
		float startTime = Time.realtimeSinceStartup;	
		
		if(timeScaleReductionDuration > 0)
		{
			while(elapsed<timeScaleReductionDuration)
			{
				// Example: with a starting scale of 1, halfway through the 0.3 s ramp the scale is
				// 0.6. The exact target is set after the loop because elapsed rarely lands exactly
				// on the duration.
				Time.timeScale = Mathf.Lerp(preAnimationTimeScale, animationRequiredTimeScale, elapsed/timeScaleReductionDuration);
				
				yield return null;
				elapsed = Time.realtimeSinceStartup - startTime;
			}
		
			Time.timeScale = animationRequiredTimeScale;
		}
		
	}
	
	
}
