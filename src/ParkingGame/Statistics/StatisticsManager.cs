/*
 * Records gameplay statistics across runs and saves them. Init loads the saved data and hooks
 * GameManager.InstanceInit, so each new GameManager feeds vehicle loads, run starts and run ends
 * into the handlers here. A start resets the collision count, picks the level and vehicle entries,
 * and launches a per-frame coroutine that adds up driven distance. Collisions count only while the
 * game is started. At the finish the level entry, the history and the totals are updated, the file
 * is saved, and then LevelStatsRegistered fires.
 */
using System;
using System.Collections;
using System.Linq;
using ParkingGame.Achievements;
using ParkingGame.DataManagement;
using ParkingGame.Gameplay;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

namespace ParkingGame.Statistics
{
    /// <summary>
    /// Keeps the player's statistics, saved in "Statistics/Statistics" under the data path. Each
    /// GameManager's runs are followed: the distance the vehicle drives forwards and in reverse, its
    /// collisions, and at the end of the run the level history, the level's and the totals' stats;
    /// then LevelStatsRegistered lets the achievements check them.
    /// </summary>
    public class StatisticsManager : DocsDataManager
    {
        /// <summary>
        /// Created on first access to Instance. Data stays null until Init runs.
        /// </summary>
        private static StatisticsManager instance;

        private readonly string directory = "Statistics/";
        private readonly string fileName = "Statistics";

        private AchievementManager achievementManager;
        /// <summary>
        /// Collisions in the current run. It is reset when a run starts and again after the run is
        /// recorded.
        /// </summary>
        private int runCollisions;

