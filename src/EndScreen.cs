/*
 * Runs the results screen shown when a level finishes. GameManager's finish event opens the end
 * menus and starts one sequence coroutine. That sequence sets the success or failure panels,
 * pauses the level, counts the time texts up, plays the fail sign or the star and medal
 * animations, and requests the world rank, which arrives later through PluginManager events. Level
 * loads and restarts stop every running coroutine and record the star count already earned. That
 * count decides which stars or medals are shown at once and which are animated as new.
 */
using UnityEngine;
using System;
using System.Collections;

using AnimationContainers;

public class EndScreen : MonoBehaviour
{
	private static EndScreen instance;
	
	public readonly float textAnimationTime = 1.2f;
	private float enableObjectDefaultTime = 0.75f;
	
	public exSpriteFont timeFont;
	public exSpriteFont timeScoreFont;
	public exSpriteFont targetTime;
	public exSpriteFont personalBest;
	public exSpriteFont worldRank;
	public TextMesh levelName;
	
	public GameObject particleEmiter;

	public Stars stars;

	public StarsVisualization starsVisualization;
	public exSprite failSign;
    public GameObject buttonsSuccess;
    public GameObject buttonsFailure;

    public GameObject elementsSuccess;
    public GameObject elementsFailure;
    public GameObject DOUBLEBTN;
	[Serializable]
	public class Stars
	{
		public GameObject star1;
		public GameObject star2;
		public GameObject star3;
	}
	
	public static EndScreen Instance
	{
		get
		{		
			if(instance == null)
			{
				// Found once with FindObjectOfType and cached; it stays null if no EndScreen
				// exists in the scene.
				instance = FindObjectOfType(typeof(EndScreen)) as EndScreen; 				
			}
		
			return instance;
		}
	}
	
	/// <summary>
	/// Star count taken from the score data at level load or restart, before this attempt is
	/// scored. Stars up to this count are treated as already earned.
	/// </summary>
	private int starCountSave;
	private ObserverCollider observerCollider;
	private int starsPlayed;
	private bool isEndAnimationPlaying = false;
	void Start()
	{	
		// In asynchronous multiplayer nothing is subscribed and observerCollider stays unset, so
		// the handlers below depend on this branch having run.
		if(Settings.GameSettings.Instance.levelSettings.GameplayType != GameplayType.AsyncMultiplayer)
		{
			observerCollider = GetComponent<ObserverCollider>();
			ParkingGame.Gameplay.GameManager.Instance.GameFinished += HandleGameFinished;
			ParkingGame.Gameplay.GameManager.Instance.GameRestart += HandleGameRestart;
			ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += HandleLevelLoaded;
			if(failSign != null)
			failSignStartColor = failSign.color;
			PluginManager.GetWorldRankSucesfullEvent += HandlePluginManagerGetWorldRankSucesfullEvent;
			PluginManager.GetWorldRankFailEvent += HandleWorldRankFailed;
		}	
	}

	void OnDestroy()
	{
		PluginManager.GetWorldRankSucesfullEvent -= HandlePluginManagerGetWorldRankSucesfullEvent;
		PluginManager.GetWorldRankFailEvent -= HandleWorldRankFailed;
		
		if(ParkingGame.Gameplay.GameManager.Instance != null)
		{
			ParkingGame.Gameplay.GameManager.Instance.GameFinished -= HandleGameFinished;	
		
			ParkingGame.Gameplay.GameManager.Instance.GameRestart -= HandleGameRestart;
		
			ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
		}
	}
	
	void HandlePluginManagerGetWorldRankSucesfullEvent (string value)
	{
		int parsedIntValue;
		
		// Numeric ranks under 100000 are shown as received and larger ones as a fixed label. Text
		// that is not an integer is handled like a failed lookup.
		if (int.TryParse (value, out parsedIntValue)) {
						if (parsedIntValue < 100000) {
								if (worldRank != null)
										worldRank.text = value;
						} else {
								worldRank.text = "100k+";
						}
				} else {
						HandleWorldRankFailed ();
				}
	}

	private void HandleWorldRankFailed ()
	{
		if (worldRank != null)
			worldRank.text = "N/A";
	}
	
