using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Scoring
{
    /// <summary>
    /// Counts the drift points of the run: while the level is played, every metre the vehicle slides
    /// sideways faster than minDriftSpeed earns pointsPerMetre. Each run starts from zero.
    /// </summary>
    public class PointsManager : MonoBehaviour
    {
        private static PointsManager instance;

        /// <summary>
        /// The scene's PointsManager; one is made in the scene when there is none.
        /// </summary>
        public static PointsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PointsManager>();
                    if (instance == null)
                    {
                        instance = new GameObject("PointsManager").AddComponent<PointsManager>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Sideways speed, in metres a second, from which a slide counts as a drift.
        /// </summary>
        public float minDriftSpeed = 2f;
        public float pointsPerMetre = 100f;

        private float totalPoints;
        private GameManager gameManager;

        private void Start()
        {
            gameManager = GameManager.Instance;
            if (gameManager != null)
            {
                gameManager.GameStarted += HandleGameStarted;
            }
        }

        private void OnDestroy()
        {
            if (gameManager != null)
            {
                gameManager.GameStarted -= HandleGameStarted;
            }
        }

        private void HandleGameStarted()
        {
            totalPoints = 0f;
        }

        private void FixedUpdate()
        {
            if (gameManager == null || gameManager.GameState != GameState.Playing || gameManager.IsPaused || gameManager.Vehicle == null)
                return;

            Vehicle vehicle = gameManager.Vehicle;
            float sidewaysSpeed = Mathf.Abs(Vector3.Dot(vehicle.Rigidbody.velocity, vehicle.transform.right));
            if (sidewaysSpeed > minDriftSpeed)
            {
                totalPoints += sidewaysSpeed * Time.deltaTime * pointsPerMetre;
            }
        }

        public float GetTotalPoints()
        {
            return totalPoints;
        }
    }
}
