/*
 * Loads achievement definitions from a binary resource when constructed, binding each entry's
 * check name to one of this class's check methods by reflection, and re-runs every check each time
 * the statistics manager raises its level-stats event. Checks read the shared statistics data,
 * report progress to the platform plugin as a percentage and return whether the goal was hit. The
 * comparer helpers also set wasAchieved on the Achievement, so later events skip it. All reports
 * go through RegisterAchievement, which sends nothing for an ID the plugin already reports as
 * reached. Static members let buttons open the platform view or report an ID directly.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ParkingGame.DataManagement;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.Statistics;

namespace ParkingGame.Achievements {
	public class AchievementManager : BinaryResourcesDataManager {
        /// <summary>
        /// Resource path passed to the inherited LoadData; the list is read from it once, in the
        /// constructor.
        /// </summary>
        private readonly string achievementsPath = "Achievements/Achievements";
        /// <summary>
        /// Filled only by InitAchievements; each element carries its own bound check delegate and
        /// its own wasAchieved flag.
        /// </summary>
        private List<Achievement> achievements = new List<Achievement>();
        
		/// <summary>
		/// The list is built before subscribing, so the first LevelStatsRegistered event already
		/// sees every loaded achievement; StatisticsManager.Instance must exist at construction.
		/// </summary>
		public AchievementManager() {
            InitAchievements();
            StatisticsManager.Instance.LevelStatsRegistered += HandleStatisticsManagerInstanceLevelStatsRegistered;
		}

        /// <summary>
        /// Each entry of the achievements file names the achievement, its check (one of the check
        /// functions below) and the check's parameter.
        /// </summary>
        void InitAchievements() {
            // A null result leaves the list empty, so later events run no checks.
            List<Dictionary<string, object>> entries = LoadData<List<Dictionary<string, object>>>(achievementsPath);
            if (entries == null) return;
            foreach (Dictionary<string, object> entry in entries) {
                // The check string must name a method here with the CompletionCheck signature;
                // otherwise CreateDelegate throws and construction fails.
                Achievement.CompletionCheck check = (Achievement.CompletionCheck)Delegate.CreateDelegate(typeof(Achievement.CompletionCheck), this, (string)entry["check"]);
                // The name must parse as an AchievementName member or Enum.Parse throws; the
                // parameter stays untyped and each check casts it to what it expects (int, float,
                // bool or an array).
                achievements.Add(new Achievement((AchievementName)Enum.Parse(typeof(AchievementName), (string)entry["name"]), entry["parameter"], check));
            }
        }

        //******************** CHECK FUNCTIONS *******************//

		bool CompletedLevelsCheck(Achievement achievement, StatisticsData stats) {
            // Completion needs an exact match, while progress is the clamped ratio times 100, e.g.
            // 3 levels with at least one star against a parameter of 10 reports 30.
            bool completed = stats.GameStatTotal.levelsMin1Stars == (int)achievement.completionConditionParameter;
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.levelsMin1Stars / (int)achievement.completionConditionParameter)*100);
            return completed;
		}

        /// <summary>
        /// Progress-only check: it reports the clamped percentage and never returns true.
        /// </summary>
        bool ThreeStarLevelsCountCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01(((float)stats.GameStatTotal.levels3Stars / (int)achievement.completionConditionParameter)) * 100);
            return false;
        }

        bool GoldenLevelsCountCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01(((float)stats.GameStatTotal.levelsGolden / (int)achievement.completionConditionParameter)) * 100);
            return false;
        }

        /// <summary>
        /// Same pattern as CompletedLevelsCheck: exact match completes, e.g. 45 stars against 60
        /// reports 75.
        /// </summary>
        bool StarCountCheck(Achievement achievement, StatisticsData stats) {
            bool completed = stats.GameStatTotal.starCount == (int)achievement.completionConditionParameter;
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.starCount / (int)achievement.completionConditionParameter) * 100);
            return completed;
        }

        /// <summary>
        /// The stored parameter must unbox to the same type as StarCount for the comparer's cast to
        /// succeed.
        /// </summary>
        bool LastLevelStarCountCheck(Achievement achievement, StatisticsData stats) {
            return ValueGreaterComparer(achievement, stats.GetLastScore().StarCount);
        }

        bool LevelScoreCheck(Achievement achievement, StatisticsData stats) {            
            return ValueGreaterComparer(achievement, stats.GetLastScore().Score);
        }
       
        /// <summary>
        /// Counts levels in the current mode whose best score reaches the first parameter, stopping
        /// once the second is reached; e.g. params {5000, 3} with bests 6000, 4000, 5000, 7000
        /// counts three, reports 100 and returns true.
        /// </summary>
        bool LevelsScoreCheck(Achievement achievement, StatisticsData stats) {
            int levelsAboveScore = 0;
            int[] completionParams = (int[])achievement.completionConditionParameter;
            // A null or short parameter array ends the check without reporting progress.
            if (completionParams == null || completionParams.Length < 2) return false;
            int requiredScore = completionParams[0];
            int requiredLevels = completionParams[1];
            
            foreach(LevelScoreData levelScore in ParkingGame.Gameplay.GameManager.Instance.CurrentModeScoreData) {
                if(levelScore.ScoreBest >= requiredScore) {
                    levelsAboveScore++;
                    if(levelsAboveScore >= requiredLevels)
                        break;
                }
            }
            
            RegisterAchievement(achievement, Mathf.Clamp01((float)levelsAboveScore / requiredLevels) * 100);
            
            // The loop stops at requiredLevels, so equality here means the goal was met.
            return levelsAboveScore == requiredLevels;
        }
        /// <summary>
        /// Achieved only when the last score equals the parameter exactly, e.g. a parameter of 0
        /// matches a run that scored zero.
        /// </summary>
        bool LevelFailCheck(Achievement achievement, StatisticsData stats) {
			return ValueEqualComparer(achievement, stats.GetLastScore().Score);
		}

        bool ImprovemenetCheck(Achievement achievement, StatisticsData stats) {
            LevelHistoryData historyData = stats.GetLastScore();
            // A highscore on a first play does not count; the parameter is compared with a bool,
            // so it must be stored as one.
            bool isHighScore = historyData.WasHighscore && !historyData.PlayedFirstTime;
            return ValueEqualComparer(achievement, isHighScore);
        }

        bool ImprovemenetImmediateCheck(Achievement achievement, StatisticsData stats) {
            // Needs at least two history entries so the previous run can be read.
            if(stats.LevelHistory.Count > 1) {
                LevelHistoryData historyData = stats.GetLastScore();
                LevelHistoryData lastData = stats.LevelHistory[stats.LevelHistory.Count - 2];
                // The previous run must match level, difficulty and vehicle, so the improvement
                // came on a direct retry.
                bool sameLevel = (historyData.LevelName == lastData.LevelName && historyData.GameDifficulty==lastData.GameDifficulty && historyData.Vehicle ==lastData.Vehicle);
                if(sameLevel) {
                    bool isHighScore = historyData.WasHighscore && !historyData.PlayedFirstTime;
                    return ValueEqualComparer(achievement, isHighScore);
                }
            }
            return false;
        }

        /// <summary>
        /// Achieved when the failure count on the current level reaches or exceeds the parameter.
        /// </summary>
        bool FailCountCheck(Achievement achievement, StatisticsData stats) {
			// fails on current level
			return ValueGreaterComparer(achievement, stats.currentLevelStats.FailsCount);
		}

		bool LastScoreRangeCheck(Achievement achievement, StatisticsData stats) {
			LevelHistoryData historyData = stats.GetLastScore();
			// A zero score never qualifies; otherwise the parameter must be an int array holding
			// an inclusive min and max.
			return historyData.Score!=0 && ValueInRangeComparer<int>(achievement, historyData.Score);
		}

        bool ModeTotalScoreCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.totalModeScore / (int)achievement.completionConditionParameter) * 100);
			return false;
		}

		bool Runs3StarsCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.runs3Stars / (int)achievement.completionConditionParameter) * 100);
			return false;
		}

		bool Runs2StarsCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.runs2Stars / (int)achievement.completionConditionParameter) * 100);
			return false;
		}

        bool ReverseDriveCheck(Achievement achievement, StatisticsData stats) {
            // The parameter is unboxed as float, so it must be stored as one; e.g. 250 reverse
            // distance against 1000 reports 25.
            float progress = Mathf.Clamp01(stats.currentCarStats.DistanceReverse / (float)achievement.completionConditionParameter) * 100;
            RegisterAchievement(achievement, progress);
            return false;
        }

        bool ForwardsDriveCheck(Achievement achievement, StatisticsData stats) {
            // Logs the raw distance next to the percentage that is reported on the next line.
            Debug.Log(stats.currentCarStats.Distance+":"+ Mathf.Clamp01(stats.currentCarStats.Distance / (float)achievement.completionConditionParameter) * 100);
            RegisterAchievement(achievement, Mathf.Clamp01(stats.currentCarStats.Distance / (float)achievement.completionConditionParameter) * 100);
            return false;
        }

        bool CleanDriveCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01(stats.currentCarStats.DistanceClean / (float)achievement.completionConditionParameter) * 100);
            return false;
        }

        bool HitsCheck(Achievement achievement, StatisticsData stats) {
            RegisterAchievement(achievement, Mathf.Clamp01((float)stats.GameStatTotal.Collisions / (int)achievement.completionConditionParameter) * 100);
            return false;
        }

		/// <summary>
		/// Achieved when the longest streak recorded in the stats reaches the parameter.
		/// </summary>
		bool ConsecutiveHitsCheck(Achievement achievement, StatisticsData stats) {
			// longest consecutive hits
			return ValueGreaterComparer(achievement, stats.maxConsecutiveHits);
		}


		//******************** COMPARE HELPERS *******************//

		bool ValueGreaterComparer<T>(Achievement achievement, T val) where T: IComparable {
			if(!achievement.wasAchieved) { // check only if not yet achieved
				// Unboxing requires the parameter to be exactly of type T; a different boxed type
				// throws InvalidCastException.
				T param = (T)achievement.completionConditionParameter;
                if(val.CompareTo(param) >= 0) { // equal (like fails=0 when player has no fails on current level) or greater with param
					// The flag lives on the Achievement object in this manager's list, so every
					// later event skips this entry.
					achievement.wasAchieved = true;
                    RegisterAchievement(achievement);
                    return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same flow as ValueGreaterComparer, but CompareTo must return zero.
		/// </summary>
		bool ValueEqualComparer<T>(Achievement achievement, T val) where T: IComparable {
			if(!achievement.wasAchieved) { // check only if not yet achieved
				T param = (T)achievement.completionConditionParameter;
                if(val.CompareTo(param) == 0) {
					achievement.wasAchieved = true;
                    RegisterAchievement(achievement);
                    return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Mirror of the greater comparer: achieved when the value is at or below the parameter.
        /// </summary>
        bool ValueLesserComparer<T>(Achievement achievement, T val) where T: IComparable {
            if(!achievement.wasAchieved) { // check only if not yet achieved
                T param = (T)achievement.completionConditionParameter;
                if(val.CompareTo(param) <= 0) {
                    achievement.wasAchieved = true;
                    RegisterAchievement(achievement);
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Both bounds are inclusive: with {100, 500}, 500 qualifies and 501 does not.
		/// </summary>
		bool ValueInRangeComparer<T>(Achievement achievement, T val) where T: IComparable {
			if(!achievement.wasAchieved) { // check only if not yet achieved
				// The parameter must unbox to T[] with at least two elements, min first.
				T[] param = (T[])achievement.completionConditionParameter;
				T min = param[0];
				T max = param[1];

				if(val.CompareTo(min) >= 0 && val.CompareTo(max) <= 0) {
					achievement.wasAchieved = true;
                    RegisterAchievement(achievement);
                    return true;
				}
			}
			return false;
		}

    /// <summary>
    /// Completion is reported as 100 percent progress.
    /// </summary>
    private void RegisterAchievement(Achievement achievement) {
    	RegisterAchievement(achievement, 100);
	}

	/// <summary>
	/// Every check reports through here, so once the plugin reports an ID as reached, further
	/// progress for it is not sent.
	/// </summary>
	private void RegisterAchievement(Achievement achievement, float progress) {
        if(!PluginManager.IsAchievementReached(achievement.GetAchievementID()))
            PluginManager.ReportAchievement(achievement.GetAchievementID(), progress);
    }
    public static void ShowAchievements() {
        PluginManager.ShowAchievements();
    }

    /// <summary>
    /// Sends the percentage as given, without the reached check RegisterAchievement makes.
    /// </summary>
    public static void ReportAchievement(string achievementID, float percent) {
		PluginManager.ReportAchievement(achievementID, percent);
		}
        /// <summary>
        /// Runs every check in list order against the current statistics data; the returned
        /// booleans are ignored, since effects come through plugin reports and wasAchieved.
        /// </summary>
        void HandleStatisticsManagerInstanceLevelStatsRegistered() {
            foreach (Achievement achievement in achievements) {
                achievement.completionCheck(achievement, StatisticsManager.Instance.Data);
            }
        }
	}
}
