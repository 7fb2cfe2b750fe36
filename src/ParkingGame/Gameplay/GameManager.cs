using System;
using System.Collections;
using System.Collections.Generic;
using ParkingGame.GameConfiguration;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.VehicleSettings;
using Settings;
using UnityEngine;
using LevelSettings = Settings.LevelSettings;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// Runs the level in the game scene. It loads the level that GameSettings names (its elements from
    /// the level's data file, the vehicle of the level's type at the start), waits for the player to
    /// drive off, counts the time, ends the level when the vehicle is parked in the end area or
    /// crashes, scores the run and keeps the best. Scene singleton: Instance is null outside the game
    /// scene.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static readonly string vehiclePlacementTag = "TruckPlacement";
        private static readonly string trailerPlacementTag = "TrailerPlacement";

        public static GameManager Instance { get; private set; }

        /// <summary>
        /// Resources folder of the vehicles, one prefab per VehicleType.
        /// </summary>
        public string vehiclesPath = "Vehicles/";
        /// <summary>
        /// Resources folder of the level elements' art, one prefab per component name.
        /// </summary>
        public string levelElementsPath = "LevelElements/";
        /// <summary>
        /// How far the vehicle moves from its start before the run starts.
        /// </summary>
        public float startDistance = 0.1f;
        public float waitTimeAfterCrash = 1f;
        /// <summary>
        /// Seconds added to the run for a crash when the game config does not end the level at a crash.
        /// </summary>
        public float crashPenaltyTime = 5f;
        /// <summary>
        /// Seconds between the checks of whether the vehicle in the end area is parked.
        /// </summary>
        public float parkingCheckInterval = 1f;

        private GameState gameState = GameState.Loading;
        private GameObject levelRoot;
        private GameObject vehicleObject;
        private readonly List<LevelElement> levelElements = new List<LevelElement>();
        private TransformValue vehicleStart;
        private Vector3[] trailerStartPositions;
        private Quaternion[] trailerStartRotations;
        private bool vehiclePlacementRequired;
        private bool trailerPlacementRequired;
        private bool vehiclePlaced;
        private readonly List<int> placedTrailers = new List<int>();
        private float timeLimit;
        private Coroutine crashHandling;
        private CrashHandling.CrashContext crashContext;

        public GameState GameState
        {
            get { return gameState; }
        }

        public bool IsLevelLoaded { get; private set; }

        /// <summary>
        /// True while the run is played: after the vehicle drove off and until the level ends.
        /// </summary>
        public bool IsGameStarted
        {
            get { return gameState == GameState.Playing; }
        }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// Seconds the run has been played.
        /// </summary>
        public float ElapsedTime { get; private set; }

        /// <summary>
        /// Seconds added to the run for crashes.
        /// </summary>
        public float PenaltyTime { get; private set; }

        /// <summary>
        /// The level's time to beat, from its data file.
        /// </summary>
        public float BestTime { get; private set; }

        /// <summary>
        /// The loaded level's place in its mode's level list.
        /// </summary>
        public int LevelIndex { get; private set; }

        public Vehicle Vehicle { get; private set; }

        public Trailer[] Trailers { get; private set; }

        /// <summary>
        /// The score of the last finished run.
        /// </summary>
        public IScore Score { get; private set; }

        public GameResult GameResult { get; private set; }

        /// <summary>
        /// Whether the level after the finished one is unlocked.
        /// </summary>
        public bool NextUnlocked { get; private set; }

        /// <summary>
        /// The saved scores of the loaded mode, difficulty and vehicle, one a level.
        /// </summary>
        public List<LevelScoreData> CurrentModeScoreData { get; private set; }

        /// <summary>
        /// The saved score of the loaded level, or null for a level outside the mode's list.
        /// </summary>
        public LevelScoreData CurrentScoreData
        {
            get
            {
                if (CurrentModeScoreData == null || LevelIndex < 0 || LevelIndex >= CurrentModeScoreData.Count)
                    return null;
                return CurrentModeScoreData[LevelIndex];
            }
        }

        void Awake()
        {
            Instance = this;
            OnInstanceInit();
        }

        void Start()
        {
            // A rewind takes the run back to before a crash, so the crash no longer ends it.
            if (GameStateRecorder.Instance != null)
                GameStateRecorder.Instance.StateChanged += HandleRecorderStateChanged;
            LoadLevel();
        }

        private void HandleRecorderStateChanged(GameStateRecorder.RecorderState state)
        {
            if (state == GameStateRecorder.RecorderState.Rewinding)
                StopCrashHandling();
        }

        void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
            if (GameStateRecorder.Instance != null)
                GameStateRecorder.Instance.StateChanged -= HandleRecorderStateChanged;
            // Leaving the scene while paused must not stop the time of the next one.
            if (IsPaused)
                Time.timeScale = 1f;
        }

        void FixedUpdate()
        {
            // The run starts when the vehicle leaves its start, before the triggers of this step.
            if (gameState == GameState.WaitingForPlayer && !IsPaused && Vehicle != null
                && Vector3.Distance(Vehicle.transform.position, vehicleStart.Position) > startDistance)
            {
                SetGameState(GameState.Playing);
                OnGameStarted();
            }
        }

        void Update()
        {
            if (gameState != GameState.Playing || IsPaused)
                return;

            ElapsedTime += Time.deltaTime;

            // A level with a time to beat has a time limit of that many times the time to beat.
            if (timeLimit > 0f && ElapsedTime >= timeLimit)
            {
                TimeSettings timeSettings = GameConfigDataManager.Instance.Config.TimeSettings;
                if (timeSettings.TimeoutBehaviour == TimeoutBehaviour.Fail)
                    PlayEndGameAnimation(GameResult.Failed);
                else
                    timeLimit += timeSettings.ContinueTimeIncrease;
            }
        }

        #region Level

        /// <summary>
        /// Loads the level GameSettings names, in place of the loaded one.
        /// </summary>
        public void LoadLevel()
        {
            bool reload = IsLevelLoaded;
            IsLevelLoaded = false;
            SetGameState(GameState.Loading);
            OnLevelPreload();

            if (levelRoot != null)
                Destroy(levelRoot);
            if (vehicleObject != null)
                Destroy(vehicleObject);
            levelElements.Clear();

            GameSettings.Instance.loadedLevelSettings = new LevelSettings(GameSettings.Instance.levelSettings);
            LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
            LevelIndex = Array.IndexOf(LevelDataManager.Instance.GetLevelList(settings.GameMode), settings.LevelName);
            CurrentModeScoreData = LevelScoreDataManager.Instance.LoadModeScores(settings.GameMode, settings.GameDifficulty, settings.VehicleType);

            LevelData levelData = LevelDataManager.Instance.LoadLevelData(settings.GameMode, settings.LevelName);
            if (levelData == null)
            {
                Debug.LogWarning("GameManager: no level data for " + settings.GameMode + " " + settings.LevelName);
                levelData = new LevelData();
            }
            BestTime = levelData.BestTime;
            vehicleStart = levelData.Start;

            BuildLevel(levelData.Elements);
            SpawnVehicle(settings.VehicleType);
            VehicleSettingsManager.Instance.LoadVehicleSettings(settings.GameDifficulty, settings.VehicleType);
            ResetRun();

            IsLevelLoaded = true;
            if (reload)
                OnLevelDataReloaded();
            OnLevelLoaded();
            OnVehicleLoaded();
            CloseLoadingMenu();
        }

        /// <summary>
        /// Starts the loaded level again: the vehicle back at the start, every element as it was.
        /// </summary>
        public void RestartLevel()
        {
            ResetRun();
            foreach (LevelElement element in levelElements)
            {
                if (element != null)
                    element.ResetObjectState();
            }
            OnGameRestart();
            CloseLoadingMenu();
        }

        private void BuildLevel(List<LevelData.ElementData> elements)
        {
            levelRoot = new GameObject("Level");
            vehiclePlacementRequired = false;
            trailerPlacementRequired = false;
            foreach (LevelData.ElementData element in elements)
            {
                CreateElement(element, levelRoot.transform, false);
            }
        }

        private void CreateElement(LevelData.ElementData data, Transform parent, bool nested)
        {
            string name = string.IsNullOrEmpty(data.Component) ? "Zone" : data.Component;
            GameObject element = (GameObject)Instantiate(Resources.Load(levelElementsPath + name), parent);
            if (nested)
                element.transform.localPosition = data.Transform.Position;
            else
                element.transform.position = data.Transform.Position;
            element.transform.localRotation = Quaternion.Euler(data.Transform.Rotation);
            element.transform.localScale = data.Transform.Scale;

            if (!string.IsNullOrEmpty(data.Tag))
            {
                element.tag = data.Tag;
                vehiclePlacementRequired |= data.Tag == vehiclePlacementTag;
                trailerPlacementRequired |= data.Tag == trailerPlacementTag;
            }

            // Every element is a trigger zone the size of its scale.
            if (element.GetComponent<Collider>() == null)
                element.AddComponent<BoxCollider>().isTrigger = true;

            if (!string.IsNullOrEmpty(data.Component))
            {
                Type type = typeof(GameManager).Assembly.GetType(data.Component);
                if (type == null)
                {
                    Debug.LogWarning("GameManager: no element component " + data.Component);
                }
                else
                {
                    Component component = element.GetComponent(type);
                    if (component == null)
                        component = element.AddComponent(type);

                    LevelElement levelElement = component as LevelElement;
                    if (levelElement != null)
                    {
                        levelElement.LoadElement(data.Transform, ToElementParameters(data.Parameters));
                        levelElements.Add(levelElement);
                    }
                }
            }

            if (data.Nested != null)
            {
                foreach (LevelData.ElementData nestedElement in data.Nested)
                {
                    CreateElement(nestedElement, element.transform, true);
                }
            }
        }

        private static Dictionary<object, object> ToElementParameters(Dictionary<string, object> parameters)
        {
            if (parameters == null)
                return null;

            Dictionary<object, object> elementParameters = new Dictionary<object, object>();
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                elementParameters[parameter.Key] = parameter.Value;
            }
            return elementParameters;
        }

        private void SpawnVehicle(VehicleType vehicleType)
        {
            vehicleObject = (GameObject)Instantiate(Resources.Load(vehiclesPath + vehicleType), vehicleStart.Position, Quaternion.Euler(vehicleStart.Rotation));
            Vehicle = vehicleObject.GetComponentInChildren<Vehicle>();
            Trailers = vehicleObject.GetComponentsInChildren<Trailer>();

            trailerStartPositions = new Vector3[Trailers.Length];
            trailerStartRotations = new Quaternion[Trailers.Length];
            for (int i = 0; i < Trailers.Length; i++)
            {
                trailerStartPositions[i] = Trailers[i].transform.position;
                trailerStartRotations[i] = Trailers[i].transform.rotation;
                Trailers[i].EndGameTriggerEntered += HandleTrailerEndGameTriggerEntered;
                Trailers[i].EndGameTriggerExited += HandleTrailerEndGameTriggerExited;
            }

            if (Vehicle == null)
            {
                Debug.LogError("GameManager: the " + vehicleType + " vehicle has no Vehicle component");
                return;
            }
            Vehicle.EndGameTriggerEntered += HandleVehicleEndGameTriggerEntered;
            Vehicle.EndGameTriggerExited += HandleVehicleEndGameTriggerExited;
            Vehicle.VehicleCollision += HandleVehicleCollision;
        }

        /// <summary>
        /// A fresh run: the clock at zero, the vehicle and its trailers at the start, waiting for the
        /// player to drive off.
        /// </summary>
        private void ResetRun()
        {
            StopCrashHandling();
            ElapsedTime = 0f;
            PenaltyTime = 0f;
            Score = null;
            GameResult = GameResult.Success;
            NextUnlocked = false;
            // The time to beat as the difficulty and the more-time purchase set it.
            ParkingGame.Levels.LevelSettings levelSettings = new ParkingGame.Levels.LevelSettings { LevelName = GameSettings.Instance.loadedLevelSettings.LevelName, TargetTime = BestTime };
            levelSettings = LevelSettingsModifierManager.Instance.ModifySettings(levelSettings, GameSettings.Instance.loadedLevelSettings.GameDifficulty);
            timeLimit = levelSettings.TargetTime * GameConfigDataManager.Instance.Config.TimeSettings.TimeLimitMultiplier;

            vehiclePlaced = false;
            placedTrailers.Clear();
            if (Vehicle != null)
            {
                Vehicle.transform.position = vehicleStart.Position;
                Vehicle.transform.rotation = Quaternion.Euler(vehicleStart.Rotation);
                Vehicle.Rigidbody.velocity = Vector3.zero;
                Vehicle.Rigidbody.angularVelocity = Vector3.zero;
            }
            for (int i = 0; i < Trailers.Length; i++)
            {
                Trailers[i].transform.position = trailerStartPositions[i];
                Trailers[i].transform.rotation = trailerStartRotations[i];
                Trailers[i].Rigidbody.velocity = Vector3.zero;
                Trailers[i].Rigidbody.angularVelocity = Vector3.zero;
            }

            SetGameState(GameState.WaitingForPlayer);
            PauseLevel(false);
        }

        private void CloseLoadingMenu()
        {
            if (MenuManager.Instance != null)
                MenuManager.Instance.CloseMenu("Loading", false);
        }

        /// <summary>
        /// The name of the level after the given one of the mode. After the mode's last level it is the
        /// first level of the next mode in the game's mode order, and gameMode becomes that mode; after
        /// the last mode it is empty.
        /// </summary>
        public string GetNextLevelName(ref GameMode gameMode, int levelIndex)
        {
            string[] levels = LevelDataManager.Instance.GetLevelList(gameMode);
            if (levelIndex + 1 < levels.Length)
                return levels[levelIndex + 1];

            GameMode[] modeOrder = GameConfigDataManager.Instance.Config.GameModeOrder;
            int modePosition = Array.IndexOf(modeOrder, gameMode);
            if (modePosition >= 0 && modePosition + 1 < modeOrder.Length)
            {
                string[] nextModeLevels = LevelDataManager.Instance.GetLevelList(modeOrder[modePosition + 1]);
                if (nextModeLevels.Length > 0)
                {
                    gameMode = modeOrder[modePosition + 1];
                    return nextModeLevels[0];
                }
            }
            return string.Empty;
        }

        #endregion

        #region Pause

        /// <summary>
        /// A paused level stops the game time, the vehicle and the detached parts.
        /// </summary>
        public void PauseLevel(bool isPaused)
        {
            IsPaused = isPaused;
            Time.timeScale = isPaused ? 0f : 1f;

            foreach (DetachedPart part in FindObjectsOfType<DetachedPart>())
            {
                part.Pause(isPaused);
            }

            if (Vehicle != null)
            {
                if (isPaused)
                    Vehicle.StopEngine();
                else if (gameState != GameState.EndGameScreen)
                    Vehicle.StartEngine();
            }
        }

        #endregion

        #region End of the level

        /// <summary>
        /// Ends the run after waitSeconds. The end area ends it as a success once the vehicle (and each
        /// trailer) is parked; a crash or a mine ends it as failed, or only adds penalty time when the
        /// game config does not end the level at a crash. A crash cuts a running end-area wait short;
        /// otherwise the first ending goes.
        /// </summary>
        public void StartCrashHandlingProcess(CrashHandling.CrashContext context, float waitSeconds)
        {
            if (gameState != GameState.Playing)
                return;

            if (context != CrashHandling.CrashContext.EndAreaCrash && !GameConfigDataManager.Instance.Config.EndGameAtCrash)
            {
                PenaltyTime += crashPenaltyTime;
                return;
            }

            if (crashHandling != null)
            {
                if (context == CrashHandling.CrashContext.EndAreaCrash || crashContext != CrashHandling.CrashContext.EndAreaCrash)
                    return;
                StopCrashHandling();
            }

            crashContext = context;
            crashHandling = StartCoroutine(CrashHandlingProcess(context, waitSeconds));
        }

        private IEnumerator CrashHandlingProcess(CrashHandling.CrashContext context, float waitSeconds)
        {
            yield return new WaitForSeconds(waitSeconds);

            if (context == CrashHandling.CrashContext.EndAreaCrash)
            {
                while (!IsVehicleParked())
                {
                    yield return new WaitForSeconds(parkingCheckInterval);
                }
            }

            crashHandling = null;
            PlayEndGameAnimation(CrashHandling.GetResult(context));
        }

        private void StopCrashHandling()
        {
            if (crashHandling != null)
            {
                StopCoroutine(crashHandling);
                crashHandling = null;
            }
        }

        /// <summary>
        /// In a level with placement zones the vehicle, and each trailer in one with trailer zones,
        /// must stand in its zone facing the zone's way; elsewhere the end area is enough.
        /// </summary>
        private bool IsVehicleParked()
        {
            if (vehiclePlacementRequired && !(vehiclePlaced && Vehicle.CorrectApproachAngle))
                return false;

            if (trailerPlacementRequired)
            {
                foreach (Trailer trailer in Trailers)
                {
                    if (!placedTrailers.Contains(trailer.index) || !trailer.CorrectApproachAngle)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Ends the run with the given result: the vehicle stops and the scene's EndGameAnimation
        /// plays; when it is over (at once without one) the run is scored and the best kept.
        /// </summary>
        public void PlayEndGameAnimation(GameResult result = GameResult.Success)
        {
            if (gameState != GameState.Playing && gameState != GameState.WaitingForPlayer)
                return;

            StopCrashHandling();
            GameResult = result;
            if (Vehicle != null)
                Vehicle.StopEngine();
            SetGameState(GameState.EndGameScreen);

            endGameAnimation = FindObjectOfType<EndGameAnimation>();
            if (endGameAnimation != null)
            {
                endGameAnimation.AnimationFinished += FinishGame;
                endGameAnimation.Play();
            }
            else
            {
                FinishGame();
            }
        }

        private void FinishGame()
        {
            if (endGameAnimation != null)
                endGameAnimation.AnimationFinished -= FinishGame;
            if (gameState != GameState.EndGameScreen)
                return;

            Score = CreateScore();
            Score.CalculatePoints();
            SaveScore();

            OnGameFinished();
        }

        private EndGameAnimation endGameAnimation;

        private IScore CreateScore()
        {
            switch (GameConfigDataManager.Instance.Config.ScoringMode)
            {
                case ScoringMode.Drift:
                    return new DriftLevelScore();
                case ScoringMode.Comfort:
                    return new ComfortScore();
                default:
                    return new LevelScore();
            }
        }

        /// <summary>
        /// Keeps the best score, time and stars of the level; a success with a star unlocks the
        /// levels up to the mode's unlock interval ahead.
        /// </summary>
        private void SaveScore()
        {
            LevelSettings settings = GameSettings.Instance.loadedLevelSettings;
            LevelScoreDataManager scores = LevelScoreDataManager.Instance;
            CurrentModeScoreData = scores.LoadModeScores(settings.GameMode, settings.GameDifficulty, settings.VehicleType);

            LevelScoreData data = CurrentScoreData;
            if (data == null)
            {
                NextUnlocked = false;
                return;
            }

            Score.isFirst = data.ScoreBest == 0;
            Score.isHighscore = Score.finalScore > data.ScoreBest;
            if (Score.isHighscore)
                data.ScoreBest = Score.finalScore;
            if (GameResult == GameResult.Success && (data.TimeBest <= 0f || Score.ScoredTime < data.TimeBest))
                data.TimeBest = Score.ScoredTime;
            data.StarCount = Mathf.Max(data.StarCount, Score.StarCount);
            scores.SaveModeScores(CurrentModeScoreData, settings.GameMode, settings.GameDifficulty, settings.VehicleType);

            if (GameResult == GameResult.Success && Score.StarCount > 0)
            {
                int unlockInterval = 1;
                object unlockIntervalValue;
                if (GameConfigDataManager.Instance.Config.TryGetCustomParameter(settings.GameMode, SimpleConfigurationParameters.LevelUnlockInterval, out unlockIntervalValue))
                    unlockInterval = Mathf.Max(1, (int)unlockIntervalValue);

                for (int index = LevelIndex + 1; index <= LevelIndex + unlockInterval && index < CurrentModeScoreData.Count; index++)
                {
                    if (CurrentModeScoreData[index].LevelState == LevelState.Locked)
                        scores.UnlockLevel(settings.GameMode, settings.GameDifficulty, settings.VehicleType, index);
                }
                CurrentModeScoreData = scores.LoadModeScores(settings.GameMode, settings.GameDifficulty, settings.VehicleType);
            }

            GameMode nextMode = settings.GameMode;
            string nextLevel = GetNextLevelName(ref nextMode, LevelIndex);
            int nextIndex = Array.IndexOf(LevelDataManager.Instance.GetLevelList(nextMode), nextLevel);
            NextUnlocked = nextIndex >= 0
                && scores.LoadModeScores(nextMode, settings.GameDifficulty, settings.VehicleType)[nextIndex].LevelState == LevelState.Unlocked;
        }

        /// <summary>
        /// The reward for a watched video at the end of a successful run: the run's score doubled and
        /// all three stars, kept as the best.
        /// </summary>
        public void jiabei()
        {
            if (Score == null || GameResult != GameResult.Success)
                return;

            Score.finalScore *= 2;
            Score.StarCount = 3;
            SaveScore();
        }

        #endregion

        #region Vehicle event handlers

        private void HandleVehicleEndGameTriggerEntered(Transform zone)
        {
            vehiclePlaced = true;
        }

        private void HandleVehicleEndGameTriggerExited(Transform zone)
        {
            vehiclePlaced = false;
        }

        private void HandleTrailerEndGameTriggerEntered(Transform zone, int index)
        {
            if (!placedTrailers.Contains(index))
                placedTrailers.Add(index);
        }

        private void HandleTrailerEndGameTriggerExited(Transform zone, int index)
        {
            placedTrailers.Remove(index);
        }

        private void HandleVehicleCollision(Collision collision)
        {
            StartCrashHandlingProcess(CrashHandling.CrashContext.ObstacleCrash, waitTimeAfterCrash);
        }

        #endregion

        #region DELEGATES AND EVENTS

        /// <summary>
        /// Raised when a GameManager wakes, for the objects that woke before it.
        /// </summary>
        public static event Action InstanceInit;

        private static void OnInstanceInit()
        {
            if (InstanceInit != null)
                InstanceInit();
        }

        public event Action<GameState> GameStateChanged;

        private void SetGameState(GameState state)
        {
            if (gameState == state)
                return;
            gameState = state;
            if (GameStateChanged != null)
                GameStateChanged(state);
        }

        /// <summary>
        /// Raised before a level is loaded in place of the loaded one.
        /// </summary>
        public event Action LevelPreload;

        private void OnLevelPreload()
        {
            if (LevelPreload != null)
                LevelPreload();
        }

        /// <summary>
        /// Raised when another level was loaded in place of the loaded one.
        /// </summary>
        public event Action LevelDataReloaded;

        private void OnLevelDataReloaded()
        {
            if (LevelDataReloaded != null)
                LevelDataReloaded();
        }

        public event Action LevelLoaded;

        private void OnLevelLoaded()
        {
            if (LevelLoaded != null)
                LevelLoaded();
        }

        public event Action VehicleLoaded;

        private void OnVehicleLoaded()
        {
            if (VehicleLoaded != null)
                VehicleLoaded();
        }

        /// <summary>
        /// Raised when the vehicle drives off and the run's clock starts.
        /// </summary>
        public event Action GameStarted;

        private void OnGameStarted()
        {
            if (GameStarted != null)
                GameStarted();
        }

        public event Action GameRestart;

        private void OnGameRestart()
        {
            if (GameRestart != null)
                GameRestart();
        }

        public event Action GameFinished;

        private void OnGameFinished()
        {
            if (GameFinished != null)
                GameFinished();
        }

        #endregion
    }
}
