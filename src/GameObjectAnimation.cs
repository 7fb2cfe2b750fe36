/*
 * Tweens one GameObject's transform and the colors of its exSprite and exSpriteFont arrays over
 * animationTime seconds, using a coroutine. InitStartValues captures the starting pose and colors.
 * InitAnimations then turns each used AnimationData entry into AnimationContainer objects,
 * swapping from and to when isReversed is set. AnimationPlayer advances CurrentTime each frame
 * from GameTime and Speed and passes it to SetAnimationTime, which moves every container and
 * reports when none is still moving. Wrap modes restart or reverse the cycle, and three events
 * report finish, cycle end and stop to listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using AnimationContainers;

public class GameObjectAnimation : MonoBehaviour {

	#region Members

	/// <summary>
	/// Length of one pass, in the seconds of GameTime. Every container is built with this duration,
	/// and SetEndPosition snaps to it.
	/// </summary>
	public float animationTime = 0.5f;

	/// <summary>
	/// Start time used by the parameterless Play. The parameterless PlayReverse always starts from
	/// 0 instead.
	/// </summary>
	public float animationStartTime = 0;
	/// <summary>
	/// Seconds waited before time begins to advance. It applies at every coroutine start, including
	/// the restart done by UnPause.
	/// </summary>
	public float startDelay = 0f;
	public AnimationWrapMode wrapMode = AnimationWrapMode.None;

	public ActionOnAwake actionOnAwake = ActionOnAwake.None;

	public BoundsObject boundsObject;
	public exSprite[] sprites;
	public exSpriteFont[] spriteFonts;

	public TimeMode timeMode = TimeMode.GameTime;

	public AnimationData[] animationData;

	/// <summary>
	/// Pose captured by InitStartValues. The CurrentPosition, CurrentScale and CurrentRotation
	/// options read these fields, not the live transform, so they stay fixed until InitStartValues
	/// runs again.
	/// </summary>
	private Vector3 startLocalPosition;
	/// <summary>
	/// World-space counterpart of startLocalPosition, used in its place when an entry has
	/// compensateLocalPosition set.
	/// </summary>
	private Vector3 startPosition;
	private Vector3 startLocalScale;
	private Vector3 startLocalRotation;

	/// <summary>
	/// Rebuilt from scratch by InitAnimations on each play, rewind or snap. SetAnimationTime walks
	/// it in insertion order.
	/// </summary>
	private List<AnimationContainer> animations = new List<AnimationContainer>();
	/// <summary>
	/// Captured colors, index-aligned with sprites and spriteFonts as they were when
	/// InitStartValues ran. The Determine methods index them by the current array positions.
	/// </summary>
	private Color[] startColor;
	private Color[] startFontColorTop;
	private Color[] startFontColorBot;

	private float startTime;
	/// <summary>
	/// Set by each public entry point before containers are built. When true, every Init method
	/// passes its to value as the start and its from value as the end.
	/// </summary>
	private bool isReversed = false;

	#endregion

	#region Properties

	/// <summary>
	/// Time last passed to the containers by AnimationPlayer or by a snap. UnPause resumes from
	/// this value.
	/// </summary>
	public float CurrentTime {get; private set;}

	public bool IsPlaying {get; private set;}
	public bool IsPaused {get; private set;}

	/// <summary>
	/// True whenever animationData has any entry, whether or not that entry is marked used.
	/// </summary>
	public bool IsDefined {
		get {
			return animationData.Length > 0;
		}
	}

	/// <summary>
	/// Set to 1 in Awake. AnimationPlayer copies it once when the coroutine starts, so a change
	/// takes effect on the next Play or UnPause. A negative value runs time backwards from
	/// animationTime.
	/// </summary>
	public float Speed {get; set;}
	public bool StartValuesInitialized {get; private set;}

	#endregion

	#region Game Methods

	/// <summary>
	/// TimeMode.GameTime follows the scaled game clock. Any other TimeMode reads
	/// Time.realtimeSinceStartup, which keeps running when timeScale is zero.
	/// </summary>
	private float GameTime {
		get {
			switch (timeMode) {
				case TimeMode.GameTime:
					return Time.time;

				default:
					return Time.realtimeSinceStartup;
			}
		}
	}

	private void Awake () {
		Speed = 1f;

		// Skipped when other code already called InitStartValues before Awake, so a pose captured
		// earlier is kept.
		if(!StartValuesInitialized) {
			InitStartValues();
		}
	}

	#endregion

	/// <summary>
	/// Runs in Start, after Awake has captured the start values, so Play or Rewind can build
	/// containers from them.
	/// </summary>
	private void Start() {
		switch (actionOnAwake) {
			case ActionOnAwake.Play:
				Play();
				break;
			
			case ActionOnAwake.Rewind:
				Rewind();
				break;
		}
	}

	#region Public Methods

	/// <summary>
	/// Must run before any containers are built, because the Determine methods read the arrays
	/// filled here. Null sprites are removed first so that startColor lines up with sprites;
	/// spriteFonts are copied as they are.
	/// </summary>
	public void InitStartValues() {
		IsPlaying = false;
		startLocalPosition = transform.localPosition;
		startPosition = transform.position;
		startLocalScale = transform.localScale;
		startLocalRotation = transform.localRotation.eulerAngles;
		CleanUpNullElements(ref sprites);
		startColor = new Color[sprites.Length];
		for (int i = 0; i < sprites.Length; i++) {
			startColor[i] = sprites[i].color;
		}

		startFontColorTop = new Color[spriteFonts.Length];
		startFontColorBot = new Color[spriteFonts.Length];
		for(int i=0;i<spriteFonts.Length;i++) {
			startFontColorTop[i] = spriteFonts[i].topColor;
			startFontColorBot[i] = spriteFonts[i].botColor;
		}

		StartValuesInitialized = true;
	}

	public void Play () {
		Play(animationStartTime);
	}

	public void Play(float startTime) {
		// Clears isReversed before StartAnimationCoroutine rebuilds the containers, so from and to
		// are used in their configured order.
		isReversed = false;
		StartAnimationCoroutine(startTime);
	}

	public void PlayReverse() {
		PlayReverse(0);
	}

	public void PlayReverse (float startTime) {
		isReversed = true;
		StartAnimationCoroutine(startTime);
	}

	/// <summary>
	/// Snaps to time 0 with containers rebuilt in forward order, without starting the coroutine.
	/// RewindReversed does the same with from and to swapped.
	/// </summary>
	public void Rewind() {
		isReversed = false;
		SetStartPosition();
	}

	public void RewindReversed() {
		isReversed = true;
		SetStartPosition();
	}

	/// <summary>
	/// Stops every coroutine on this component and raises AnimationStopped. The object keeps
	/// whatever pose the last frame set.
	/// </summary>
	public void Stop() {
		StopAllCoroutines();
		IsPlaying = false;
		IsPaused = false;
		OnAnimationStopped();
	}

	public void SetLastFrame() {
		isReversed = false;
		SetEndPosition();
	}

	public void SetLastFrameReversed() {
		isReversed = true;
		SetEndPosition();
	}

	/// <summary>
	/// Stops the coroutine but leaves IsPlaying true and CurrentTime unchanged, so UnPause can
	/// continue from there. No event is raised.
	/// </summary>
	public void Pause () {
		if(!IsPaused) {
			StopAllCoroutines();
			IsPaused = true;
		}
	}

	/// <summary>
	/// Restarts the coroutine from CurrentTime with the current Speed and isReversed. The
	/// containers are rebuilt and the start delay is waited again.
	/// </summary>
	public void UnPause () {
		if(IsPaused) {
			IsPaused = false;
			StartAnimationCoroutine(CurrentTime);
		}
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Starts the actual Coroutine
	/// </summary>
	/// <param name="startTime">Start time.</param>
	private void StartAnimationCoroutine(float startTime) {
		IsPlaying = true;
		// Containers are rebuilt before the coroutine starts because AnimationPlayer sets them to
		// startTime straight away.
		InitAnimations();
		StartCoroutine(AnimationPlayer(startTime));
	}

	/// <summary>
	/// Sets the animated object to current configured start position.
	/// </summary>
	private void SetStartPosition() {
		InitAnimations();
		SetAnimationTime(0);
		CurrentTime = 0;
	}

	/// <summary>
	/// Sets the animated object to the end position.
	/// </summary>
	private void SetEndPosition() {
		InitAnimations();
		SetAnimationTime(animationTime);
		CurrentTime = animationTime;
	}

	/// <summary>
	/// Removes all null elements from the array.
	/// </summary>
	/// <param name="array">Array.</param>
	/// <typeparam name="T">Array element type.</typeparam>
	private void CleanUpNullElements<T>(ref T[] array) where T : class {
		// Counts the nulls first so the new array can be sized exactly; with no nulls, the
		// caller's array is left untouched. Example: [a, null, b] becomes a new two-element array
		// [a, b] in the same order.
		int numberOfNull = 0;
		for(int i=0;i<array.Length;i++) {
			if(array[i] == null) numberOfNull++;
		}

		if(numberOfNull > 0) {
			T[] emptyArray = new T[array.Length - numberOfNull];
			int numberOfEntries = 0;
			for(int i=0;i<array.Length;i++) {
				if(array[i] != null) {
					emptyArray[numberOfEntries] = array[i];
					numberOfEntries++;
				}
			}

			array = emptyArray;
		}
	}

	/// <summary>
	/// Manages the animation while its going on. Generates currentAnimationTime based on passed time and the speed.
	/// Generated time will be forwarded to every AnimationContainer. Once the animation is over,
	/// the loop is ended, or restarted depending on the AnimationWrapMode.
	/// </summary>
	/// <returns>The player.</returns>
	/// <param name="startTime">The time from which animation should start.</param>
	private IEnumerator AnimationPlayer(float startTime) {

		// Local copy, so PingPong can flip the sign on each cycle without changing the Speed
		// property.
		float speed = Speed;
		//set the startTime, from which the actual progression of the time will be measured
		
		float startTimeCurrent = GameTime;
		//set time for every AnimationMover and calculate start position
		SetAnimationTime(startTime);

		//wait for defined time if defined
		if(startDelay > 0) {
			// The pose set above for startTime is shown for the whole delay.
			while(GameTime - startTimeCurrent < startDelay) { yield return null; }
			// Moves the time origin to the end of the delay. Example: with a delay of 0.3, if the
			// wait exits once 0.32 s have passed, the first frame below sees 0.02 s elapsed.
			startTimeCurrent += startDelay;
		}
		
		//animate until all movers are finished
		bool isOver = false;
		// With positive speed, time runs forward from startTime: startTime 0.1, speed 2 and 0.2 s
		// elapsed give 0.5. With negative speed it counts down from animationTime: animationTime
		// 0.5, startTime 0, speed -1 and 0.2 s elapsed give 0.3. At speed 0, CurrentTime keeps its
		// previous value.
		while(!isOver) {
			//generate passed time and multiply it with speed so the animation can be accelerated or reversed
			if(speed > 0)
				CurrentTime = startTime + (GameTime - startTimeCurrent)*speed;
			else if(speed < 0)
				CurrentTime = animationTime + (startTime + GameTime - startTimeCurrent)*speed;

			//make animation based on the currentTime, if true the animation is over
			isOver = SetAnimationTime(CurrentTime);
			// One frame is yielded after each update, so the final pose is shown for one frame
			// before a wrap resets it.
			yield return null;

			//evaluate the end of animation, there are three types of how the animation can be continued
			//AnimationWrapMode.None...			after animation is over the game object will stay in the last possition, perfect for ui animations
			//AnimationWrapMode.Loop...			after animation the game object will set to the start position and start animating again
			//AnimationWrapMode.PingPong...		after animation the game object will go back to the start position
			if(isOver) {
				// Later cycles always begin at time 0, whatever start time the first cycle used.
				startTime = 0;
				switch(wrapMode) {
					case AnimationWrapMode.Loop:
						startTimeCurrent = GameTime;
						// The containers are rebuilt in the same direction (isReversed kept) and
						// snapped to time 0 before the next cycle.
						SetStartPosition();
						isOver = false;
						OnAnimationCycleFinished();
						break;

					case AnimationWrapMode.PingPong:
						startTimeCurrent = GameTime;
						// Negating speed makes the next cycle count down from animationTime by the
						// formula above, with startTime already reset to 0.
						speed = -speed;
						isOver = false;
						OnAnimationCycleFinished();
						break;
				}
			}
		}

		// Only wrap mode None ends the loop, because Loop and PingPong reset isOver. CurrentTime
		// then holds the seconds elapsed since the last cycle began, not the containers' position.
		CurrentTime = GameTime - startTimeCurrent;
		IsPlaying = false;
		OnAnimationFinished();
	}

	/// <summary>
	/// Sets an animated object to passed time, entities are positioned based on they current paramters.
	/// </summary>
	/// <returns><c>true</c>, if the animation is over, <c>false</c> otherwise.</returns>
	/// <param name="targetTime">Target time.</param>
	public bool SetAnimationTime(float targetTime) {

		// Starts true, so an empty container list counts as finished at once. Any container still
		// moving clears the flag, and every container is moved even after one has reported
		// movement.
		bool isOver = true;
		for(int i=0; i<animations.Count; i++) {
			bool isMoving = animations[i].MoveTo(targetTime);
			isOver &= !isMoving;
		}

		return isOver;
	}

	/// <summary>
	/// Determines if there is a AnimationData object with passed animationType in the animationData array.
	/// If it is it returns the data object, else it returns null
	/// </summary>
	/// <returns>The positional movement data.</returns>
	public AnimationData GetDataOfType (AnimationData.AnimationType animationType) {
		// animationData is indexed by the enum's integer value, so its entries must sit in
		// AnimationType order. An index beyond the array, or an entry not marked isUsed, yields
		// null.
		if (IsTypeDefined(animationType))
			return animationData[(int)animationType];
		return null;
	}

	public bool IsTypeDefined (AnimationData.AnimationType animationType) {
		return animationData.Length > (int)animationType
			&& animationData[(int)animationType].isUsed;
	}

	#endregion

	#region Initialization

	/// <summary>
	/// Creates new AnimationContainer objects for all animated parameters
	/// </summary>
	private void InitAnimations() {
		// Cleared before rebuilding so repeated plays do not stack containers. The add order
		// (rotation, scale, movement, colors, alphas, font colors, font alphas) is the order in
		// which SetAnimationTime moves them.
		if (animations.Count != 0) {
			animations.Clear();
		}
		var rotAnim = InitRotation();
		if (rotAnim != null)
			animations.Add(rotAnim);

		var scaleAnim = InitScaling();
		if (scaleAnim != null)
			animations.Add(scaleAnim);

		var moveAnim = InitMovement();
		if (moveAnim != null)
			animations.Add(InitMovement());

		var colorAnim = InitColor();
		if (colorAnim != null)
			animations.AddRange(colorAnim);

		var alphaAnim = InitAlpha();
		if (alphaAnim != null)
			animations.AddRange(alphaAnim);

		var fontColorAnim = InitFontColor();
		if(fontColorAnim != null) {
			Debug.Log(name + ":ADDING FONT COLORS " + fontColorAnim.Length);
			animations.AddRange(fontColorAnim);
		}


		var fontAlphaAnim = InitFontAlpha();
		if(fontAlphaAnim != null)
			animations.AddRange(fontAlphaAnim);

	}


	#region Init Animations
	private AnimationContainer InitMovement() {
		var movementData = GetDataOfType(AnimationData.AnimationType.Move);
		if (movementData == null)
			return null;
		
		Vector3 posTo, posFrom;
		//take start as start position
		if(movementData.positionFromType == AnimationData.PositionType.RelativeVector) {
			posTo = InitPositionTo(movementData, Vector3.zero);
			posFrom = InitPositionFrom(movementData, posTo);
		}
		else {
			posFrom = InitPositionFrom(movementData, Vector3.zero);
			posTo = InitPositionTo(movementData, posFrom);
		}

        // Reversal only swaps the endpoints; the duration and ease stay the same.
        if (isReversed)
            return new MoveAnimation(transform, posTo, posFrom, animationTime, movementData.ease);
        else
            return new MoveAnimation(transform, posFrom, posTo, animationTime, movementData.ease);
    }
	
	private Vector3 InitPositionFrom(AnimationData movementData, Vector3 positionTo) {
		
		// Screen-edge lookups use the world start position when compensateLocalPosition is set,
		// and the local one otherwise.
		return DeterminePosition(movementData.positionFromType, movementData.positionFromEdge,
		                         boundsObject, (movementData.compensateLocalPosition ? startPosition : startLocalPosition),
		                         movementData.positionFrom, positionTo, movementData.edgeMarginFrom, transform, movementData.compensateLocalPosition);
	}
	
	private Vector3 InitPositionTo(AnimationData movementData, Vector3 positionFrom) {
		Vector3 posFrom = movementData.compensateLocalPosition ? startPosition : startLocalPosition;


		// When both ends are screen edges, the to edge is measured from the already resolved from
		// position instead of the captured start. With compensateLocalPosition, that value goes
		// through the parent's TransformPoint first, matching the parent-space result
		// DeterminePosition returns in that case.
		if ((movementData.positionFromType == AnimationData.PositionType.ScreenEdgeInside
			|| movementData.positionFromType == AnimationData.PositionType.ScreenEdgeOutside)
			&& (movementData.positionToType == AnimationData.PositionType.ScreenEdgeInside
			|| movementData.positionToType == AnimationData.PositionType.ScreenEdgeOutside)) {
			if (movementData.compensateLocalPosition) {
				posFrom = transform.parent.TransformPoint(positionFrom);
			}
			else {
				posFrom = positionFrom;
			}
		}

		return DeterminePosition(movementData.positionToType, movementData.positionToEdge, boundsObject, posFrom,
                                 movementData.positionTo, positionFrom, movementData.edgeMarginTo, transform, movementData.compensateLocalPosition);
	}
	
	private AnimationContainer InitScaling() {
		var scalingData = GetDataOfType(AnimationData.AnimationType.Scale);
		if (scalingData == null)
			return null;

		Vector3 scaleTo, scaleFrom;
		// Same ordering rule as movement: a relative from scale is based on the to scale, and a to
		// scale resolved against Vector3.one. So when from is relative, a relative to equals its
		// scaleTo value.
		if (scalingData.scaleFromType == AnimationData.ScaleType.RelativeScale) {
			scaleTo = DetermineScale(scalingData.scaleToType, scalingData.scaleTo, Vector3.one);
			scaleFrom = DetermineScale(scalingData.scaleFromType, scalingData.scaleFrom, scaleTo);
		} else {
			scaleFrom = DetermineScale(scalingData.scaleFromType, scalingData.scaleFrom, Vector3.one);
			scaleTo = DetermineScale(scalingData.scaleToType, scalingData.scaleTo, scaleFrom);
		}

        if (isReversed)
            return new ScaleAnimation(transform, scaleTo, scaleFrom, animationTime, scalingData.ease);
        else
            return new ScaleAnimation(transform, scaleFrom, scaleTo, animationTime, scalingData.ease);
    }
	
	private AnimationContainer InitRotation() {
		var rotationData = GetDataOfType(AnimationData.AnimationType.Rotate);
		if (rotationData == null)
			return null;

		// Rotations are Euler angles, and from and to are resolved independently, with no relative
		// option.
		Vector3 rotationFrom = DetermineRotation(rotationData.rotationFromType, rotationData.rotationFrom);
		Vector3 rotationTo = DetermineRotation(rotationData.rotationToType, rotationData.rotationTo);

        if (isReversed)
            return new RotationAnimation(transform, rotationTo, rotationFrom, animationTime, rotationData.ease);
        else
            return new RotationAnimation(transform, rotationFrom, rotationTo, animationTime, rotationData.ease);
    }

	private AnimationContainer[] InitColor() {

		AnimationData colorData = GetDataOfType(AnimationData.AnimationType.exSpriteColor);
		if(colorData != null) {
			Color[] colorFrom = DetermineColors(colorData.colorFromType, colorData.colorFrom);
			Color[] colorTo = DetermineColors(colorData.colorToType, colorData.colorTo);
			// One container per sprite. The from and to arrays are also sized by sprites.Length,
			// so index i refers to the same sprite in all three.
			AnimationContainer[] ac = new AnimationContainer[sprites.Length] ; 
			for(int i=0;i<ac.Length;i++) {
                if (isReversed)
                    ac[i] = new exSpriteColorAnimation(sprites[i], colorTo[i], colorFrom[i], animationTime, colorData.ease);
                else
                    ac[i] = new exSpriteColorAnimation(sprites[i], colorFrom[i], colorTo[i], animationTime, colorData.ease);
            }

			return ac;
		}


		return null;		
	}

	private AnimationContainer[] InitAlpha() {
		
		AnimationData alphaData = GetDataOfType(AnimationData.AnimationType.exSpriteAlpha);
		if(alphaData != null) {
			// Alpha reuses the color container with full colors whose RGB both come from
			// startColor, so only alpha differs between the two ends.
			Color[] alphaFrom = DetermineAlpha(alphaData.alphaFromType, alphaData.alphaFrom);
			Color[] alphaTo = DetermineAlpha(alphaData.alphaToType, alphaData.alphaTo);
			
			// When exSpriteColor is also used, each sprite gets a second container here, added
			// after its color container.
			AnimationContainer[] ac = new AnimationContainer[sprites.Length] ; 
			for(int i=0;i<ac.Length;i++) {
                if (isReversed)
                    ac[i] = new exSpriteColorAnimation(sprites[i], alphaTo[i], alphaFrom[i], animationTime, alphaData.ease);
                else
                    ac[i] = new exSpriteColorAnimation(sprites[i], alphaFrom[i], alphaTo[i], animationTime, alphaData.ease);
            }
			
			return ac;
		}
		
		
		return null;		
	}

	private AnimationContainer[] InitFontColor() {
		AnimationData colorFontUIData = GetDataOfType(AnimationData.AnimationType.exSpriteFontColor);

		if(colorFontUIData != null) {

			// Top and bottom gradient colors are resolved separately for each font.
			Color[] colorFromTop = null, clorFromBot=null, colorToTop=null, colorToBot=null;
			DetermineFontColors(colorFontUIData.colorFromType, colorFontUIData.fontColorFromTop, colorFontUIData.fontColorFromBot, out colorFromTop, out clorFromBot);
			DetermineFontColors(colorFontUIData.colorToType, colorFontUIData.fontColorToTop, colorFontUIData.fontColorToBot, out colorToTop, out colorToBot);
			
			// One container per font, taking the top and bottom colors at the same index.
			AnimationContainer[] ac = new AnimationContainer[spriteFonts.Length];

			for(int i=0;i<ac.Length;i++) {

			Debug.Log(i + ":" + colorFontUIData + ":" + spriteFonts + ":" + colorFromTop + ":" + clorFromBot + ":" + colorToTop + ":" + colorToBot);


                if (isReversed)
                    ac[i] = new exFontColorAnimation(spriteFonts[i], colorToTop[i], colorToBot[i], colorFromTop[i], clorFromBot[i], animationTime, colorFontUIData.ease);
                else
                    ac[i] = new exFontColorAnimation(spriteFonts[i], colorFromTop[i], clorFromBot[i], colorToTop[i], colorToBot[i], animationTime, colorFontUIData.ease);
            }
			return ac;
		}


		return null;		
	}


	private AnimationContainer[] InitFontAlpha() {
		AnimationData alphaFontUIData = GetDataOfType(AnimationData.AnimationType.exSpriteFontAlpha);
		
		if(alphaFontUIData != null) {
			
			Color[] colorFromTop = null, clorFromBot=null, colorToTop=null, colorToBot=null;
			// Top and bottom alpha values are applied separately onto the captured font colors.
			DetermineFontAlpha(alphaFontUIData.alphaFromType, alphaFontUIData.fontAlphaFromTop, alphaFontUIData.fontAlphaFromBot, out colorFromTop, out clorFromBot);
			DetermineFontAlpha(alphaFontUIData.alphaToType, alphaFontUIData.fontAlphaToTop, alphaFontUIData.fontAlphaToBot, out colorToTop, out colorToBot);
			
			AnimationContainer[] ac = new AnimationContainer[spriteFonts.Length];



			for(int i=0;i<ac.Length;i++) {

                if (isReversed)
                    ac[i] = new exFontColorAnimation(spriteFonts[i], colorToTop[i], colorToBot[i], colorFromTop[i], clorFromBot[i], animationTime, alphaFontUIData.ease);
                else
                    ac[i] = new exFontColorAnimation(spriteFonts[i], colorFromTop[i], clorFromBot[i], colorToTop[i], colorToBot[i], animationTime, alphaFontUIData.ease);
            }

            return ac;
		}


		return null;		
	}

	#endregion


	#region Determine Useful Data

	private Vector3 DetermineScale(AnimationData.ScaleType scaleType, Vector3 scaleValue, Vector3 relativeBase) {
		// Vector3.one is the result for any unhandled type. RelativeScale multiplies per axis:
		// base (2,2,1) with value (0.5,0.5,1) gives (1,1,1).
		Vector3 scale = Vector3.one;

		switch (scaleType) {
			case AnimationData.ScaleType.Scale:
				scale = scaleValue;
				break;
			
			case AnimationData.ScaleType.CurrentScale:
				scale = startLocalScale;
				break;

			case AnimationData.ScaleType.RelativeScale:
				scale = Vector3.Scale(relativeBase, scaleValue);
				break;
		}

		return scale;
	}
	
	private Vector3 DetermineRotation(AnimationData.RotationType rotationType, Vector3 rotationValue) {
		// Unhandled rotation types yield zero angles.
		Vector3 rotation = Vector3.zero;
		
		switch (rotationType) {
		case AnimationData.RotationType.Rotation:
			rotation = rotationValue;
			break;
			
		case AnimationData.RotationType.CurrentRotation:
			rotation = startLocalRotation;
			break;
		}
		
		return rotation;
	}


	private Color[] DetermineColors(AnimationData.ColorType colorType, Color colorValue) {
		// Unhandled color types leave every entry at the default Color, with all channels zero.
		Color[] colors = new Color[sprites.Length];
		switch(colorType) {
			case AnimationData.ColorType.Color:
				for(int i=0;i<colors.Length;i++) { 
					colors[i] = colorValue;
				}
				break;
			
			case AnimationData.ColorType.CurrentColor:
				for(int i=0;i<colors.Length;i++) {
					// Relies on startColor having the same length as sprites, which holds while
					// sprites is unchanged since InitStartValues.
					colors[i] = startColor[i]; 
				}
				break;
		}

		return colors;
	}

	private Color[] DetermineAlpha(AnimationData.AlphaType alphaType, float alphaValue) {
		Color[] colors = new Color[sprites.Length];
		switch(alphaType) {
			case AnimationData.AlphaType.Alpha:
				for(int i=0;i<colors.Length;i++) { 	
					// Only alpha is replaced: start color (1,0,0,1) with alphaValue 0 gives
					// (1,0,0,0).
					colors[i] = startColor[i];
					colors[i].a = alphaValue;
				}
				break;
			
			case AnimationData.AlphaType.CurrentAlpha:
				for(int i=0;i<colors.Length;i++) {
					colors[i] = startColor[i]; 
				}
				break;
		}
		
		return colors;
	}



	private void DetermineFontColors(AnimationData.ColorType colorType, Color colorValueTop, Color colorValueBot, out Color[] colorsTop, out Color[] colorsBot) {
		// Both out arrays are allocated before the switch, so they are assigned even for unhandled
		// types, whose entries stay at the default.
		colorsTop = new Color[spriteFonts.Length];
		colorsBot = new Color[spriteFonts.Length];
		switch(colorType) {
		case AnimationData.ColorType.Color:
			for(int i=0;i<colorsTop.Length;i++) { 
				colorsTop[i] = colorValueTop;
				colorsBot[i] = colorValueBot;
			}
			break;
			
		case AnimationData.ColorType.CurrentColor:
			for(int i=0;i<colorsTop.Length;i++) {
				colorsTop[i] = startFontColorTop[i]; 
				colorsBot[i] = startFontColorBot[i];
			}
			break;
		}

	}

	private void DetermineFontAlpha(AnimationData.AlphaType alphaType, float alphaValueTop, float alphaValueBot, out Color[] colorsTop, out Color[] colorsBot) {
		colorsTop = new Color[spriteFonts.Length];
		colorsBot = new Color[spriteFonts.Length];
		switch(alphaType) {
		case AnimationData.AlphaType.Alpha:
			for(int i=0;i<colorsTop.Length;i++) { 	
				// Top and bottom each get their own alpha on top of the captured font colors.
				colorsTop[i] = startFontColorTop[i];
				colorsBot[i] = startFontColorBot[i];
				colorsTop[i].a = alphaValueTop;
				colorsBot[i].a = alphaValueBot;
			}
			break;
			
		case AnimationData.AlphaType.CurrentAlpha:
			for(int i=0;i<colorsTop.Length;i++) {
				colorsTop[i] = startFontColorTop[i]; 
				colorsBot[i] = startFontColorBot[i];
			}
			break;
		}
	}



	/// <summary>
	/// The parameters startPosition, transform and boundsObject shadow the fields of the same
	/// names; startLocalPosition is still read from the field.
	/// </summary>
	private Vector3 DeterminePosition(AnimationData.PositionType positionType, ScreenEdgePosition screenEdge, BoundsObject boundsObject, 
	                                  Vector3 startPosition, Vector3 positionValue, Vector3 relativeBase, Vector2 screenEdgeMargin,
	                                  Transform transform, bool compensateLocalPosition) {
		Vector3 position = Vector3.zero;
		
		switch (positionType) {

			case AnimationData.PositionType.LocalPosition:
				// With compensation and a parent, the configured value is mapped through
				// PlacementManager.TransformPoint and then into the parent's local space.
				if(compensateLocalPosition && transform.parent != null) {
					position = PlacementManager.Instance.TransformPoint(positionValue);
					position = transform.parent.InverseTransformPoint(position);
				}
				else
					position = positionValue;
				break;
			
			case AnimationData.PositionType.CurrentPosition:
				// Ignores compensateLocalPosition and returns the captured local position.
				position = startLocalPosition;
                break;
			
			case AnimationData.PositionType.ScreenEdgeInside:
				// ScreenEdgeInside passes true as the last argument and ScreenEdgeOutside passes
				// false; otherwise the two cases are identical. With compensation and a parent,
				// the result is brought into parent space.
				position = PlacementManager.Instance.GetScreenEdgePosition(screenEdge, transform, startPosition, boundsObject.Bounds, screenEdgeMargin, 
				                                                           !compensateLocalPosition, true);
				if(compensateLocalPosition && transform.parent != null)
					position = transform.parent.InverseTransformPoint(position);
				break;

			case AnimationData.PositionType.ScreenEdgeOutside:
				position = PlacementManager.Instance.GetScreenEdgePosition(screenEdge, transform, startPosition, boundsObject.Bounds, screenEdgeMargin, 
				                                                           !compensateLocalPosition, false);
				if(compensateLocalPosition && transform.parent != null)
					position = transform.parent.InverseTransformPoint(position);
				break;

			case AnimationData.PositionType.RelativeVector:
				// Offset from relativeBase, which callers set to the other end of the move or to
				// zero.
				position = relativeBase + positionValue;
				break;
		}
		return position;
	}



	#endregion

	#endregion

	#region Action Events

	public event System.Action<GameObjectAnimation> AnimationFinished;

	/// <summary>
	/// Each On method checks for subscribers before invoking and passes this component.
	/// AnimationFinished fires when the coroutine ends, AnimationCycleFinished at each Loop or
	/// PingPong wrap, and AnimationStopped from Stop.
	/// </summary>
	private void OnAnimationFinished() {
		if(AnimationFinished != null) {
			AnimationFinished.Invoke(this);
		}
	}

	public event System.Action<GameObjectAnimation> AnimationCycleFinished;

	private void OnAnimationCycleFinished() {
		if (AnimationCycleFinished != null) {
			AnimationCycleFinished.Invoke(this);
		}
	}

	public event System.Action<GameObjectAnimation> AnimationStopped;
	
	private void OnAnimationStopped() {
		if(AnimationStopped != null) {
			AnimationStopped.Invoke(this);
		}
	}

	#endregion

	/// <summary>
	/// None ends the coroutine after one pass, Loop snaps back to time 0, and PingPong flips the
	/// sign of the speed.
	/// </summary>
	public enum AnimationWrapMode {
		None,
		Loop,
		PingPong
	}

	/// <summary>
	/// Action taken in Start; None leaves the object untouched.
	/// </summary>
	public enum ActionOnAwake {
		None,
		Play,
		Rewind
	}
}