	#region ObserverColliderTouchEventHandlers
	
	void HandleObserverColliderTouchUp (ObserverTouch touch)
	{
		// Unsubscribes itself, so only the first touch after a finish is handled.
		observerCollider.TouchUp -= HandleObserverColliderTouchUp;
		StopCoroutine("WaitAndDisableHighScore");
	}
	
	#endregion
	
	#region	GameAdministratorEventHandlers
	
	void HandleGameFinished ()
	{
		// Subscribed here and removed again on touch, level load or restart.
		observerCollider.TouchUp += HandleObserverColliderTouchUp;
		starsPlayed = 0;
		
		MenuManager.Instance.OpenMenu("BackgroundMenu", false);
		MenuManager.Instance.OpenMenu("EndGameMenu", false);
		
		// Keeps a second finish event from starting another sequence while one is still running.
		// The flag is cleared at the end of the sequence or by a load or restart.
		if(isEndAnimationPlaying == false)
		{
			isEndAnimationPlaying = true;
			StartCoroutine(EndGameAnimation());	
		}

		UnityCallSDK.Instance.shangxiaqihuan = false;
		UnityCallSDK.U3dCallSDK(ADsID.CloseBanner);
	}
	
	void HandleLevelLoaded ()
	{
		observerCollider.TouchUp -= HandleObserverColliderTouchUp;
		// Stopping every coroutine can cut a sequence off part-way, so the playing flag must be
		// reset here or the next finish would skip its animation.
		StopAllCoroutines();
		isEndAnimationPlaying = false;
		// Example: a level previously finished with one star records 1 here. A later three-star
		// result then shows the first medal at once and animates the other two.
		starCountSave = ParkingGame.Gameplay.GameManager.Instance.CurrentScoreData.StarCount;
	}
	
	void HandleGameRestart ()
	{
		observerCollider.TouchUp -= HandleObserverColliderTouchUp;
		StopAllCoroutines();
		isEndAnimationPlaying = false;
		starCountSave = ParkingGame.Gameplay.GameManager.Instance.CurrentScoreData.StarCount;
	}
	
	#endregion
	
	#region EndGameAnimationCoroutines
	
	private IEnumerator EndGameAnimation()
	{
		var gameMode = Settings.GameSettings.Instance.levelSettings.GameMode;
		var gmm = ParkingGame.Gameplay.GameManager.Instance;
		// An empty next-level name on success means this was the last level in the mode, so the
		// congratulations menu opens as well.
		if(gmm.GameResult == ParkingGame.Gameplay.GameResult.Success && string.IsNullOrEmpty(gmm.GetNextLevelName(ref gameMode, gmm.LevelIndex)))
		{
			MenuManager.Instance.OpenMenu("CongratulationsMenu");
			UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_WCCS",gameMode.ToString(), gmm.LevelIndex.ToString(), Settings.GameSettings.Instance.levelSettings.GameDifficulty.ToString(), null);
		}
        SetButtonPanel();
        SetResultElements();
        HideObjects();

		
				SetLevelName ();
		ParkingGame.Gameplay.GameManager.Instance.PauseLevel(true);

        // Every result text is cleared so values from the previous attempt do not show while
        // counting. The rank reads N/A until a PluginManager reply replaces it.
        timeFont.text = timeScoreFont.text = targetTime.text = personalBest.text = worldRank.text = string.Empty;
        worldRank.text = "N/A";
        if (gmm.GameResult == ParkingGame.Gameplay.GameResult.Success)
		{
			// Only a success requests a world rank; the reply comes back through the handlers
			// subscribed in Start.
			PluginManager.GetWorldRank(LeaderboardManager.Instance.GetCurrentLeaderboardID());
		}
        
        float levelTime = ParkingGame.Gameplay.GameManager.Instance.Score.ScoredTime;

        // Started without waiting, so the target time counts up alongside the rest of the
        // sequence.
        StartCoroutine(AnimateText(0f, ParkingGame.Gameplay.GameManager.Instance.BestTime, targetTime, TextUtils.TimeFormater, textAnimationTime));
		
		if(ParkingGame.Gameplay.GameManager.Instance.GameResult == ParkingGame.Gameplay.GameResult.Failed)
		{
			// On failure, the fail sign waits for the audio pause fade before it appears.
			yield return StartCoroutine(ParkingGame.Util.WaitForSecondsRealTime(AudioManager.Instance.pauseFadeTime));
			yield return StartCoroutine(AnimateFail());
		}

        ParkingGame.Scoring.LevelScoreData scoreData = gmm.CurrentScoreData;
        if (scoreData != null) {
            // A best time of zero or less means no recorded best and is shown as N/A. Without
            // score data the text stays empty.
            if (scoreData.TimeBest >0) {
                StartCoroutine(AnimateText(0f, scoreData.TimeBest, personalBest, TextUtils.TimeFormater, textAnimationTime));
            } else {
                personalBest.text = "N/A";
            }
        }
        if (starsVisualization != null)
		{
			// Shows the stars or medals already earned straight away; only newly earned ones are
			// animated later, by AnimateSuccess.
			ShowMedal();
		}
        // The sequence waits for the level time to finish counting before any success animation
        // starts.
        yield return StartCoroutine(AnimateText(0f, levelTime, timeFont, TextUtils.TimeFormater, textAnimationTime));
		
		if(ParkingGame.Gameplay.GameManager.Instance.GameResult == ParkingGame.Gameplay.GameResult.Success)
		{
			yield return StartCoroutine(AnimateSuccess());
		}
		
		// Finish sounds apply only to the plain star display; the medal path plays its own sound
		// for each medal.
		if (starsVisualization == null) HandleFinishSounds();
		
		isEndAnimationPlaying = false;
	}
	
