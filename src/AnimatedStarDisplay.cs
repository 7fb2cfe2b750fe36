/*
 * Shows the player's star totals for one game mode and vehicle type as one panel per difficulty,
 * and cross-fades between the panels when there is more than one. Start subscribes InitStarLables
 * to the score reload event and builds panels by cloning a template. It then sorts them by star
 * count, hides all but the first and starts an endless fade loop. OnDestroy removes the
 * subscription.
 */
using System.Collections;
using System.Collections.Generic;
using ParkingGame.Scoring;
using ParkingGame;
using ParkingGame.Levels;
using UnityEngine;
using IAP;
using System.Linq;
using System;


public class AnimatedStarDisplay : MonoBehaviour
{
	public StarDisplay starDisplay;
	public GameMode gameMode;
    public VehicleType vehicleType;

	float animationTime = 1f;
	float displayTime = 3f;
	int starsPerLevel = 3;

	StarDisplay[] starLabels;

	Dictionary<GameDifficulty, string> difficultyDisplayName = new Dictionary<GameDifficulty, string> { { GameDifficulty.Fun, "Fun" }, { GameDifficulty.Kids, "Easy" }, {GameDifficulty.Baby, "Invincible"}};

	void Start() 
	{
		// Removing before adding keeps at most one subscription of this handler.
		LevelScoreDataManager.Instance.ScoreReloadHandler -= InitStarLables;
		LevelScoreDataManager.Instance.ScoreReloadHandler += InitStarLables;

		InitStarLables();

		if (starLabels != null) 
		{
			// Sorting on the negated count puts the highest total first, so the best difficulty is
			// the one left visible.
			starLabels = starLabels.OrderBy (x => -x.StarCount).ToArray ();

			if (starLabels.Length > 1) 
			{
				for (int i = 1; i < starLabels.Length; i++) {
					starLabels [i].Opacity = 0f;
				}

				StartCoroutine (AnimateStars ());

			}
		}
	}

	void OnDestroy()
	{
		LevelScoreDataManager.Instance.ScoreReloadHandler -= InitStarLables;
	}

    public void InitStarLables()
    {
        Dictionary<GameDifficulty, int> currentStarCounts = new Dictionary<GameDifficulty, int>();

        foreach (GameDifficulty diff in Enum.GetValues(typeof(GameDifficulty)))
        {
            int cur = StoreManager.Instance.GetCurrentStarCount(gameMode, diff, vehicleType);
            // Only difficulties with at least one star get a panel.
            if (cur > 0)
            {
                currentStarCounts[diff] = cur;
            }
        }

        if (currentStarCounts.Count == 0)
        {
            // With no stars anywhere, a single zero-star panel is still shown.
            currentStarCounts[GameDifficulty.Baby] = 0;
        }

        if (currentStarCounts.Count > 0)
        {


            // The array grows when a reload finds more difficulties; later reloads refill the
            // existing panels in the same order.
            if (starLabels == null || starLabels.Length < currentStarCounts.Count)
            {
                Array.Resize(ref starLabels, currentStarCounts.Count);
            }

            int index = 0;

            foreach (KeyValuePair<GameDifficulty, int> kvp in currentStarCounts)
            {
                // Slots filled by an earlier call are reused instead of cloned again.
                if (starLabels[index] == null)
                {
                    starLabels[index] = Instantiate(starDisplay);
                }

                // Clones copy the template's placement so they stack exactly where it sat.
                starLabels[index].transform.parent = transform;
                starLabels[index].transform.localPosition = starDisplay.transform.localPosition;
                starLabels[index].transform.localScale = starDisplay.transform.localScale;

                string diffDisplay;

                if (!difficultyDisplayName.TryGetValue(kvp.Key, out diffDisplay))
                {
                    diffDisplay = kvp.Key.ToString();
                }

                starLabels[index].Title = diffDisplay.ToUpper();

                starLabels[index].StarCount = kvp.Value;
                // The maximum is levels times three, so ten levels give thirty.
                starLabels[index].StarMax = LevelDataManager.Instance.GetLevelList(gameMode).Length * starsPerLevel;
                index++;
            }
        }
        // The template is hidden so only the clones appear.
        starDisplay.gameObject.SetActive(false);
    }



	IEnumerator AnimateStars()
	{
		// The first swap comes after 1.5 plus 3 seconds, later swaps every 3 seconds plus the
		// fade.
		yield return StartCoroutine (Util.WaitForSecondsRealTime (displayTime / 2));

		int index = 0;
		while (true) 
		{
			yield return StartCoroutine (Util.WaitForSecondsRealTime (displayTime));

			// The fade-out is not awaited and runs alongside the awaited fade-in.
			StartCoroutine (ChangeOpacity (starLabels [index], 0f, animationTime));
			yield return StartCoroutine (ChangeOpacity (starLabels [GetNextIndex (index)], 1f, animationTime));

			index = GetNextIndex (index);
		}
	}

	int GetNextIndex(int index)
	{
		// Wraps around: with three panels, index 2 goes back to 0.
		return (index + 1) % starLabels.Length;
	}

	IEnumerator ChangeOpacity(StarDisplay display, float to, float time)
	{
		float elapsedTime = 0f;
		float startTime = Time.realtimeSinceStartup;

		while (elapsedTime < time) {
			// Lerping from the current opacity rather than the start value makes the fade ease
			// out; the assignment after the loop lands it exactly on the target.
			display.Opacity = Mathf.Lerp (display.Opacity, to, elapsedTime / time);

			elapsedTime = Time.realtimeSinceStartup - startTime;
			yield return 0;
		}

		display.Opacity = to;
	}
}