        public static StatisticsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StatisticsManager();
                }
                return instance;
            }
        }

        public StatisticsData Data { get; private set; }

        /// <summary>
        /// Raised when a finished run is in the statistics.
        /// </summary>
        public event Action LevelStatsRegistered;

        private void OnLevelStatsRegistered()
        {
            if (LevelStatsRegistered != null)
            {
                LevelStatsRegistered();
            }
        }

        /// <summary>
        /// Loads the saved statistics; a first start begins with empty ones. From then on the runs
        /// of every GameManager are recorded, and the achievements follow the statistics.
        /// </summary>
        public void Init()
        {
            Data = LoadData<StatisticsData>(directory + fileName);
            if (Data == null)
            {
                Data = new StatisticsData();
            }

            if (achievementManager == null)
            {
                achievementManager = new AchievementManager();
            }
            // Removing the handler before adding it keeps a single subscription when Init runs
            // more than once.
            GameManager.InstanceInit -= HandleGameManagerInstanceInit;
            GameManager.InstanceInit += HandleGameManagerInstanceInit;
        }

        /// <summary>
        /// Runs for every GameManager instance that raises InstanceInit, so each new instance gets
        /// these three handlers.
        /// </summary>
        private void HandleGameManagerInstanceInit()
        {
            GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
            GameManager.Instance.GameStarted += HandleGameStarted;
            GameManager.Instance.GameFinished += HandleGameFinished;
        }

        private void HandleVehicleLoaded()
        {
            if (GameManager.Instance.Vehicle != null)
            {
                GameManager.Instance.Vehicle.VehicleCollision += HandleVehicleCollision;
            }
        }

        private void HandleGameStarted()
        {
            runCollisions = 0;
            // This must come before the coroutine starts, because FollowVehicle writes into
            // Data.currentCarStats, and this call selects that entry for the loaded vehicle type.
            SetCurrentStats();
            GameManager.Instance.StartCoroutine(FollowVehicle(GameManager.Instance.Vehicle));
        }

        private void HandleVehicleCollision(Collision collision)
        {
            if (GameManager.Instance.IsGameStarted)
            {
                runCollisions++;
                // DistanceClean is the distance driven since the last collision, so a hit sets it
                // back to zero.
                Data.currentCarStats.DistanceClean = 0f;
            }
        }

        /// <summary>
        /// Adds the way the vehicle moves each frame of the run to its vehicle type's distances:
        /// forwards or in reverse, by the way it faces.
        /// </summary>
        private IEnumerator FollowVehicle(Vehicle vehicle)
        {
            // Read before the first yield, so the first step measured starts from where the car
            // stood when the run began.
            Vector3 lastPosition = vehicle.transform.position;
            while (true)
            {
                yield return null;
                // Stops on the first frame after the vehicle is destroyed or the run ends. That
                // frame's step is not counted.
                if (vehicle == null || !GameManager.Instance.IsGameStarted)
                {
                    yield break;
                }

                Vector3 moved = vehicle.transform.position - lastPosition;
                lastPosition = vehicle.transform.position;
                // Direction comes from the step measured against the car's facing. With forward
                // (0,0,1), a step of (0,0,-0.5) gives a dot of -0.5, so 0.5 goes to
                // DistanceReverse. A purely sideways step (dot 0) counts as forward.
                if (Vector3.Dot(moved, vehicle.transform.forward) < 0f)
                {
                    Data.currentCarStats.DistanceReverse += moved.magnitude;
                }
                else
                {
                    Data.currentCarStats.Distance += moved.magnitude;
                }
                Data.currentCarStats.DistanceClean += moved.magnitude;
            }
        }

        private void SetCurrentStats()
        {
            LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
            // Joins mode, difficulty, vehicle type and level name with slashes, so the same level
            // played with another vehicle or difficulty gets its own entry.
            string level = settings.GameMode + "/" + settings.GameDifficulty + "/" + settings.VehicleType + "/" + settings.LevelName;
            // TryGetValue writes straight into the current-stats field. On a miss, one new object
            // goes into both the dictionary and the field, so later writes through either reach
            // the same entry.
            if (!Data.levelStats.TryGetValue(level, out Data.currentLevelStats))
            {
                Data.currentLevelStats = Data.levelStats[level] = new StatisticsData.LevelStats();
            }
            // Car stats are keyed by vehicle type alone and are shared by every level driven with
            // that vehicle.
            if (!Data.carStats.TryGetValue(settings.VehicleType, out Data.currentCarStats))
            {
                Data.currentCarStats = Data.carStats[settings.VehicleType] = new StatisticsData.CarStats();
            }
        }

        /// <summary>
        /// Records the finished run and saves the statistics.
        /// </summary>
        private void HandleGameFinished()
        {
            GameManager game = GameManager.Instance;
            IScore score = game.Score;
            LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
            // Picks the entries again from the settings loaded at the finish, so the results below
            // go to those entries.
            SetCurrentStats();

            if (game.GameResult == GameResult.Failed)
            {
                Data.currentLevelStats.FailsCount++;
            }
            else
            {
                // Keeps the best star count ever reached: a 1-star run after a 3-star one leaves
                // 3.
                Data.currentLevelStats.StarCount = Mathf.Max(Data.currentLevelStats.StarCount, score.StarCount);
                // Once golden, a level stays golden because of the |=. A BestTime of 0 or less
                // never earns it; with a BestTime of 30, a ScoredTime of 29.5 or 30 does.
                Data.currentLevelStats.Golden |= game.BestTime > 0f && score.ScoredTime <= game.BestTime;
            }

            // Adds one history entry per finished run, failed runs included.
            Data.LevelHistory.Add(new LevelHistoryData
            {
                LevelName = settings.LevelName,
                GameMode = settings.GameMode,
                GameDifficulty = settings.GameDifficulty,
                Vehicle = settings.VehicleType,
                Score = score.finalScore,
                StarCount = score.StarCount,
                WasHighscore = score.isHighscore,
                PlayedFirstTime = score.isFirst
            });

            StatisticsData.GameStats total = Data.GameStatTotal;
            // Only 3-star and 2-star runs are tallied; runs with 0 or 1 star add to neither count.
            if (score.StarCount == 3)
            {
                total.runs3Stars++;
            }
            else if (score.StarCount == 2)
            {
                total.runs2Stars++;
            }
            total.Collisions += runCollisions;
            // Holds the highest collision count of any single run so far.
            Data.maxConsecutiveHits = Mathf.Max(Data.maxConsecutiveHits, runCollisions);
            runCollisions = 0;
            // These totals are recounted from every level entry at each finish rather than
            // incremented, so they match the dictionary as it stands.
            total.levelsMin1Stars = Data.levelStats.Values.Count(x => x.StarCount >= 1);
            total.levels3Stars = Data.levelStats.Values.Count(x => x.StarCount == 3);
            total.levelsGolden = Data.levelStats.Values.Count(x => x.Golden);
            total.starCount = Data.levelStats.Values.Sum(x => x.StarCount);
            total.totalModeScore = game.CurrentModeScoreData.Sum(x => x.ScoreBest);

            // The directory is created before saving, and the event fires only after the save, so
            // listeners see what is stored.
            IOUtils.CreateDirectoryInDataPath(directory);
            SaveData(directory + fileName, Data);
            OnLevelStatsRegistered();
        }
    }
}
