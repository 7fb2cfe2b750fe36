/*
 * Drives whole levels through a scripted host to check what happens once a run ends: the end
 * screen's texts, stars, comment and currency reward, the recorded statistics and achievement
 * progress, and what the next, retry, skip and mode-menu buttons do. LoadGame boots to the menu
 * and registers a vehicle prefab and a builder for the game scene. That builder creates the end
 * screen and stores its labels and buttons in the fields; LoadGame then loads the level and waits
 * for it. Each test moves the vehicle by setting its transform, runs frames until the end screen,
 * asserts on the fields and presses buttons through Press. Dispose clears the scene between tests.
 */
using System.IO;
using ParkingGame.Gameplay;
using ParkingGame.Levels.Mines;
using ParkingGame.Scoring;
using ParkingGame.Statistics;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EndOfLevelTests : HostTest
    {
        /// <summary>
        /// Assigned by the game scene builder in LoadGame each time the scene is built, so they
        /// point at the objects of the latest build only; a test that reloads the scene gets new
        /// objects behind them.
        /// </summary>
        private EndScreen screen;
        private Label comment;
        private Label reward;
        private Button next;
        private Button retry;
        private Button retryWithModeMenu;
        private Button skip;

        public override void Dispose()
        {
            // Leaving the game scene first lets its objects' OnDestroy run while the host still
            // ticks; the frame carries that out before the base teardown.
            UnityEngine.SceneManagement.SceneManager.LoadScene("empty");
            Host.Frame();
            base.Dispose();
        }

        private static GameObject New(string name, params System.Type[] components)
        {
            return new GameObject(name, components);
        }

        private static exSpriteFont Font(string name)
        {
            return New(name, typeof(exSpriteFont)).GetComponent<exSpriteFont>();
        }

        /// <summary>
        /// Each button gets a collider and an ObserverCollider so it can take touches, plus the
        /// given command component that runs on a press; parenting into the panel lets the end
        /// screen show or hide it with that panel.
        /// </summary>
        private static Button TouchButton(string name, GameObject panel, System.Type command)
        {
            GameObject button = New(name, typeof(BoxCollider), typeof(ObserverCollider), typeof(Button), command);
            button.transform.SetParent(panel.transform, false);
            return button.GetComponent<Button>();
        }

        /// <summary>
        /// A full press is down then up; the command runs within these two calls, so assertions can
        /// follow at once without running frames.
        /// </summary>
        private static void Press(Button button)
        {
            button.OnButtonDown();
            button.OnButtonUp();
        }

        /// <summary>
        /// Boots, then loads the game scene for the level with the end screen as the game scene holds
        /// it: its texts, stars, fail sign and panels (next in the success panel, the retries in the
        /// failure panel), the comment, the currency reward, the audio and the menus.
        /// </summary>
        private GameManager LoadGame(GameMode mode, string level)
        {
            BootToMenu();
            // The prefab builder gets the freshly made vehicle object and completes it; the Car is
            // added after the collider hierarchy exists.
            Host.Prefabs["Vehicles/Default"] = car =>
            {
                // The body's collider two levels down, on the Vehicle layer.
                car.AddComponent<Rigidbody>();
                GameObject colliders = New("Colliders");
                colliders.transform.SetParent(car.transform, false);
                GameObject body = New("Body", typeof(BoxCollider));
                body.layer = LayerMask.NameToLayer("Vehicle");
                body.transform.SetParent(colliders.transform, false);
                car.AddComponent<Car>();
            };
            Host.Scenes["game"] = () =>
            {
                New("GameManager", typeof(GameManager));
                GameObject success = New("ButtonsSuccess");
                GameObject failure = New("ButtonsFailure");
                next = TouchButton("Next", success, typeof(LoadNextLevelCommand));
                retry = TouchButton("Retry", failure, typeof(RetryLevelCommand));
                retryWithModeMenu = TouchButton("RetryWithModeMenu", failure, typeof(RetryLevelWithModeMenuCommand));
                // Left empty, so no mode is listed there and the retry button's mode-menu logic
                // applies in every mode.
                retryWithModeMenu.GetComponent<RetryLevelWithModeMenuCommand>().noModeMenu = new GameMode[0];
                skip = TouchButton("Skip", failure, typeof(UnlockNextLevelCommand));
                // The IAPCondition ties the skip button to the skip-level item, which the failure
                // test buys and then sees used up.
                skip.gameObject.AddComponent<IAPCondition>().itemID = IAP.IAPItemID.iap_skip_level;

                comment = New("Comment", typeof(exSpriteFont), typeof(Label), typeof(TotalComments), typeof(SetTotalComment)).GetComponent<Label>();
                // Entries are picked by the run's score and stars: the first has no minimum and
                // fits any run, including a failed one with score 0; the second needs at least
                // TimeScoreMax and three stars.
                comment.GetComponent<TotalComments>().comments = new[]
                {
                    new TotalComments.Comment { text = "Try again" },
                    new TotalComments.Comment { minScore = LevelScoreValues.TimeScoreMax, minStars = 3, text = "Perfect" }
                };
                New("Reward", typeof(AddCurrencyRewardAtEndOfGame));
                ShowCurrencyRewardAtEndScreen showReward = New("RewardDisplay").AddComponent<ShowCurrencyRewardAtEndScreen>();
                reward = showReward.currencyLabel = New("RewardLabel", typeof(exSpriteFont), typeof(Label)).GetComponent<Label>();
                showReward.goCurrencyLabel = reward.gameObject;
                showReward.go = New("RewardMax");
                showReward.doubleBtn = New("RewardDouble");

                // The end screen needs a collider and an ObserverCollider like the buttons; all
                // its font, star, sign and panel references are filled below before the scene's
                // first frame.
                screen = New("EndScreen", typeof(BoxCollider), typeof(ObserverCollider)).AddComponent<EndScreen>();
                screen.timeFont = Font("Time");
                screen.timeScoreFont = Font("Score");
                screen.targetTime = Font("Target");
                screen.personalBest = Font("Best");
                screen.worldRank = Font("Rank");
                screen.levelName = New("LevelName", typeof(TextMesh)).GetComponent<TextMesh>();
                screen.stars = new EndScreen.Stars { star1 = New("Star1"), star2 = New("Star2"), star3 = New("Star3") };
                screen.failSign = New("FailSign", typeof(exSprite)).GetComponent<exSprite>();
                screen.buttonsSuccess = success;
                screen.buttonsFailure = failure;
                screen.elementsSuccess = New("ElementsSuccess");
                screen.elementsFailure = New("ElementsFailure");
                screen.DOUBLEBTN = New("Double");
                New("Audio", typeof(AudioSource), typeof(AudioManager));
                // Every menu the end of a run, the next level or the mode menu may open must exist
                // by this name, or MenuManager has nothing to open.
                foreach (string menu in new[] { "BackgroundMenu", "EndGameMenu", "CongratulationsMenu", "Loading", "GameMode" })
                    New(menu, typeof(MenuWindow));
            };
            GameSettings.Instance.levelSettings.GameMode = mode;
            GameSettings.Instance.levelSettings.LevelName = level;
            // Kids difficulty makes the mines active and keeps the leaderboard name and saved
            // score keys in the form the tests expect, such as Beginner_Kids_level01.
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Kids;
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            // Waits up to 100 frames for the manager to exist, the level to be built and the scene
            // load to be over; only then are Vehicle and the fields usable.
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            return GameManager.Instance;
        }

        [Fact]
        public void AParkedRunShowsItsResultsIsRecordedAndNextLoadsTheNextLevel()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01");
            // The step to z = 1 starts the run; from there to z = 30 the car covers the 29 m that
            // the statistics record below.
            game.Vehicle.transform.position = new Vector3(0f, 0f, 1f);
            Host.Frames(2);
            game.Vehicle.transform.position = new Vector3(0f, 0f, 30f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
            IScore score = game.Score;

            // The end menu opens and the level pauses; the texts count up to the run's values.
            Assert.Equal("EndGameMenu", MenuManager.Instance.CurrentMenu.name);
            // The end screen animates its values, so the test waits until the third star is shown
            // at full scale before reading any text.
            Assert.True(Host.RunUntil(() => screen.stars.star3.activeSelf && screen.stars.star3.transform.localScale == Vector3.one, 300));
            // The run took about 2.5 s against a 20 s target, so finalScore is near 8 times
            // TimeScoreMax, over the minimum of the Perfect comment, which matches the three stars
            // asserted next.
            Assert.Equal(TextUtils.IntFormater(score.finalScore), screen.timeScoreFont.text);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("任务1", screen.levelName.text);
            Assert.Equal(TextUtils.TimeFormater(20f), screen.targetTime.text);
            Assert.Equal(TextUtils.TimeFormater(score.ScoredTime), screen.timeFont.text);
            Assert.Equal(TextUtils.TimeFormater(game.CurrentScoreData.TimeBest), screen.personalBest.text);
            Assert.True(screen.stars.star1.activeSelf && screen.stars.star2.activeSelf);
            Assert.False(screen.failSign.gameObject.activeSelf);
            Assert.Equal("Perfect", comment.Text);
            Assert.Equal("100", reward.Text);
            Assert.True(screen.buttonsSuccess.activeSelf && !screen.buttonsFailure.activeSelf && next.gameObject.activeSelf);

            // The world rank of the level's leaderboard comes with the plug-in's reply.
            Assert.Equal("N/A", screen.worldRank.text);
            Assert.Equal("Beginner_Kids_level01", PluginManager.WorldRankLeaderboard);
            // The plug-in's reply is a rank string; 123456 is shown in the bucket form asserted
            // next.
            PluginManager.SendGetWorldRankSucesfull("123456");
            Assert.Equal("100k+", screen.worldRank.text);

            // The run is in the saved statistics, and the achievements' progress follows from them:
            // one level of ten with a star, 29 m of 10 km driven forwards.
            StatisticsData stats = StatisticsManager.Instance.Data;
            LevelHistoryData last = stats.GetLastScore();
            // PlayedFirstTime is true because this is the first recorded run of level01.
            Assert.Equal(("level01", 3, score.finalScore, true), (last.LevelName, last.StarCount, last.Score, last.PlayedFirstTime));
            Assert.Equal(1, stats.GameStatTotal.levelsMin1Stars);
            Assert.Equal(score.finalScore, stats.GameStatTotal.totalModeScore);
            Assert.Equal(29f, stats.currentCarStats.Distance, 3);
            Assert.True(File.Exists(Path.Combine(dataPath, "Statistics", "Statistics")));
            Assert.Equal(10f, PluginManager.AchievementProgress("Achievement02"));
            // 29 m of 10 km is 29 / 10000 = 0.0029, reported as 0.29, the same percent scale as
            // the 10 for one level of ten above.
            Assert.Equal(0.29f, PluginManager.AchievementProgress("Achievement18"), 3);

            // A run at the maximum hides the reward; a later one with a reward shows it again.
            AddCurrencyRewardAtEndOfGame.Instance.OnCurrencyRewardCalculated(0, true);
            AddCurrencyRewardAtEndOfGame.Instance.OnCurrencyRewardCalculated(50, false);
            Assert.True(reward.gameObject.activeSelf);

            Press(next);
            // Next loads the next level in place: the same GameManager instance reports level02
            // once its IsLevelLoaded is true again.
            Assert.True(Host.RunUntil(() => game.IsLevelLoaded && GameSettings.Instance.loadedLevelSettings.LevelName == "level02", 100));
            Assert.Equal(GameState.WaitingForPlayer, game.GameState);
            // Time runs again and no menu is open, so the end screen's pause is undone by the
            // load.
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(MenuManager.Instance.CurrentMenu);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void NextAfterAModesLastLevelGoesToTheNextModeAndTheLastModesLastLevelOpensTheCongratulations()
        {
            // level03 is the last Beginner level, so Next has to switch mode instead of going to a
            // level04.
            GameManager game = LoadGame(GameMode.Beginner, "level03");
            game.Vehicle.transform.position = new Vector3(0f, 0f, 50f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
            // Checked before Next so that the later Congratulations opening is known to come from
            // the last mode's end only.
            Assert.Equal(MenuWindow.MenuState.Closed, MenuManager.Instance.GetMenu("CongratulationsMenu").CurrentMenuState);
            Press(next);
            Assert.True(Host.RunUntil(() => game.IsLevelLoaded && GameSettings.Instance.loadedLevelSettings.GameMode == GameMode.Advanced, 100));
            Assert.Equal("level01", GameSettings.Instance.loadedLevelSettings.LevelName);

            // The Extreme mode loads the Truck prefab; reusing the default vehicle's builder gives
            // it a single body without a trailer.
            Host.Prefabs["Vehicles/Truck"] = Host.Prefabs["Vehicles/Default"];
            GameSettings.Instance.levelSettings.GameMode = GameMode.Extreme;
            GameSettings.Instance.levelSettings.LevelName = "level02";
            UnitySceneManager.LoadUnityScene(UnitySceneManager.GameSceneName);
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && GameSettings.Instance.loadedLevelSettings.GameMode == GameMode.Extreme, 100));
            game = GameManager.Instance;
            game.Vehicle.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // Turned by 90 degrees and placed at this point, the car stands in the end zone of the
            // Extreme level02, as the wait for the end screen then proves.
            game.Vehicle.transform.position = new Vector3(27.2f, 0f, 70f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 400));
            // Extreme level02 is the last level of the last mode, so its end opens
            // CongratulationsMenu on top of the end menu.
            Assert.Equal("CongratulationsMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AFailedRunShowsTheFailSignCountsTheFailSkipUnlocksTheNextLevelAndRetryRestarts()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level02");
            // Half a metre under the mine's position puts the vehicle inside its trigger, which
            // fails the run.
            game.Vehicle.transform.position = Object.FindObjectOfType<Mine>().transform.position - new Vector3(0f, 0.5f, 0f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 100));
            // The time text counts up to the scored time; waiting for it means the end screen has
            // finished its display before the checks.
            Assert.True(Host.RunUntil(() => screen.timeFont.text == TextUtils.TimeFormater(game.Score.ScoredTime), 300));

            Assert.True(screen.failSign.gameObject.activeSelf);
            Assert.False(screen.stars.star1.activeSelf);
            Assert.True(screen.buttonsFailure.activeSelf && screen.elementsFailure.activeSelf && !next.gameObject.activeSelf);
            Assert.Equal("Try again", comment.Text);
            Assert.Equal("0", reward.Text);
            // A failed run asks for no world rank, so no leaderboard name was set.
            Assert.Null(PluginManager.WorldRankLeaderboard);
            Assert.Equal(1, StatisticsManager.Instance.Data.currentLevelStats.FailsCount);
            Assert.Equal(0, StatisticsManager.Instance.Data.GameStatTotal.levelsMin1Stars);

            // Skipping the level needs the skip-level consumable; it is used up by the unlock.
            Press(skip);
            // Without the consumable the first press changes nothing: the third level of the mode,
            // index 2, stays locked.
            Assert.Equal(LevelState.Locked, game.CurrentModeScoreData[2].LevelState);
            StoreBilling.MarkPurchased("iap_skip_level");
            Press(skip);
            // Read back through LevelScoreDataManager instead of CurrentModeScoreData, so the
            // unlock has to be saved, not only set in memory.
            Assert.Equal(LevelState.Unlocked, LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Kids, VehicleType.Default)[2].LevelState);
            // The unlock uses up the item and the button hides with it, so a second skip is not
            // offered.
            Assert.False(StoreBilling.IsPurchased("iap_skip_level") || skip.gameObject.activeSelf);

            Press(retry);
            Assert.Equal(GameState.WaitingForPlayer, game.GameState);
            // Retry puts the vehicle back on its start point, the origin, and undoes the end
            // screen's pause and menu.
            Assert.Equal(Vector3.zero, game.Vehicle.transform.position);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(MenuManager.Instance.CurrentMenu);
            Assert.Empty(Host.Exceptions);

            // Without the comment the next end goes on as before.
            Object.Destroy(comment.gameObject);
            Host.Frame();
            game.Vehicle.transform.position = Object.FindObjectOfType<Mine>().transform.position - new Vector3(0f, 0.5f, 0f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 100));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EveryNthRetryOpensTheModeMenuWhileNoLevelPackIsBought()
        {
            // A remote interval of 2 makes every second retry open the mode menu instead of
            // restarting.
            PluginManagerUtil.RemoteParameters["MODE_POPUP_INTERVAL"] = "2";
            GameManager game = LoadGame(GameMode.Beginner, "level01");
            int restarts = 0;
            game.GameRestart += () => restarts++;

            // First press restarts the level; second press is the second retry, which opens
            // GameMode and does not restart, so restarts stays at 1.
            Press(retryWithModeMenu);
            Press(retryWithModeMenu);
            Assert.Equal(1, restarts);
            Assert.Equal("GameMode", MenuManager.Instance.CurrentMenu.name);

            // With the deluxe pack bought, the interval no longer applies: both further presses
            // restart, taking restarts from 1 to 3.
            StoreBilling.MarkPurchased("iap_deluxe");
            Press(retryWithModeMenu);
            Press(retryWithModeMenu);
            Assert.Equal(3, restarts);
        }

        [Fact]
        public void ReversingAndHitsGoToTheVehiclesStatsThatTheNextSessionKeeps()
        {
            GameManager game = LoadGame(GameMode.Beginner, "level01");
            Vehicle car = game.Vehicle;
            // Each step starts the run or adds distance: 0 to 1, then 4 m forwards to 5, then 3 m
            // back to 2; two frames per step let the vehicle measure the move.
            foreach (float z in new[] { 1f, 5f, 2f })
            {
                car.transform.position = new Vector3(0f, 0f, z);
                Host.Frames(2);
            }
            // The hit is sent as a message with a new wall collider, so no physics contact is
            // needed; it counts a collision and restarts the clean distance.
            car.SendMessage("OnCollisionEnter", new Collision(New("Wall", typeof(BoxCollider)).GetComponent<BoxCollider>(), new ContactPoint(Vector3.zero)));
            // From 2 to 3 is the 1 m after the hit, which also brings the car into the level's end
            // zone.
            car.transform.position = new Vector3(0f, 0f, 3f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 100));

            // 4 m forwards, 3 m in reverse, the hit, then 1 m: clean since the hit.
            StatisticsData.CarStats carStats = StatisticsManager.Instance.Data.currentCarStats;
            // Distance 5 is the 4 m plus the 1 m after the hit; the move to z = 1 that started the
            // run is not counted.
            Assert.Equal((5f, 3f, 1f), (carStats.Distance, carStats.DistanceReverse, carStats.DistanceClean));
            Assert.Equal(1f, PluginManager.AchievementProgress("Achievement20"));

            // Resetting the host and booting again reloads the statistics from their saved file,
            // so the values below prove they were written.
            Host.Reset();
            BootToMenu();
            StatisticsData stats = StatisticsManager.Instance.Data;
            Assert.Equal(5f, stats.carStats[VehicleType.Default].Distance);
            Assert.Equal((1, 1, 1), (stats.GameStatTotal.Collisions, stats.maxConsecutiveHits, stats.LevelHistory.Count));
            // The key joins mode, difficulty, vehicle and level with slashes; a run that ended
            // this way is counted as a fail for level01.
            Assert.Equal(1, stats.levelStats["Beginner/Kids/Default/level01"].FailsCount);
        }

        [Fact]
        public void TheAchievementButtonsShowTheListAndReportThroughThePlugIn()
        {
            BootToMenu();
            Button open = null, register = null;
            // Host.Build makes the buttons outside a scene load, directly in the menu that
            // BootToMenu reached.
            Host.Build(() =>
            {
                open = TouchButton("Open", New("Panel"), typeof(ParkingGame.Achievements.OpenAchievementsCommand));
                register = TouchButton("Register", New("Panel"), typeof(ParkingGame.Achievements.RegisterAchievementCommand));
            });
            Press(open);
            Press(register);
            // OpenAchievementsCommand shows the list once, and RegisterAchievementCommand reports
            // Achievement01 as reached through the plug-in.
            Assert.Equal(1, PluginManager.AchievementsShown);
            Assert.True(PluginManager.IsAchievementReached("Achievement01"));
        }

        [Fact]
        public void TheEndAnimationSlowsTimeAndFliesTheCameraRoundTheCarBeforeTheRunIsScored()
        {
            ParkingGame.Cameras.CarCameras carCamera = null;
            // Uses the gameplay tests' loader with extra objects built into the game scene before
            // the GameManager, so the camera, camera settings and end animation are there when the
            // level loads.
            GameManager game = GameplayTests.LoadGame(GameMode.Beginner, "level01", GameDifficulty.Kids, () =>
            {
                carCamera = New("CarCamera", typeof(Camera), typeof(ParkingGame.Cameras.CarCameras)).GetComponent<ParkingGame.Cameras.CarCameras>();
                New("CameraSettingsManager", typeof(ParkingGame.Cameras.CameraSettingsManager));
                New("EndGameAnimation", typeof(BoxCollider), typeof(ObserverCollider), typeof(EndGameAnimation));
            });
            bool finished = false;
            // GameFinished fires only after the end animation, so it marks the point where the run
            // is scored.
            game.GameFinished += () => finished = true;
            game.Vehicle.transform.position = new Vector3(0f, 0f, 30f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
            // Recorded when the end screen state is reached, before the animation moves the
            // camera, for the comparison after 30 frames.
            float yaw = carCamera.yawAngle, distance = carCamera.distance;

            // For 1.5 s of real time the camera turns away and game time runs at a fifth.
            Host.Frames(30);
            Assert.False(finished);
            // The score is still null while the animation runs; the run is scored only when it
            // ends.
            Assert.Null(game.Score);
            Assert.Equal(0.2f, Time.timeScale, 3);
            Assert.True(carCamera.yawAngle > yaw && carCamera.distance > distance);
            Assert.True(Host.RunUntil(() => finished, 60));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameResult.Success, game.GameResult);
            Assert.NotNull(game.Score);

            // A key ends it at once.
            game.RestartLevel();
            finished = false;
            game.Vehicle.transform.position = new Vector3(0f, 0f, 1f);
            Host.Frames(2);
            game.Vehicle.transform.position = new Vector3(0f, 0f, 30f);
            Assert.True(Host.RunUntil(() => game.GameState == GameState.EndGameScreen, 300));
            // Pressing Space during the animation skips the rest of it; three frames are enough
            // for GameFinished to fire.
            Host.PressKey(KeyCode.Space);
            Host.Frames(3);
            Assert.True(finished);
            Assert.Empty(Host.Exceptions);

            // Once the animation is gone, a level load goes on without it.
            Object.Destroy(Object.FindObjectOfType<EndGameAnimation>().gameObject);
            Host.Frame();
            game.LoadLevel();
            Assert.Empty(Host.Exceptions);
        }
    }
}