	#region AnimationCoroutines
	
	private IEnumerator AnimateSuccess()
	{
		// The star coroutine is kept so the sequence can wait for it; the medal coroutine is not
		// waited for.
		Coroutine starsAnimation = null;
		if (starsVisualization == null)
		{
			starsAnimation = StartCoroutine("AnimateStars");
		}
		else
		{
			StartCoroutine("AnimateMedal");
		}
		
		int timeScore = ParkingGame.Gameplay.GameManager.Instance.Score.finalScore;
		Debug.Log("111+"+timeScore);
        yield return StartCoroutine(AnimateText(0f, timeScore, timeScoreFont, TextUtils.IntFormater, textAnimationTime));
		// The finish sounds count the stars played, so the stars are waited for too.
		if (starsAnimation != null)
			yield return starsAnimation;
	}
	
	
	private Color failSignStartColor;
	
	private IEnumerator AnimateFail()
	{
		// The sign starts three times its normal size and fully transparent. It then shrinks to
		// normal size while fading to its saved colour over the same 0.5 s, and the fail sound
		// plays once the fade ends.
		failSign.transform.localScale = Vector3.one * 3f;
		Color color = failSignStartColor;
		
		Color transparent = failSign.color;
		transparent.a = 0;
		failSign.color = transparent;
		
		failSign.gameObject.SetActive(true);
		StartCoroutine(AnimationContainers.Animator.ScaleToRealTime(failSign.transform, Vector3.one, 0.5f, Ease.EaseInExpo));
		yield return StartCoroutine(AnimationContainers.Animator.LerpMeshColorRealTime(failSign, color, 0.5f));
		AudioManager.Instance.Play(Sound.Fail);
	}
	
	public IEnumerator DP()
	{
		// Shows all three stars at once and calls the GameManager's jiabei; the coroutine
		// completes on its first step.
		stars.star1.SetActive(true);
		stars.star2.SetActive(true);
		stars.star3.SetActive(true);
		ParkingGame.Gameplay.GameManager.Instance.jiabei();
		yield break;
	}		

	private void SetResultElements()
	{
        // Success shows the DOUBLEBTN object and the success elements. When the djs preference is
        // 1, a different SDK code is sent for success than for failure.
        if (ParkingGame.Gameplay.GameManager.Instance.GameResult == ParkingGame.Gameplay.GameResult.Success)
		{
            DOUBLEBTN.SetActive(true);
			elementsFailure.SetActive (false);
			elementsSuccess.SetActive (true);
            if (PlayerPrefs.GetInt("djs") == 1)
            {
                UnityCallSDK.U3dCallSDK("114");
            }
        }
        else
		{
            DOUBLEBTN.SetActive(false);
            elementsFailure.SetActive (true);
			elementsSuccess.SetActive (false);
            if (PlayerPrefs.GetInt("djs") == 1)
            {
                UnityCallSDK.U3dCallSDK("131");
            }
		
		}
	}
	
