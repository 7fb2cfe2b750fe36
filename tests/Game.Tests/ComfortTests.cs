/*
 * Plays whole comfort-mode games: the constructor switches the shared config to Comfort scoring,
 * LoadComfortGame builds the game scene and its bus stops through GameplayTests.LoadGame, and each
 * test places the vehicle on a stop or calls the points methods, runs frames and checks points,
 * messages, waypoints and the result. The fields are filled by the scene callback, so they hold
 * values only after LoadComfortGame returns. Dispose switches to an empty scene before reloading
 * the config, so the next test starts from the saved settings with no game left running.
 */
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Scoring;
using ParkingGame.Waypoints;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ComfortTests : HostTest
    {
        private CarCameras carCamera;
        private GameObject hud;
        private exSpriteFont messageFont;
        /// <summary>
        /// Kept in the order of the positions passed in, which the tests index against the active
        /// waypoint.
        /// </summary>
        private readonly List<BusStop> stops = new List<BusStop>();

        public ComfortTests()
        {
            GameConfigDataManager.Instance.Config.ScoringMode = ScoringMode.Comfort;
        }

        public override void Dispose()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            // LoadScene only queues the switch; this frame tears the game scene down before the
            // config is reloaded.
            Host.Frame();
            // Undoes ScoringMode and, in the crash test, EndGameAtCrash.
            GameConfigDataManager.Instance.LoadGameConfig();
            base.Dispose();
        }

        /// <summary>
        /// The game scene of a comfort game: the comfort points (placed before the GameManager, so
        /// that they hear the first vehicle load), the HUD they hide in a cut scene, the door button,
        /// the outside camera, the messages and the bus stops of the route, two seconds apart each.
        /// </summary>
        private GameManager LoadComfortGame(params Vector3[] stopPositions)
        {
            return GameplayTests.LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids, () =>
            {
                hud = new GameObject("HUD");
                new GameObject("ComfortPoints", typeof(ComfortPoints)).GetComponent<ComfortPoints>().objectsToDisableOnCutScene = new[] { hud };
                new GameObject("ChangeDoorButton", typeof(ObserverCollider), typeof(Button), typeof(ChangeDoorCommand));
                carCamera = new GameObject("CarCamera", typeof(Camera), typeof(CarCameras)).GetComponent<CarCameras>();
                new GameObject("CameraSettingsManager", typeof(CameraSettingsManager)).GetComponent<CameraSettingsManager>().carCamera = carCamera;
                MessageDisplayManager messages = new GameObject("Messages").AddComponent<MessageDisplayManager>();
                messageFont = new GameObject("Message").AddComponent<exSpriteFont>();
                messages.messageFont = messageFont;
                foreach (Vector3 position in stopPositions)
                {
                    GameObject stop = new GameObject("BusStop", typeof(BoxCollider), typeof(BusStop));
                    stop.transform.position = position;
                    // With the default centre, a stop at (20, 1, 0) spans x 18 to 22, y 0 to 2 and
                    // z -3 to 3, so Drive to (20, 0, 0) lands on its lower face.
                    stop.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 6f);
                    stop.GetComponent<BoxCollider>().isTrigger = true;
                    stop.GetComponent<BusStop>().targetTime = 2f;
                    stops.Add(stop.GetComponent<BusStop>());
                }
            });
        }

        private static void Drive(GameManager game, Vector3 position)
        {
            // Teleports the vehicle, so each call needs a following frame for the trigger to see
            // the arrival.
            game.Vehicle.transform.position = position;
        }

        [Fact]
        public void TheBusServesItsStopsOnTimeOrLateAndTheLastStopEndsTheRunWithTheComfortPointsAsScore()
        {
            GameManager game = LoadComfortGame(new Vector3(20f, 1f, 0f), new Vector3(-20f, 1f, 0f), new Vector3(0f, 1f, -20f));
            ComfortPoints comfort = ComfortPoints.Instance;
            ChangeDoorCommand doors = comfort.ChangeDoorButton;
            // A comfort game starts at 500 points.
            Assert.Equal(500f, comfort.currentPoints);
            Assert.False(doors.gameObject.activeSelf);
            Assert.Same(stops[0], WaypointManager.Instance.ActiveWaypoint);

            // The first stop has no time to keep: the cut scene turns the camera to the door and hides
            // the HUD while the next stop becomes the active one.
            Drive(game, new Vector3(20f, 0f, 0f));
            Host.Frame();
            Assert.Equal(500f, comfort.currentPoints);
            // Camera yaw is 90 during the cut scene and back at 0 after 255 frames; the HUD
            // returns only 50 frames later.
            Assert.Equal(90f, carCamera.yawAngle);
            Assert.False(hud.activeSelf);
            Assert.Same(stops[1], WaypointManager.Instance.ActiveWaypoint);
            Host.Frames(255);
            Assert.Equal(0f, carCamera.yawAngle);
            Assert.False(hud.activeSelf);
            Host.Frames(50);
            Assert.True(hud.activeSelf && doors.gameObject.activeSelf);
            // The next deadline is within 0.2 seconds of the stop's 2-second targetTime.
            Assert.InRange(comfort.NextBusStopTime - game.ElapsedTime, 1.8f, 2f);
            doors.GetComponent<Button>().OnButtonDown();
            doors.GetComponent<Button>().OnButtonUp();
            Assert.True(doors.DoorsOpened);

            // On time at the second stop.
            Drive(game, new Vector3(-20f, 0f, 0f));
            Host.Frame();
            // Arriving before NextBusStopTime adds 40: 500 becomes 540.
            Assert.Equal(540f, comfort.currentPoints);
            Assert.Equal("On time", messageFont.text);

            // Late at the third: ten points a second late, cut to whole points.
            Host.Frames(455);
            float late = game.ElapsedTime - comfort.NextBusStopTime;
            Drive(game, new Vector3(0f, 0f, -20f));
            Host.Frame();
            // Example: late 0.37 s gives -3.7, the cast truncates toward zero to -3, so 537 is
            // expected.
            Assert.Equal(540f + (int)(-10f * late), comfort.currentPoints);
            Assert.Equal("Late", messageFont.text);
            Assert.Equal(GameState.Playing, game.GameState);
            // The last stop does not end the run at once; the end screen is expected within 260
            // frames.
            Assert.True(WaypointManager.Instance.VisitedAll);

            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 260));
            Assert.Equal(GameResult.Success, game.GameResult);
            Assert.False(hud.activeSelf);
            Assert.True(game.Vehicle.Rigidbody.isKinematic);
            Assert.IsType<ComfortScore>(game.Score);
            Assert.Equal((int)comfort.currentPoints, game.Score.finalScore);
            Assert.Equal(2, game.Score.StarCount);
            Assert.Equal(game.ElapsedTime, game.Score.ScoredTime);
            LevelScoreDataManager.Instance.ClearScoresCache();
            // With the cache cleared, this reads the stored scores, showing the result was saved
            // and not only held in memory.
            Assert.Equal(game.Score.finalScore, LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default)[0].ScoreBest);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void CrashesAndPenaltiesCostPointsDownToTheFloorWhichFailsTheRunAndANewVehicleStartsAgain()
        {
            GameManager game = LoadComfortGame();
            // Set after loading so the crash below costs points instead of ending the run.
            GameConfigDataManager.Instance.Config.EndGameAtCrash = false;
            ComfortPoints comfort = ComfortPoints.Instance;
            Drive(game, new Vector3(0f, 0f, 2f));
            Host.Frame();

            // Bonuses stop at the ceiling; a crash costs its points once; untracked braking costs none.
            comfort.currentPoints = 990f;
            comfort.IncreasePoints(ComfortPoints.ComfortPointsType.Sign);
            // 990 plus the sign bonus is held at the 1000 ceiling.
            Assert.Equal(1000f, comfort.currentPoints);
            game.Vehicle.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall", typeof(BoxCollider)).GetComponent<BoxCollider>(), new ContactPoint(Vector3.zero)));
            comfort.DecreasePoints(ComfortPoints.ComfortPointsType.Braking, 5f);
            // 1000 minus 40 for the crash; the braking penalty of 5 changes nothing.
            Assert.Equal(960f, comfort.currentPoints);
            Assert.Equal(GameState.Playing, game.GameState);

            comfort.DecreasePoints(ComfortPoints.ComfortPointsType.Speed, 30f);
            // A speed penalty of 30 takes 960 to exactly 0, and reaching the floor fails the run
            // at once.
            Assert.Equal(0f, comfort.currentPoints);
            Assert.Equal(GameState.EndGameScreen, game.GameState);
            Assert.Equal(GameResult.Failed, game.GameResult);
            Assert.Equal(0, game.Score.finalScore + game.Score.StarCount);
            // Above a raised floor, but under half the range: one star.
            comfort.minPoints = 100f;
            comfort.currentPoints = 150f;
            // With floor 100 and ceiling 1000 the midpoint is 550; 150 is above the floor but
            // under the midpoint.
            Assert.Equal(1, new ComfortScore().CalculateStarsCount());

            comfort.ChangeDoorButton.gameObject.SetActive(true);
            // The button is shown first so the reload is seen hiding it again, with the points
            // back at 500.
            game.LoadLevel();
            Assert.Equal(500f, comfort.currentPoints);
            Assert.False(comfort.ChangeDoorButton.gameObject.activeSelf);
            Assert.Empty(Host.Exceptions);
        }
    }
}
