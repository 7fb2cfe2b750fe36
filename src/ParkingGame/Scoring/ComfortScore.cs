/*
 * Turns the ComfortPoints total into the result of a comfort level. On success, the final score is
 * the current points truncated to an int, and the stars depend on where that total lies between
 * minPoints and maxPoints. Any other result gives a score and star count of 0. ScoredTime records
 * GameManager's elapsed time with no penalty time added.
 */
using UnityEngine;
using ParkingGame.DataManagement;
using ParkingGame.Gameplay;

namespace ParkingGame.Scoring {
    public class ComfortScore : IScore {

        public int finalScore { get; set; }
        public bool isFirst { get; set; }
        public bool isHighscore { get; set; }

        public bool AllStars {
            get { return StarCount == 3; }
        }

        public int StarCount { get; set; }

        public float ScoredTime { get; set; }

        public void CalculatePoints() {
            ScoredTime = GameManager.Instance.ElapsedTime;

            if (GameManager.Instance.GameResult == GameResult.Success) {
                finalScore = CalculateTimeScore();

                StarCount = CalculateStarsCount();
            }
            else {
                finalScore = 0;
                StarCount = 0;
            }
        }

        public int CalculateStarsCount() {
            // Bands are measured from minPoints. With min 0 and max 1000: 800 or more gives 3
            // stars, 500 to 799 gives 2, anything above the minimum gives 1, and exactly the
            // minimum gives 0. For example, 650 gives 2.
            float possibleRange = (ComfortPoints.Instance.maxPoints - ComfortPoints.Instance.minPoints);
            float failPoints = ComfortPoints.Instance.minPoints;
            float currentRange = ComfortPoints.Instance.currentPoints - ComfortPoints.Instance.minPoints;

            if (currentRange >= 0.8f * possibleRange) {
                return 3;
            }
            else if (currentRange >= 0.5f * possibleRange) {
                return 2;
            }
            else if (ComfortPoints.Instance.currentPoints > failPoints) {
                return 1;
            }
            return 0;
        }

        public float CalculateStarsLimit() {
            float possibleRange = (ComfortPoints.Instance.maxPoints - ComfortPoints.Instance.minPoints);
            float currentRange = ComfortPoints.Instance.currentPoints - ComfortPoints.Instance.minPoints;

            // Returns 1 once the total reaches the three-star band, that is, 80% of the range
            // above minPoints.
            if (currentRange >= 0.8f * possibleRange) {
                return 1;
            }
            else if (currentRange >= 0.5f * possibleRange) {
                return (currentRange - 0.8f * possibleRange) / (0.8f * possibleRange);
            }
            return (currentRange - 0.5f * possibleRange) / (0.5f * possibleRange);
        }

        public int CalculateTimeScore() {
            Debug.Log((int)ComfortPoints.Instance.currentPoints);
            // The cast truncates, so 649.9 points give a score of 649.
            return (int)ComfortPoints.Instance.currentPoints;
        }
    }
}