	private void SetButtonPanel()
	{
		// The button set follows whether the next level is unlocked, not the result of this
		// attempt.
		if(ParkingGame.Gameplay.GameManager.Instance.NextUnlocked)
		{
			buttonsSuccess.SetActive(true);
			buttonsFailure.SetActive(false);
		}
		else
		{
			buttonsSuccess.SetActive(false);
			buttonsFailure.SetActive(true);
		}
	}

	private void SetLevelName ()
	{
						int level;

						// Example: a name of level12 parses to 12 and is shown after the fixed
						// prefix. A name that is not "level" followed by a number is shown
						// unchanged.
						if (int.TryParse (Settings.GameSettings.Instance.levelSettings.LevelName.Replace ("level", string.Empty), out level)) {
								levelName.text = "任务" + level.ToString ();
						} else {
								levelName.text = Settings.GameSettings.Instance.levelSettings.LevelName;
						}
				}
	
	#endregion
	
	#region FinishSoundsCoroutines
	
	private void HandleFinishSounds()
	{
        // The high-score sound with particles needs a high score that is not the first. A first
        // high score gets the sound only when every star was earned.
        if (ParkingGame.Gameplay.GameManager.Instance.Score.isHighscore && ParkingGame.Gameplay.GameManager.Instance.Score.isFirst == false)
		{
			AudioManager.Instance.Play(Sound.Highscore);
			if(particleEmiter != null)
			{
				particleEmiter.SetActive(true);
				
			}
			AnimateHighScore();
		}
		else if (ParkingGame.Gameplay.GameManager.Instance.Score.isHighscore && ParkingGame.Gameplay.GameManager.Instance.Score.isFirst && ParkingGame.Gameplay.GameManager.Instance.Score.AllStars == true)
		{
			
			AudioManager.Instance.Play(Sound.Highscore);
		}
		

        // Any nonzero final score also plays the low-score sound, so it can follow the high-score
        // sound.
        if (ParkingGame.Gameplay.GameManager.Instance.Score.finalScore != 0)
		{
			AudioManager.Instance.Play(Sound.Lowscore);
		}
		

		// After three animated stars starsPlayed is 3, so this plays the sound three places after
		// Star1 in the enum, right after the three star sounds SetStarState used.
		if (starsPlayed == 3)
		{
			AudioManager.Instance.Play((Sound)((int)Sound.Star1 + starsPlayed));
		}
	}
	
	private IEnumerator AnimateStars()
	{
		// Stars are revealed one at a time, each waiting for the previous one to pop in; a count
		// of 0 reveals none.
		int starCount = ParkingGame.Gameplay.GameManager.Instance.Score.StarCount;
		
		// first star
		if(starCount > 0)
			yield return StartCoroutine(SetStarState(true, stars.star1));
	
		// second star
		if(starCount > 1)
			yield return StartCoroutine(SetStarState(true, stars.star2));
		
		// third star
		if(starCount > 2)
			yield return StartCoroutine(SetStarState(true, stars.star3));
	}	
	
