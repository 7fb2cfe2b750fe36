/*
 * Loads, caches, patches and saves level score records, with one file per game mode and difficulty
 * under "Scores/". Each ScoresData holds one vehicle-keyed dictionary per level, in level-list
 * order. LoadModeScoresRaw creates a file with its starting unlocks when the saved data is missing
 * or empty, grows it when the level list has become longer, and caches the result; later reads,
 * saves and unlocks work on that same cached object. Public methods read or write one vehicle's
 * view through ScoreRules, or unlock levels and raise LevelUnlocked or AllLevelsUnlocked.
 * ClearScoresCache makes the next access reread the files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParkingGame.DataManagement;
using ParkingGame.Levels;
using ParkingGame.GameConfiguration;

namespace ParkingGame.Scoring {
    public class LevelScoreDataManager : DocsDataManager {
        /// <summary>
        /// Vehicle type is not part of the key because one ScoresData holds the entries for every
        /// vehicle. Default struct equality compares both fields.
        /// </summary>
        public struct ScoreCacheKey {
            public GameMode gameMode;
            public GameDifficulty gameDifficulty;

            public ScoreCacheKey(GameMode gameMode, GameDifficulty gameDifficulty) {
                this.gameMode = gameMode;
                this.gameDifficulty = gameDifficulty;
            }
        }

        /// <summary>
        /// Invoked by ClearScoresCache after the cache is emptied, so listeners can read the scores
        /// again.
        /// </summary>
        public Action ScoreReloadHandler;

        private static LevelScoreDataManager instance;

        /// <summary>
        /// Created with new on first access and reused after that.
        /// </summary>
        public static LevelScoreDataManager Instance {
            get {
                if (instance == null) {
                    instance = new LevelScoreDataManager();
                }
                return instance;
            }
        }

        private readonly string scorePath = "Scores/";

        private Dictionary<ScoreCacheKey, ScoresData> scoresCache = new Dictionary<ScoreCacheKey, ScoresData>();

        /// <summary>
        /// Enum values are appended by name, so renaming a mode or difficulty member changes the
        /// path, and a file saved under the old name is no longer read.
        /// </summary>
        private string CreateScoreFilePath(GameMode gameMode, GameDifficulty gameDifficulty) {
            return scorePath + gameMode + "_" + gameDifficulty;
        }

        public void ClearScoresCache() {
            scoresCache.Clear();

            if(ScoreReloadHandler != null) {
            	ScoreReloadHandler();
            }
        }

        /// <summary>
        /// Only the first access for a mode and difficulty touches the disk. Every later access
        /// gets the same cached object until ClearScoresCache runs.
        /// </summary>
        private ScoresData LoadModeScoresRaw(GameMode gameMode, GameDifficulty gameDifficulty) {
            ScoresData modeScores = null;
            ScoreCacheKey cacheKey = new ScoreCacheKey(gameMode, gameDifficulty);

            if (!scoresCache.TryGetValue(cacheKey, out modeScores)) {
                IOUtils.CreateDirectoryInDataPath(scorePath);
                modeScores = LoadData<ScoresData>(CreateScoreFilePath(gameMode, gameDifficulty));

                // A missing file or an empty level list is replaced by fresh defaults, which are
                // saved at once. Any other data is padded to the current level count, which relies
                // on the list holding at least one level.
                if (modeScores == null || modeScores.ModeScores.Count == 0) {
                    modeScores = InitModeScoreData(gameMode, gameDifficulty);
                }
                else {
                    modeScores = MatchScoresWithLevelCount(modeScores, gameMode, gameDifficulty);
                }

                // Created and loaded data are both cached, so changes made through unlock methods
                // or ScoreRules are made to this shared object.
                scoresCache[cacheKey] = modeScores;
            }

            return modeScores;
        }

        public List<LevelScoreData> LoadModeScores(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType) {
            // Returns only the given vehicle's slice of the mode data, extracted by ScoreRules.
            return ScoreRules.ExtractScores(vehicleType, LoadModeScoresRaw(gameMode, gameDifficulty));
        }

        public void SaveModeScores(List<LevelScoreData> scoreList, GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType) {
            ScoresData modeScores;

            ScoreCacheKey cacheKey = new ScoreCacheKey(gameMode, gameDifficulty);
            // When the cache has no entry, the saved scores are loaded first, so the other levels
            // and vehicles keep their stored progress.
            if (scoresCache.TryGetValue(cacheKey, out modeScores)) {
                ScoreRules.ApplyScores(vehicleType, scoreList, ref modeScores);
            }
            else {
                Debug.Log("<<<<>>>> NOT FOUND IN CACHE");
                modeScores = LoadModeScoresRaw(gameMode, gameDifficulty);
                ScoreRules.ApplyScores(vehicleType, scoreList, ref modeScores);
            }

            // Writes the whole mode file, including entries for other vehicles and levels.
            SaveModeScores(modeScores, gameMode, gameDifficulty);
        }

        private void SaveModeScores(ScoresData modeScores, GameMode gameMode, GameDifficulty gameDifficulty) {
            SaveData<ScoresData>(CreateScoreFilePath(gameMode, gameDifficulty), modeScores);
        }

        /// <summary>
        /// Builds one empty dictionary per level and unlocks the first levelUnlocksCount levels for
        /// every vehicle type, then saves. For example, an unlock interval of 3 unlocks levels 0, 1
        /// and 2. A missing parameter, or a value of 0 or less, falls back to 1. The stored value
        /// must be a boxed int for the cast to succeed.
        /// </summary>
        private ScoresData InitModeScoreData(GameMode gameMode, GameDifficulty gameDifficulty) {
            ScoresData modeScores = new ScoresData();

            string[] levels = LevelDataManager.Instance.GetLevelList(gameMode);

            List<Dictionary<VehicleType, LevelScoreData>> scoreList = new List<Dictionary<VehicleType, LevelScoreData>>();

            for (int i = 0; i < levels.Length; i++) {
                scoreList.Add(new Dictionary<VehicleType, LevelScoreData>());
            }

            int levelUnlocksCount = 1;

            object levelUnlocksCountObj;
            if(GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, SimpleConfigurationParameters.LevelUnlockInterval, out levelUnlocksCountObj)) {
            	levelUnlocksCount = (int)levelUnlocksCountObj;

            	if(levelUnlocksCount <= 0) {
            		levelUnlocksCount = 1;
            	}
            }

            // A mode with no levels gets no unlocks and saves an empty list, so it is built again
            // on each load that misses the cache.
            if (scoreList.Count > 0) {
                foreach(VehicleType vehicleType in System.Enum.GetValues(typeof(VehicleType))) {
                    for(int levelIndex = 0; levelIndex < levelUnlocksCount; ++levelIndex) {
                        LevelScoreData levelScoreData = new LevelScoreData();
                        levelScoreData.LevelState = LevelState.Unlocked;
                        scoreList[levelIndex][vehicleType] = levelScoreData;
                    }
                }
            }
            modeScores.ModeScores = scoreList;

            SaveModeScores(modeScores, gameMode, gameDifficulty);

            return modeScores;
        }

        /// <summary>
        /// Only ever adds levels; saved entries beyond a shorter level list are kept. Each vehicle
        /// whose last saved level has at least one star gets the first new level unlocked. For
        /// example, 5 saved levels and 7 listed levels add two empty entries, and a starred vehicle
        /// on index 4 gets index 5 unlocked while index 6 stays without an entry.
        /// </summary>
        private ScoresData MatchScoresWithLevelCount(ScoresData scores, GameMode mode, GameDifficulty difficulty) {
            string[] levels = LevelDataManager.Instance.GetLevelList(mode);

            if (levels.Length > scores.ModeScores.Count) {
                int pos = scores.ModeScores.Count;
                for (int i = scores.ModeScores.Count; i < levels.Length; i++) {
                    scores.ModeScores.Add(new Dictionary<VehicleType, LevelScoreData>());
                }

                Dictionary<VehicleType, LevelScoreData> lastList = scores.ModeScores[pos-1];
                foreach(VehicleType drive in lastList.Keys) {
                    LevelScoreData lastLevel = lastList[drive];
                    if (lastLevel!=null && lastLevel.StarCount > 0) {
                        LevelScoreData firstLevel = new LevelScoreData();
                        firstLevel.LevelState = LevelState.Unlocked;
                        scores.ModeScores[pos][drive] = firstLevel;
                    }

                    SaveModeScores(scores, mode, difficulty);
                }
            }
            return scores;
        }

        /// <summary>
        /// Loads every mode and difficulty, creating files where needed, and gives every level an
        /// entry for every vehicle type. Only Locked states change to Unlocked; other states and
        /// stored stars stay as they are. Each file is saved, and AllLevelsUnlocked is raised once
        /// at the end.
        /// </summary>
        public void UnlockAllLevels() {
            foreach(GameMode gameMode in System.Enum.GetValues(typeof(GameMode))) {
                foreach(GameDifficulty gameDifficulty in System.Enum.GetValues(typeof(GameDifficulty))) {
                    ScoresData scoresData = LoadModeScoresRaw(gameMode, gameDifficulty);

                    List<Dictionary<VehicleType, LevelScoreData>> scoreList = scoresData.ModeScores;
                    // Saved data can have a null level list; it is skipped but still saved.
                    if (scoreList != null) {
                        foreach (Dictionary<VehicleType, LevelScoreData> levelScores in scoreList) {
                            foreach (VehicleType vehicleType in Enum.GetValues(typeof(VehicleType))) {
                                LevelScoreData data;
                                if (!levelScores.TryGetValue(vehicleType, out data)) {
                                    data = new LevelScoreData();
                                    levelScores[vehicleType] = data;
                                }

                                if(data.LevelState == LevelState.Locked) {
                                    data.LevelState = LevelState.Unlocked;
                                }
                            }
                        }
                    }

                    SaveModeScores(scoresData, gameMode, gameDifficulty);
                }
            }

            OnAllLevelsUnlocked();
        }

        /// <summary>
        /// An index outside the level list does nothing and raises no event. Otherwise, the level
        /// is unlocked for every vehicle that ScoreRules groups with the given one, even if its
        /// state was something other than Locked. The event carries the vehicle type that was
        /// requested.
        /// </summary>
        public void UnlockLevel(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, int levelIndex) {
            ScoresData scoresData = LoadModeScoresRaw(gameMode, gameDifficulty);

            List<Dictionary<VehicleType, LevelScoreData>> scoreList = scoresData.ModeScores;

            if(levelIndex >= 0 && levelIndex < scoreList.Count) {
                VehicleType[] vehiclesForLevelUnlock = ScoreRules.GetVehiclesForLevelUnlock(vehicleType);

                foreach (VehicleType vehicle in vehiclesForLevelUnlock) {
                    LevelScoreData data;
                    if (!scoreList[levelIndex].TryGetValue(vehicle, out data)) {
                        data = new LevelScoreData();
                        scoreList[levelIndex][vehicle] = data;
                    }

                    data.LevelState = LevelState.Unlocked;
                }

                SaveModeScores(scoresData, gameMode, gameDifficulty);

                OnLevelUnlocked(gameMode, gameDifficulty, vehicleType, levelIndex);
            }
        }

        /// <summary>
        /// For each mode with level configs, the configs are sorted by level name, and a level is
        /// unlocked when the config at the same index uses the given vehicle type. Every mode and
        /// difficulty file is saved whether or not anything changed, and AllLevelsUnlocked is
        /// raised once.
        /// </summary>
        public void UnlockLevelsWithVehicleType(VehicleType vehicleType) {
            foreach(GameMode gameMode in System.Enum.GetValues(typeof(GameMode))) {
                foreach(GameDifficulty gameDifficulty in System.Enum.GetValues(typeof(GameDifficulty))) {
                    ScoresData scoresData = LoadModeScoresRaw(gameMode, gameDifficulty);

                    List<Dictionary<VehicleType, LevelScoreData>> scoreList = scoresData.ModeScores;

                    GameModeConfig modeConfig;
                    if(scoreList != null && GameConfigDataManager.Instance.Config.ModeConfigs.TryGetValue(gameMode, out modeConfig) && modeConfig.LevelsConfig != null && modeConfig.LevelsConfig.Count > 0) {
                        //order level names
                        List<KeyValuePair<string, ModeLevelConfig>> orderedLevelConfigs = new List<KeyValuePair<string, ModeLevelConfig>>(modeConfig.LevelsConfig);
                        orderedLevelConfigs.Sort((x, y) => {
                            // string.CompareTo uses culture-sensitive comparison, so names sort
                            // character by character: "Level10" comes before "Level2".
                            return x.Key.CompareTo(y.Key);
                        });

                        KeyValuePair<string, ModeLevelConfig>[] orderedLevelConfigsArr = orderedLevelConfigs.ToArray();

                        for(int levelIndex = 0; levelIndex < orderedLevelConfigsArr.Length; ++levelIndex) {
                            if(orderedLevelConfigsArr[levelIndex].Value.VehicleType == vehicleType) {
                                LevelScoreData currentLevelData;
                                // The level's entry for this vehicle type is used. Levels are
                                // matched to configs by sorting on level name, so the level list
                                // must follow the same order.
                                if(scoreList[levelIndex].ContainsKey(vehicleType)) {
                                   currentLevelData = scoreList[levelIndex][vehicleType];
                                }
                                else {
                                    currentLevelData = new LevelScoreData();
                                    scoreList[levelIndex][vehicleType] = currentLevelData;
                                }

                                if(currentLevelData.LevelState == LevelState.Locked) {
                                    currentLevelData.LevelState = LevelState.Unlocked;
                                }
                            }
                        }
                    }

                    SaveModeScores(scoresData, gameMode, gameDifficulty);
                }
            }

            OnAllLevelsUnlocked();
        }


        /// <summary>
        /// Raised only by UnlockLevel, after the file has been saved.
        /// </summary>
        public event Action<GameMode, GameDifficulty, VehicleType, int> LevelUnlocked;

        private void OnLevelUnlocked(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, int levelIndex) {
            if(LevelUnlocked != null) {
                LevelUnlocked(gameMode, gameDifficulty, vehicleType, levelIndex);
            }
        }

        /// <summary>
        /// Raised by UnlockAllLevels and UnlockLevelsWithVehicleType after all files have been
        /// saved.
        /// </summary>
        public event Action AllLevelsUnlocked;

        private void OnAllLevelsUnlocked() {
            if(AllLevelsUnlocked != null) {
                AllLevelsUnlocked();
            }
        }
    }
}
