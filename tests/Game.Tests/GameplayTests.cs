/*
 * Runs levels through a scripted host to check the core loop of play: parking in the end zone and
 * how a run is timed, scored, starred and saved, failing on a mine, a crash or the clock,
 * restarting, pausing with a countdown, loading the next level in place, the tutorial zone and the
 * scene helpers. AddVehiclePrefabs and Body build the car and the truck with its trailer; LoadGame
 * boots, builds the game scene with optional extra objects and waits until the level is loaded.
 * Tests move the vehicle with Drive and run frames until the state they assert. The config test
 * changes the shared GameConfig and reloads it in its finally block.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Levels.Mines;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameplayTests : HostTest
    {
        /// <summary>
        /// Leaves the game scene as the game does, so that its objects' OnDestroy clears what they
        /// share (the end zones' flag).
        /// </summary>
        public override void Dispose()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            Host.Frame();
            base.Dispose();
        }

        /// <summary>
        /// The vehicle prefabs as the project holds them: the body with its Rigidbody and Car, its
        /// collider two levels down on the Vehicle layer; the truck pulls a trailer 10 m behind.
        /// </summary>
        private static void AddVehiclePrefabs()
        {
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                // Body gives the car a 4.5 m long collider; the effects manager is on the car
                // object and holds the Car it watches.
                VehicleEffectsManager effects = Body(car, 4.5f).AddComponent<VehicleEffectsManager>();
                effects.vehicle = car.AddComponent<Car>();
                // Two spark systems parented to the car; the effects manager uses them one after
                // another, as the sparks test shows with sparks[0] then sparks[1].
                effects.collisionEffect = new[] { new GameObject("Sparks1", typeof(ParticleSystem)), new GameObject("Sparks2", typeof(ParticleSystem)) }
                    .Select(sparks => { sparks.transform.SetParent(car.transform); return sparks.GetComponent<ParticleSystem>(); }).ToArray();
            };
            Host.Prefabs["Vehicles/Truck"] = truck =>
            {
                // The truck's 7 m body carries the Car; the trailer is a separate 9 m body with
                // its own Rigidbody, so its position and freezing can be checked apart from the
                // truck.
                Body(truck, 7f).AddComponent<Car>();
                GameObject trailer = Body(new GameObject("Trailer"), 9f);
                trailer.AddComponent<Trailer>();
                trailer.transform.SetParent(truck.transform, false);
                // Placed 10 m behind the truck along its local z; with the truck at z = 67 facing
                // forwards the trailer sits near z = 57, in its own place.
                trailer.transform.localPosition = new Vector3(0f, 0f, -10f);
            };
        }

        private static GameObject Body(GameObject body, float length)
        {
            body.AddComponent<Rigidbody>();
            GameObject colliders = new GameObject("Colliders");
            colliders.transform.SetParent(body.transform, false);
            GameObject box = new GameObject("Body", typeof(BoxCollider));
            box.layer = LayerMask.NameToLayer("Vehicle");
            box.transform.SetParent(colliders.transform, false);
            // With centre 0.75 and height 1.5 the box reaches from the ground to 1.5 m, so the
            // body stands on y = 0 where Drive places it.
            box.GetComponent<BoxCollider>().center = new Vector3(0f, 0.75f, 0f);
            box.GetComponent<BoxCollider>().size = new Vector3(2f, 1.5f, length);
            return body;
        }

        /// <summary>
        /// Boots, then loads the game scene (the GameManager and the pause menu) for the level.
        /// </summary>
        private static GameManager LoadGame(GameMode mode, string level, GameDifficulty difficulty)
        {
            return LoadGame(mode, level, difficulty, () => { });
        }

        /// <summary>
        /// Internal so other test classes can reuse it; buildMore runs first inside the scene
        /// builder, so its objects exist before the GameManager is created and can be found when it
        /// wakes.
        /// </summary>
        internal static GameManager LoadGame(GameMode mode, string level, GameDifficulty difficulty, System.Action buildMore)
        {
            BootToMenu();
            AddVehiclePrefabs();
            Host.Scenes["game"] = () =>
            {
                buildMore();
                new GameObject("GameManager", typeof(GameManager));
                // Two objects share the name PauseMenu: one is the window the MenuManager opens
                // and closes, the other holds the pausing behaviour that reacts to it.
                new GameObject("PauseMenu", typeof(MenuWindow));
                new GameObject("PauseMenu", typeof(GameplayPausingMenu));
                new GameObject("Tutorial_1", typeof(MenuWindow));
                new GameObject("Loading", typeof(MenuWindow));
            };
            GameSettings.Instance.levelSettings.GameMode = mode;
            GameSettings.Instance.levelSettings.LevelName = level;
            GameSettings.Instance.levelSettings.GameDifficulty = difficulty;
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Waits up to 100 frames for a loaded level and a finished scene load; any failure to
            // get there fails the test at this line.
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            return GameManager.Instance;
        }

        /// <summary>
        /// Sets the transform directly, a teleport, so each test places the vehicle in zones
        /// exactly; the game reads the new pose on its next frame.
        /// </summary>
        private static void Drive(GameManager game, Vector3 position, float yaw)
        {
            game.Vehicle.transform.position = position;
            game.Vehicle.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        }

        [Fact]
        public void ParkingInTheEndZoneFinishesTheLevelWithTimeScoreStarsAndTheBestSaved()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids);
            List<string> events = new List<string>();
            game.GameStarted += () => events.Add("started");
            game.GameFinished += () => events.Add("finished");

            Assert.Equal(GameState.WaitingForPlayer, game.GameState);
            Assert.Equal("level01", GameSettings.Instance.loadedLevelSettings.LevelName);
            // BestTime 20 is level01's target time, the 20 used in the score formula below.
            Assert.Equal(20f, game.BestTime);
            Assert.IsType<Car>(game.Vehicle);
            Assert.Equal(Vector3.zero, game.Vehicle.transform.position);

            Drive(game, new Vector3(0f, 0f, 30f), 0f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));

            Assert.Equal(new[] { "started", "finished" }, events);
            Assert.Equal(GameResult.Success, game.GameResult);
            // The run lasts from the move until the parked vehicle is accepted, about 2.5 s here;
            // the range leaves room for frame steps.
            Assert.InRange(game.ElapsedTime, 2.45f, 2.6f);
            Assert.IsType<LevelScore>(game.Score);
            // Score = TimeScoreMax × target / time, rounded; with 20 s and 2.5 s that is 8 ×
            // TimeScoreMax, so a run faster than the target scores over the maximum.
            Assert.Equal(Mathf.RoundToInt(LevelScoreValues.TimeScoreMax * 20f / game.ElapsedTime), game.Score.finalScore);
            Assert.Equal(3, game.Score.StarCount);
            Assert.True(game.Score.isFirst && game.Score.isHighscore);
            // The vehicle is frozen as kinematic once the run ends, so it cannot roll out of the
            // zone.
            Assert.True(game.Vehicle.Rigidbody.isKinematic);

            // Clearing the cache makes the load read the saved scores instead of the in-memory
            // ones.
            LevelScoreDataManager.Instance.ClearScoresCache();
            List<LevelScoreData> saved = LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default);
            Assert.Equal(game.Score.finalScore, saved[0].ScoreBest);
            Assert.Equal(game.Score.ScoredTime, saved[0].TimeBest);
            Assert.Equal(3, saved[0].StarCount);
            // The mode unlocks two levels ahead.
            Assert.Equal(LevelState.Unlocked, saved[2].LevelState);
            Assert.True(game.NextUnlocked);

            // The reward for a watched video doubles the run's score.
            int score = game.Score.finalScore;
            // jiabei applies the watched-video reward, which doubles the saved best score of the
            // run, as the reload below shows.
            game.jiabei();
            LevelScoreDataManager.Instance.ClearScoresCache();
            Assert.Equal(2 * score, LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default)[0].ScoreBest);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AMineOrACrashFailsTheLevelAndRestartPutsTheVehicleAndTheElementsBack()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level02", GameDifficulty.Kids);
            Mine mine = Object.FindObjectOfType<Mine>();
            Vector3 minePosition = mine.transform.position;
            int restarts = 0;
            game.GameRestart += () => restarts++;

            // Half a metre under the mine puts the vehicle in its trigger; two frames let it fire
            // and disarm.
            Drive(game, minePosition - new Vector3(0f, 0.5f, 0f), 0f);
            Host.Frames(2);
            Assert.False(mine.CanApplyForce);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 100));
            Assert.Equal(GameResult.Failed, game.GameResult);
            Assert.Equal(0, game.Score.finalScore);
            Assert.Equal(0, game.Score.StarCount);
            // A failed run saves no best score and unlocks nothing.
            Assert.Equal(0, game.CurrentScoreData.ScoreBest);
            Assert.False(game.NextUnlocked);

            // The mine is moved and the Loading menu opened before the restart, to check that
            // RestartLevel puts the mine back and closes the open menu.
            mine.transform.position += Vector3.right;
            MenuManager.Instance.OpenMenu("Loading", false);
            game.RestartLevel();
            Assert.Null(MenuManager.Instance.CurrentMenu);
            Assert.Equal(1, restarts);
            Assert.Equal(GameState.WaitingForPlayer, game.GameState);
            Assert.Equal(0f, game.ElapsedTime);
            Assert.Equal(Vector3.zero, game.Vehicle.transform.position);
            Assert.Equal(minePosition, mine.transform.position);
            // The restart re-arms the mine and unfreezes the vehicle.
            Assert.True(mine.CanApplyForce);
            Assert.False(game.Vehicle.Rigidbody.isKinematic);

            // On Baby difficulty the mines do nothing.
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Baby;
            Drive(game, minePosition - new Vector3(0f, 0.5f, 0f), 0f);
            Host.Frames(100);
            Assert.Equal(GameState.Playing, game.GameState);

            // A crash into an obstacle ends the level a second later.
            GameObject wall = new GameObject("Wall", typeof(BoxCollider));
            // A collision is sent as a message with a plain wall, so the failure comes from the
            // crash handling and not from physics.
            game.Vehicle.SendMessage("OnCollisionEnter", new Collision(wall.GetComponent<BoxCollider>(), new ContactPoint(minePosition)));
            Host.Frames(40);
            // After 40 frames the run is still going, and it ends within the next 20 frames, which
            // brackets the one-second delay.
            Assert.Equal(GameState.Playing, game.GameState);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 20));
            Assert.Equal(GameResult.Failed, game.GameResult);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheTruckEndsOnlyWhenItAndItsTrailerStandInTheirPlacesFacingTheirWay()
        {
            GameManager game = LoadGame(GameMode.Extreme, "level01", GameDifficulty.Kids);
            // The Extreme mode loads the Truck prefab, whose one trailer the GameManager finds.
            Assert.Single(game.Trailers);

            // In the end area but not in the placements.
            Drive(game, new Vector3(0f, 0f, 50f), 0f);
            // 250 frames in the end area without standing in the placements do not end the run.
            Host.Frames(250);
            Assert.Equal(GameState.Playing, game.GameState);

            // In the truck's place, but facing the wrong way.
            Drive(game, new Vector3(0f, 0f, 67f), 180f);
            Host.Frames(150);
            Assert.False(game.Vehicle.CorrectApproachAngle);
            Assert.Equal(GameState.Playing, game.GameState);

            // Turned round, the trailer behind it lands in its own place.
            Drive(game, new Vector3(0f, 0f, 67f), 0f);
            // At 0 degrees the truck is in its place and the trailer lands in its own, so the run
            // ends as a success.
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 200));
            Assert.Equal(GameResult.Success, game.GameResult);
            // The trailer is frozen like the truck once the run succeeds.
            Assert.True(game.Trailers[0].Rigidbody.isKinematic);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ThePauseMenuPausesTheLevelAndClosingItResumesAfterTheCountdown()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids);
            Drive(game, new Vector3(0f, 0f, 2f), 0f);
            // Five frames after moving, the run has started and its clock is counting.
            Host.Frames(5);
            Assert.True(game.IsGameStarted);

            // Opening the pause menu pauses the level: time stops, the vehicle freezes and the
            // elapsed time holds over 50 frames.
            MenuManager.Instance.OpenMenu("PauseMenu");
            Assert.True(game.IsPaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(game.Vehicle.Rigidbody.isKinematic);
            float elapsed = game.ElapsedTime;
            Host.Frames(50);
            Assert.Equal(elapsed, game.ElapsedTime);

            // Closing the menu starts a countdown of real time; the level resumes only when it
            // ends.
            MenuManager.Instance.CloseMenu("PauseMenu");
            float closed = Time.realtimeSinceStartup;
            Assert.True(MessageManager.Instance.CountDownRunning);
            Assert.True(Host.RunUntil(() => !game.IsPaused, 300));
            // The countdown is 3 s of real time, checked to within 0.1 s since Time.timeScale is 0
            // while it runs.
            Assert.InRange(Time.realtimeSinceStartup - closed, 3f, 3.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(game.Vehicle.Rigidbody.isKinematic);
            Host.Frames(5);
            Assert.True(game.ElapsedTime > elapsed);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ANextLevelLoadsInPlaceAndFollowsTheModeOrder()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids);
            GameObject oldVehicle = game.Vehicle.gameObject;
            int reloads = 0;
            game.LevelDataReloaded += () => reloads++;

            GameSettings.Instance.levelSettings.LevelName = "level02";
            // LoadLevel replaces the level in the running scene: LevelDataReloaded fires once and
            // the old vehicle is destroyed within a frame.
            game.LoadLevel();
            Host.Frame();

            Assert.Equal(1, reloads);
            Assert.Equal(1, game.LevelIndex);
            Assert.Equal("level02", GameSettings.Instance.loadedLevelSettings.LevelName);
            Assert.Equal(25f, game.BestTime);
            // Compared with == so that Unity's destroyed-object check applies; the reference
            // itself is not null.
            Assert.True(oldVehicle == null);
            // level02 holds a single mine, the one the mine tests drive onto.
            Assert.Single(Object.FindObjectsOfType<Mine>());

            GameMode mode = GameMode.Beginner;
            // With level02's index 1 in Beginner, the next level is level03; with index 2,
            // Beginner's last, the next is Advanced's level01 and mode changes through ref.
            Assert.Equal("level03", game.GetNextLevelName(ref mode, 1));
            Assert.Equal("level01", game.GetNextLevelName(ref mode, 2));
            Assert.Equal(GameMode.Advanced, mode);
            mode = GameMode.Extreme;
            // Extreme is the last mode, so after its level of index 1 there is no next level: the
            // result is empty and mode stays as it was.
            Assert.Equal(string.Empty, game.GetNextLevelName(ref mode, 1));
            Assert.Equal(GameMode.Extreme, mode);
        }

        [Fact]
        public void TheTutorialZoneOpensItsMenuAndPausesTheLevelOnlyOnce()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids);

            // z = 8 is inside the tutorial zone; a single frame is enough to open Tutorial_1 and
            // pause.
            Drive(game, new Vector3(0f, 0f, 8f), 0f);
            Host.Frame();
            Assert.Equal("Tutorial_1", MenuManager.Instance.CurrentMenu.name);
            Assert.True(game.IsPaused);

            // The menu is closed and the level unpaused by hand, leaving the zone and coming back
            // into it to show that it fires only once.
            MenuManager.Instance.CloseMenu("Tutorial_1", false);
            game.PauseLevel(false);
            Drive(game, new Vector3(0f, 0f, 4f), 0f);
            Host.Frame();
            Drive(game, new Vector3(0f, 0f, 8f), 0f);
            Host.Frame();
            Assert.Null(MenuManager.Instance.CurrentMenu);
            Assert.False(game.IsPaused);
        }

        [Fact]
        public void TheSceneHelpersFollowTheLevelAndCollisionsShowSparks()
        {
            Material plain = new Material((Shader)null), passed = new Material((Shader)null);
            GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids, () =>
            {
                // DestroyOnGameManagerAwake removes its object when the GameManager wakes, so
                // Splash is gone after the first frame.
                new GameObject("Splash", typeof(DestroyOnGameManagerAwake));
                new GameObject("MainCamera", typeof(Camera), typeof(DisableCameraWhenFinished));
                new GameObject("Bumper", typeof(Rigidbody), typeof(BoxCollider), typeof(DetachedPart));
                GameObject gate = new GameObject("Gate", typeof(MeshRenderer), typeof(WaypointColorChange));
                gate.GetComponent<MeshRenderer>().sharedMaterial = plain;
                // The gate's renderer starts with the plain material; ChangeMaterial sets
                // materialWanted, and a restart puts plain back.
                gate.GetComponent<WaypointColorChange>().meshRen1 = gate.GetComponent<MeshRenderer>();
                gate.GetComponent<WaypointColorChange>().materialWanted = passed;
            });
            Host.Frame();
            Assert.Null(GameObject.Find("Splash"));

            Rigidbody bumper = GameObject.Find("Bumper").GetComponent<Rigidbody>();
            // Pausing makes the detached bumper kinematic and puts it to sleep; unpausing a frame
            // later wakes it with gravity and collisions back on.
            game.PauseLevel(true);
            Assert.True(bumper.isKinematic && bumper.IsSleeping());
            Host.Frame();
            game.PauseLevel(false);
            Assert.False(bumper.isKinematic || bumper.IsSleeping());
            Assert.True(bumper.useGravity && bumper.detectCollisions);

            // Sparks one frame after a hit, one metre above it; another hit at the same place within
            // 0.2 s shows none, a later one takes the next sparks.
            ParticleSystem[] sparks = game.Vehicle.GetComponent<VehicleEffectsManager>().collisionEffect;
            Collision hit = new Collision(GameObject.Find("Bumper").GetComponent<BoxCollider>(), new ContactPoint(new Vector3(1f, 0.5f, 2f)));
            // The sparks play one frame after the hit, not during the call, so the first check is
            // false.
            game.Vehicle.SendMessage("OnCollisionEnter", hit);
            Assert.False(sparks[0].isPlaying);
            Host.Frame();
            Assert.True(sparks[0].isPlaying);
            Assert.Equal(new Vector3(1f, 1.5f, 2f), sparks[0].transform.position);
            game.Vehicle.SendMessage("OnCollisionEnter", hit);
            Host.Frame();
            // The second hit at the same place within 0.2 s shows no sparks; the ten frames that
            // follow carry past that window, so the third hit plays sparks[1].
            Assert.False(sparks[1].isPlaying);
            Host.Frames(10);
            game.Vehicle.SendMessage("OnCollisionEnter", hit);
            Host.Frame();
            Assert.True(sparks[1].isPlaying);

            GameObject.Find("Gate").SendMessage("ChangeMaterial");
            Assert.Same(passed, GameObject.Find("Gate").GetComponent<MeshRenderer>().sharedMaterial);
            Camera camera = GameObject.Find("MainCamera").GetComponent<Camera>();
            Drive(game, new Vector3(0f, 0f, 30f), 0f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
            // The main camera with DisableCameraWhenFinished turns off at the end screen and turns
            // on again with the next LoadLevel; RestartLevel puts the gate's material back.
            Assert.False(camera.enabled);

            game.RestartLevel();
            Assert.Same(plain, GameObject.Find("Gate").GetComponent<MeshRenderer>().sharedMaterial);
            game.LoadLevel();
            Assert.True(camera.enabled);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheGameConfigChoosesDriftScoringCrashPenaltiesAndWhatTheClockDoesAtTheLimit()
        {
            // The config is one shared instance; every change here is undone in the finally block
            // by reloading it, so later tests see the stored settings.
            GameConfig config = GameConfigDataManager.Instance.Config;
            try
            {
                config.ScoringMode = ScoringMode.Drift;
                // With EndGameAtCrash false, a crash adds crashPenaltyTime instead of ending the
                // run.
                config.EndGameAtCrash = false;
                // The limit is the level's time times 0.1: for level01's 20 s that is the 2 s
                // limit the asserts check.
                config.TimeSettings.TimeLimitMultiplier = 0.1f;
                config.TimeSettings.TimeoutBehaviour = TimeoutBehaviour.Continue;
                GameManager game = LoadGame(GameMode.Beginner, "level01", GameDifficulty.Baby,
                    () => new GameObject("PointsManager", typeof(PointsManager)));

                // One second sliding sideways at 5 m/s.
                Drive(game, new Vector3(0f, 0f, 1f), 0f);
                Host.Frame();
                game.Vehicle.Rigidbody.velocity = new Vector3(5f, 0f, 0f);
                Host.Frames(50);
                game.Vehicle.Rigidbody.velocity = Vector3.zero;
                // A second at 5 m/s sideways earns about 500 points; the range allows ±10 for
                // frame steps.
                Assert.InRange(PointsManager.Instance.GetTotalPoints(), 490f, 510f);

                game.Vehicle.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall", typeof(BoxCollider)).GetComponent<BoxCollider>(), new ContactPoint(Vector3.zero)));
                Assert.Equal(game.crashPenaltyTime, game.PenaltyTime);

                // Past the 2 s limit the run goes on.
                Drive(game, new Vector3(0f, 0f, 30f), 0f);
                Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
                Assert.Equal(GameResult.Success, game.GameResult);
                Assert.True(game.ElapsedTime > 2f);
                Assert.IsType<DriftLevelScore>(game.Score);
                // A drift score is the rounded total of points, and its ScoredTime is the run time
                // plus the penalty.
                Assert.Equal(Mathf.RoundToInt(PointsManager.Instance.GetTotalPoints()), game.Score.finalScore);
                Assert.Equal(1, game.Score.StarCount);
                Assert.Equal(game.ElapsedTime + game.PenaltyTime, game.Score.ScoredTime);

                // With Fail, the run ends as failed at the limit.
                config.TimeSettings.TimeoutBehaviour = TimeoutBehaviour.Fail;
                game.RestartLevel();
                Drive(game, new Vector3(0f, 0f, 1f), 0f);
                Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 150));
                Assert.Equal(GameResult.Failed, game.GameResult);
                // With Fail the clock stops the run at the 2 s limit, so the elapsed time is 2 s
                // up to one frame.
                Assert.InRange(game.ElapsedTime, 2f, 2.05f);
            }
            finally
            {
                GameConfigDataManager.Instance.LoadGameConfig();
            }
        }
    }
}
