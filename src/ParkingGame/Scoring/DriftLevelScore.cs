/*
 * Scores a drift level from the PointsManager total, rounded to an int. On success, the stars come
 * from thresholds at TimeScoreMax and at half of it; on any other result, the score and stars are
 * 0. ScoredTime includes the penalty time.
 */
using ParkingGame.DataManagement;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Scoring {
    public class DriftLevelScore : IScore {

        public int finalScore { get; set; }
        public bool isHighscore { get; set; }
        public bool isFirst { get; set; }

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
        /// In the two-star band, returns the progress toward three stars: with TimeScoreMax 5000,
        /// 3000 gives (3000-2500)/2500 = 0.2. Below that band it returns timeScore/2500, so 1000
        /// gives 0.4. At 5000 or more it returns the excess as a fraction of 5000, so 6000 gives
        /// 0.2.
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

        /// <summary>
        /// With TimeScoreMax 5000: 5000 or more gives 3 stars, 2500 to 4999 gives 2, and anything
        /// lower gives 1, including 0 or a negative total.
        /// </summary>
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

        public int CalculateTimeScore() {
            // Mathf.RoundToInt rounds exact halves to the even integer, so 2.5 becomes 2 and 3.5
            // becomes 4.
            return Mathf.RoundToInt(PointsManager.Instance.GetTotalPoints());
        }
    }
}