	private IEnumerator AnimateMedal()
	{
		int starCount = ParkingGame.Gameplay.GameManager.Instance.Score.StarCount;
		
		// The medals array needs at least as many entries as the star count, since indexes up to
		// starCount − 1 are read.
		if(starsVisualization.medals.Length > 0)
		{
			// Nothing animates unless this attempt beat the saved count. Medals already shown by
			// ShowMedal are active and are skipped.
			if(starCountSave < starCount)
			{
				//first medal

				if(starCount > 0 && starsVisualization.medals[0].isActiveAndEnabled == false)
				{
					AudioManager.Instance.Play(Sound.Highscore);
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[0].Play();
					// wait till animation is done
					yield return StartCoroutine(ParkingGame.Util.WaitForSecondsRealTime(starsVisualization.medals[0].animationTime));
				}
				
				

				//second medal

				if(starCount > 1 && starsVisualization.medals[1].isActiveAndEnabled == false)
				{
					AudioManager.Instance.Play(Sound.Highscore);
					starsVisualization.medals[1].gameObject.SetActive(true);
					starsVisualization.medals[1].Play();
					// wait till animation is done
					yield return StartCoroutine(ParkingGame.Util.WaitForSecondsRealTime(starsVisualization.medals[1].animationTime));
				}
				
				

				//third Medal
				
				if(starCount > 2 && starsVisualization.medals[2].isActiveAndEnabled == false)
				{
					AudioManager.Instance.Play(Sound.Highscore);
					starsVisualization.medals[2].gameObject.SetActive(true);
					starsVisualization.medals[2].Play();
					// wait till animation is done
					yield return StartCoroutine(ParkingGame.Util.WaitForSecondsRealTime(starsVisualization.medals[2].animationTime));
				}

			}
		}
		else
		{
			// Without medals, only the star matching the new count animates, because ShowMedal
			// already placed the lower ones. For example, a new count of 3 animates star3 after
			// star1 and star2 were shown at once.
			if(starCountSave < starCount)
			{
				// first star
				AudioManager.Instance.Play(Sound.Highscore);
				if(starCount == 1)
					yield return StartCoroutine(SetStarState(true, stars.star1));
			
				// second star
				
				if(starCount == 2)
					yield return StartCoroutine(SetStarState(true, stars.star2));
				
				// third star
				
				if(starCount == 3)
					yield return StartCoroutine(SetStarState(true, stars.star3));
			}	
			
		}
	}
	
