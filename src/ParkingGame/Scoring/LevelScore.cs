/*
 * Scores a timed level by how close the run comes to GameManager.BestTime. The score is
 * TimeScoreMax scaled by best time divided by the run's time plus penalty time, so matching the
 * best time gives TimeScoreMax, a slower run gives less and a faster run gives more. The star
 * thresholds match the drift score, and a result other than success gives a score and star count
 * of 0.
 */
using ParkingGame.DataManagement;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Scoring {
    public class LevelScore : IScore {

        public static float pointMultiplier = 100f;

        public int finalScore { get; set; }
        public bool isHighscore { get; set; }
        public bool isFirst { get; set; }
        public bool isGold;

        public bool AllStars {
            get { return StarCount == 3; }
        }

        public int StarCount { get; set; }

        public float ScoredTime {
            get;
            private set;
        }

        public void CalculatePoints() {
            ScoredTime = GameManager.Instance.ElapsedTime + GameManager.Instance.PenaltyTime;

            if (GameManager.Instance.GameResult == GameResult.Success) {
                finalScore = CalculateTimeScore();

                StarCount = CalculateStarsCount();
            }
            else {
                finalScore = 0;
                StarCount = 0;
            }
        }

        /// <summary>
        /// The int score is divided by float thresholds, so these are float divisions. For example,
        /// a score of 1000 gives 1000/2500 = 0.4.
        /// </summary>
        public float CalculateStarsLimit() {
            int timeScore = CalculateTimeScore();

            float three = LevelScoreValues.TimeScoreMax;
            float two = LevelScoreValues.TimeScoreMax * 0.5f;
			
			if (timeScore >= three) {
				return (timeScore - three) / three;
			}
			else if (timeScore >= two) {
				return (timeScore - two) / (three - two);
			}
			
            return timeScore / two;
        }

        public int CalculateStarsCount() {
            int timeScore = CalculateTimeScore();

            float three = LevelScoreValues.TimeScoreMax;
            float two = LevelScoreValues.TimeScoreMax * 0.5f;
			
			if (timeScore >= three) {
				return 3;
			}
			else if (timeScore >= two) {
				return 2;
			}
			
            return 1;
        }

        /// <summary>
        /// With a best time of 60 and a current time of 120, the score is 5000 × 0.5 = 2500, which
        /// gives 2 stars. A current time of 0.05 or less is replaced by 0.1 in the divisor, so a
        /// best time of 60 gives 3,000,000.
        /// </summary>
        public int CalculateTimeScore() {
            float bestTime = GameManager.Instance.BestTime;
            float currentTime = GameManager.Instance.ElapsedTime + GameManager.Instance.PenaltyTime;
            float score = LevelScoreValues.TimeScoreMax;

            if (currentTime > 0.05f) {
                score *= bestTime / currentTime;
            }
            else {
                score *= bestTime / 0.1f;
            }
            return Mathf.RoundToInt(score);
        }
    }
}