	private void ShowMedal()
	{
		int starCount = ParkingGame.Gameplay.GameManager.Instance.Score.StarCount;
		
		if(starsVisualization.medals.Length > 0)
		{
			// Without an improvement, everything earned now is shown at its final frame. Otherwise
			// only the saved count is shown, leaving the new medals for AnimateMedal.
			if(starCountSave >= starCount)
			{
				if(starCount == 1)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
				}
				if(starCount == 2)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[1].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
					starsVisualization.medals[1].SetLastFrame();
					
				}
				if(starCount == 3)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[1].gameObject.SetActive(true);
					starsVisualization.medals[2].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
					starsVisualization.medals[1].SetLastFrame();
					starsVisualization.medals[2].SetLastFrame();
				}
			}
			else
			{
				if(starCountSave == 1)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
				}
				if(starCountSave == 2)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[1].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
					starsVisualization.medals[1].SetLastFrame();
					
				}
				if(starCountSave == 3)
				{
					starsVisualization.medals[0].gameObject.SetActive(true);
					starsVisualization.medals[1].gameObject.SetActive(true);
					starsVisualization.medals[2].gameObject.SetActive(true);
					starsVisualization.medals[0].SetLastFrame();
					starsVisualization.medals[1].SetLastFrame();
					starsVisualization.medals[2].SetLastFrame();
				}
			}
		}
		else
		{
			// The same split applies to stars: with an improvement, the stars below the new count
			// are shown at once and the top one is left for AnimateMedal.
			if(starCountSave >= starCount)
			{
				if(starCount == 1 )
					SetStarStateNow(true, stars.star1);
			
				// second star
				if(starCount == 2 )
				{
					SetStarStateNow(true, stars.star1);
					SetStarStateNow(true, stars.star2);
				}
				// third star
				if(starCount == 3 )
				{
					SetStarStateNow(true, stars.star1);
					SetStarStateNow(true, stars.star2);
					SetStarStateNow(true, stars.star3);
				}
			}
			else
			{
				if(starCount == 1 )
				{
					
				}
			
				// second star
				if(starCount == 2 )
				{
					SetStarStateNow(true, stars.star1);
				}
				// third star
				if(starCount == 3 )
				{
					SetStarStateNow(true, stars.star1);
					SetStarStateNow(true, stars.star2);
				}
			}	
			
		}
		
		
	}
	#endregion	
	public delegate string FormatValueToString(float value);
	
	/// <summary>
	/// Counts a value up into a sprite font using real time, so it keeps running while the level is
	/// paused.
	/// </summary>
	public IEnumerator AnimateText(float from, float to, exSpriteFont font, FormatValueToString formater, float animationTime)
	{
		float startTime = Time.realtimeSinceStartup;
		float elapsedTime = 0;
		float currentValue = from;
				
		// A do-while loop, so the text is written at least once before the final value.
		do
		{
			// Each frame lerps from the previous frame's value rather than from the start, with t
			// rising from 0. Example, counting 0 to 100 over 1.2 s: the first frame uses t = 0 and
			// shows 0, and a later frame at t = 0.5 moves halfway from the shown value toward 100.
			// The number therefore closes in quickly, and the last line writes the exact target.
			currentValue = Mathf.Lerp(currentValue, to , elapsedTime/animationTime);
			elapsedTime = Time.realtimeSinceStartup - startTime;
		
			font.text = formater(currentValue);
			yield return 0;
		} while (elapsedTime < animationTime);

		font.text = formater(to);
	}
	
	private IEnumerator SetStarState(bool state, GameObject star)
	{
		
		exSpriteAnimation animation = star.GetComponent<exSpriteAnimation>();
		
		if(animation != null)
		{
			animation.SetFrame(animation.defaultAnimation.name, ParkingGame.Util.BoolToInt(state));
		}
		
		if(state == true)
		{
			// The sound offset advances with each star: the first star plays Star1, the second the
			// next enum value, and so on. HandleFinishSounds later reads the resulting count.
			AudioManager.Instance.Play((Sound)((int)Sound.Star1 + starsPlayed));
			starsPlayed++;
		}
		
		// The star scales from zero to full size with an elastic ease over 0.75 s before the
		// caller continues.
		yield return StartCoroutine(EnableObject(star, Vector3.zero, Vector3.one, enableObjectDefaultTime));	
	}

	
	private void SetStarStateNow(bool state, GameObject star)
	{
		// Shows an already-earned star at full size with no animation or sound, so starsPlayed is
		// not advanced.
		star.SetActive(true);
		star.transform.localScale = Vector3.one;

	}
	
	private void SetCommentState(GameObject comment)
	{
		StartCoroutine(EnableObject(comment, Vector3.zero, Vector3.one, 0.5f));
	}
	
	private void SetCommentState(GameObject comment, Vector3 startScale, Vector3 scale, float time)
	{
		StartCoroutine(EnableObject(comment, startScale, scale, time));
	}

	private void AnimateHighScore()
	{
		StartCoroutine("WaitAndDisableHighScore");
	}

	IEnumerator WaitAndDisableHighScore ()
	{
		// Serves as a named coroutine that a touch can stop; it waits three scaled seconds and
		// does nothing else.
		yield return new WaitForSeconds(3);
	}

	#endregion
	
	private void HideObjects()
	{
		// Hides the stars, particles and fail sign left visible by the previous result before new
		// ones are shown.
		stars.star1.SetActive(false);
		stars.star2.SetActive(false);
		stars.star3.SetActive(false);
		
		if(particleEmiter != null)
		{
			particleEmiter.SetActive(false);
		}
		
        failSign.gameObject.SetActive(false);	
	}
	
	private void EnableObjectDefault(GameObject gameObject)
	{
		StartCoroutine(EnableObject(gameObject, Vector3.zero, Vector3.one, enableObjectDefaultTime));
	}
	
	private IEnumerator EnableObject(GameObject gameObject, Vector3 startingScale, Vector3 targetScale, float time)
	{

		gameObject.SetActive(true);
		// The starting scale is set before the first frame, so the object does not appear at its
		// old size.
		gameObject.transform.localScale = startingScale;
		
		yield return StartCoroutine(AnimateObject(gameObject.transform, targetScale, time));
	}
	
	
	private IEnumerator AnimateObject(Transform transform, Vector3 targetScale, float time)
	{
		yield return StartCoroutine(AnimationContainers.Animator.ScaleToRealTime(transform, targetScale, time, Ease.EaseOutElastic));
	}
}
