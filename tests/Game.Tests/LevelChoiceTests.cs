/*
 * Exercises choosing a game mode and a level from the menu, and the rules around locked levels,
 * saved scores, career-mode greying and target times. BootToMissionList stores the level settings,
 * registers builders for the mission button prefab and for the menu and game scenes, then boots
 * into the menu, so it must run before anything reads the scene fields. Presses go through
 * Button.OnButtonDown and OnButtonUp followed by a frame. The tests then read GameSettings,
 * MenuManager state, saved level scores and the SDK calls recorded in AndroidJavaClass.Calls.
 */
using System.Linq;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menu scene as the game builds it for choosing: a mode button, the mode's name, the mission
    /// list and the menus (kept by the MenuManager across scenes), with the UnlockLevel popup.
    /// </summary>
    public class LevelChoiceTests : HostTest
    {
        /// <summary>
        /// These scene fields stay null until BootToMenu runs the menu builder registered in
        /// BootToMissionList.
        /// </summary>
        private MissionListManager menuList;
        private UnlockLevel unlockLevel;
        private Label modeName;
        private Button beginnerButton;
        private Button unlockAllButton;

        /// <summary>
        /// Resets the garage's current vehicle type so the Truck chosen in the score test does not
        /// carry into the next test.
        /// </summary>
        public override void Dispose()
        {
            Garage.GarageConfigDataManager.Instance.Config.CurrentVehicleType = VehicleType.NotSet;
            base.Dispose();
        }

        /// <summary>
        /// The BoxCollider and ObserverCollider are what a touch hits, and Button turns that hit
        /// into a press. With no parent the object sits at the scene root, and SetParent with false
        /// keeps its local transform.
        /// </summary>
        private static Button TouchButton(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name, typeof(BoxCollider), typeof(ObserverCollider), typeof(Button));
            go.transform.SetParent(parent, false);
            return go.GetComponent<Button>();
        }

        /// <summary>
        /// The exSpriteFont is created with the object before Label is added, and the popup's
        /// missionName later takes it back from the label's object.
        /// </summary>
        private static Label NewLabel(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(exSpriteFont));
            go.transform.SetParent(parent, false);
            return go.AddComponent<Label>();
        }

        /// <summary>A mission list with its scroll list, its elements made from the mission prefab.</summary>
        private static MissionListManager NewMissionList()
        {
            // The list needs a collider and ObserverCollider like a button, and its ScrollList is
            // wired into the manager by hand. The prefab is only found after BootToMissionList
            // registers a builder for "Menu/MissionButton", so the scene builders are the only
            // callers.
            GameObject go = new GameObject("MissionList", typeof(BoxCollider), typeof(ObserverCollider), typeof(ScrollList));
            MissionListManager manager = go.AddComponent<MissionListManager>();
            manager.list = go.GetComponent<ScrollList>();
            manager.elementPrefab = (GameObject)Resources.Load("Menu/MissionButton");
            return manager;
        }

        /// <summary>
        /// Mode, the Baby difficulty and level01 are stored before booting so the mission list
        /// built in the menu scene reads them. The test's mode is whatever is passed in, while
        /// difficulty and level are always Baby and level01.
        /// </summary>
        private void BootToMissionList(GameMode mode)
        {
            GameSettings.Instance.levelSettings.GameMode = mode;
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Baby;
            GameSettings.Instance.levelSettings.LevelName = "level01";
            // Each instantiated mission button can be pressed like a touch button, and it gets a
            // lock icon and a reward label that the score test reads back. Its levelName starts as
            // the game scene's name.
            Host.Prefabs["Menu/MissionButton"] = go =>
            {
                go.AddComponent<BoxCollider>();
                go.AddComponent<ObserverCollider>();
                go.AddComponent<Button>();
                MissionButton mission = go.AddComponent<MissionButton>();
                mission.levelName = UnitySceneManager.GameSceneName;
                mission.lockIcon = new GameObject("Lock");
                mission.lockIcon.transform.SetParent(go.transform, false);
                mission.rewardLabel = NewLabel("Reward", go.transform);
            };
            Host.Scenes["menu"] = () =>
            {
                // The windows are parented to MenuManager.Instance so that lookups by name such as
                // Find, OpenMenu and GetMenu reach them.
                foreach (string name in new[] { "BackgroundMenu", "Loading", "UnlockLevel" })
                {
                    GameObject window = new GameObject(name, typeof(MenuWindow));
                    window.transform.SetParent(MenuManager.Instance.transform, false);
                }
                GameObject popup = MenuManager.Instance.transform.Find("UnlockLevel").gameObject;
                // UnlockLevel is marked as a popup, so opening it sets CurrentPopupMenu, which is
                // where the locked-level test looks for it.
                popup.GetComponent<MenuWindow>().windowType = MenuWindowType.PopupWindow;
                unlockLevel = popup.AddComponent<UnlockLevel>();
                unlockLevel.unlockLevel = TouchButton("UnlockOne", popup.transform);
                unlockLevel.unlockAllLevels = TouchButton("UnlockAll", popup.transform);
                unlockLevel.missionName = NewLabel("MissionName", popup.transform).GetComponent<exSpriteFont>();
                unlockLevel.mission = new GameObject("Mission", typeof(TextMesh)).GetComponent<TextMesh>();

                // The Beginner button carries the command that sets the mode and tries to start,
                // so one press changes GameSettings and the mode label.
                beginnerButton = TouchButton("Beginner");
                SetGameModeAndTryStartGameCommand command = beginnerButton.gameObject.AddComponent<SetGameModeAndTryStartGameCommand>();
                command.gameMode = GameMode.Beginner;
                command.tishi = "1";
                modeName = NewLabel("ModeName", null);
                modeName.gameObject.AddComponent<SetGameModeName>().displayNames = new SetGameModeName.GameModeDisplay[0];
                unlockAllButton = TouchButton("UnlockAllLevels");
                unlockAllButton.gameObject.AddComponent<UnlockAllLevelsCommand>();
                // Keeping the menu's list lets the first test tell it apart from the second list
                // that the game scene creates.
                menuList = NewMissionList();
            };
            Host.Scenes["game"] = () =>
            {
                // The game scene builds its own GameManager and a second mission list, so a level
                // can be picked again from inside the game.
                new GameObject("GameManager", typeof(GameManager));
                NewMissionList();
            };
            BootToMenu();
        }

        /// <summary>Presses the button as the controller navigation does, then runs a frame.</summary>
        private static void Press(Component component)
        {
            Button button = component.GetComponent<Button>();
            button.OnButtonDown();
            button.OnButtonUp();
            Host.Frame();
        }

        /// <summary>
        /// Entries come back in child order, so index 0 is level01 and index 2 is level03 in these
        /// tests.
        /// </summary>
        private static MissionButton[] Entries(MissionListManager list) => list.GetComponentsInChildren<MissionButton>();

        /// <summary>
        /// Boots in Advanced and switches to Beginner, then picks level02 and loads it. Picking
        /// level01 from inside the game then keeps the same GameManager.
        /// </summary>
        [Fact]
        public void PressingAModeAndThenALevelLoadsTheGameSceneForThemAndTheSameSceneryReloadsInPlace()
        {
            BootToMissionList(GameMode.Advanced);
            Assert.Equal("高级", modeName.Text);

            Press(beginnerButton);
            Assert.Equal(GameMode.Beginner, GameSettings.Instance.levelSettings.GameMode);
            Assert.Equal("初级", modeName.Text);
            Assert.Contains("com.obritra.sdk.U3dPlugin.getGameProgress(Scene_Stage_PTCS,,,,)", AndroidJavaClass.Calls);
            Assert.Equal(new[] { "level01", "level02", "level03" }, Entries(menuList).Select(e => e.LevelName));

            // BackgroundMenu is opened first so the test can see it move to Closing once a level
            // is picked.
            MenuManager.Instance.OpenMenu("BackgroundMenu", false);
            // Index 1 is the second entry, level02.
            Press(Entries(menuList)[1]);
            Assert.Equal("level02", GameSettings.Instance.levelSettings.LevelName);
            Assert.Equal("Loading", MenuManager.Instance.CurrentMenu.name);
            Assert.Equal(MenuWindow.MenuState.Closing, MenuManager.Instance.GetMenu("BackgroundMenu").CurrentMenuState);
            Assert.Contains(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOS(112"));

            // Gives the load up to 100 frames, and RunUntil returns false if the condition has not
            // held by then. The loaded settings are copies taken at load, which is why they are
            // read from loadedLevelSettings.
            Assert.True(Host.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsLevelLoaded && !UnitySceneManager.IsLoading, 100));
            GameManager game = GameManager.Instance;
            Assert.Equal(GameMode.Beginner, GameSettings.Instance.loadedLevelSettings.GameMode);
            Assert.Equal("level02", GameSettings.Instance.loadedLevelSettings.LevelName);
            Assert.Null(MenuManager.Instance.CurrentMenu);

            // The game scene's own list: level01 has the same scenery, so the scene stays.
            MissionListManager gameList = Object.FindObjectsOfType<MissionListManager>().Single(list => list != menuList);
            // Entry 0 of the game-scene list is level01, which the existing comment says shares
            // level02's scenery. After three frames the same GameManager instance must still be
            // live and no load may be running.
            Press(Entries(gameList)[0]);
            Host.Frames(3);
            Assert.Same(game, GameManager.Instance);
            Assert.Equal("level01", GameSettings.Instance.loadedLevelSettings.LevelName);
            Assert.Null(MenuManager.Instance.CurrentMenu);
            Assert.False(UnitySceneManager.IsLoading);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Level03, at index 2, starts locked in Beginner/Baby. Pressing it opens the popup and
        /// loads nothing. Neither the free unlock nor the unpurchased unlock-all changes anything,
        /// and only after MarkPurchased does the unlock-all button open every level.
        /// </summary>
        [Fact]
        public void ALockedLevelOpensUnlockLevelAndStaysLockedUntilAllLevelsAreBought()
        {
            BootToMissionList(GameMode.Beginner);
            MissionButton level3 = Entries(menuList)[2];
            Assert.Equal(LevelState.Locked, level3.State);

            Press(level3);
            Assert.Equal("UnlockLevel", MenuManager.Instance.CurrentPopupMenu.name);
            // LevelID counts from 1, so the entry at index 2 gives 3.
            Assert.Equal(3, unlockLevel.LevelID);
            Assert.Equal("提前试玩任务3", unlockLevel.mission.text);
            // The chosen level is still level01 because pressing a locked entry does not store its
            // name.
            Assert.Equal("level01", GameSettings.Instance.levelSettings.LevelName);
            Assert.False(UnitySceneManager.IsLoading);

            // The free unlock waits for a rewarded ad the SDK does not have; the purchase is not paid.
            Press(unlockLevel.unlockLevel);
            Host.Frames(3);
            Assert.Equal("暂无广告", jishiqi.Instance.Message);
            Press(unlockLevel.unlockAllLevels);
            Press(unlockAllButton);
            // The lock must hold both in the list and in the saved scores for
            // Beginner/Baby/Default.
            Assert.Equal(LevelState.Locked, Entries(menuList)[2].State);
            Assert.Equal(LevelState.Locked, LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default)[2].LevelState);

            StoreBilling.MarkPurchased("iap_level_all");
            Press(unlockAllButton);
            Assert.All(Entries(menuList), entry => Assert.Equal(LevelState.Unlocked, entry.State));
            // The check runs against a different mode, difficulty and vehicle, which shows the
            // purchase unlocks every saved score table and not only the one shown.
            Assert.All(LevelScoreDataManager.Instance.LoadModeScores(GameMode.Extreme, GameDifficulty.Kids, VehicleType.Truck), score => Assert.Equal(LevelState.Unlocked, score.LevelState));
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Saves scores for Beginner/Baby/Default and then clears the cache, so the list has to
        /// read the saved data. The Truck is chosen before boot so the list can centre on its
        /// entry.
        /// </summary>
        [Fact]
        public void TheListShowsTheSavedScoresAndTheConfigAndSelectsTheCurrentVehiclesEntry()
        {
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Baby;
            var scores = LevelScoreDataManager.Instance.LoadModeScores(GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            scores[0].ScoreBest = 1234;
            scores[0].StarCount = 2;
            scores[0].TimeBest = 12.5f;
            scores[1].StarCount = 3;
            LevelScoreDataManager.Instance.SaveModeScores(scores, GameMode.Beginner, GameDifficulty.Baby, VehicleType.Default);
            LevelScoreDataManager.Instance.ClearScoresCache();
            Garage.GarageConfigDataManager.Instance.Config.CurrentVehicleType = VehicleType.Truck;

            BootToMissionList(GameMode.Beginner);
            MissionButton[] entries = Entries(menuList);
            // Level01 and level02 open and level03 locked, and the lock icon is active only on the
            // locked entry.
            Assert.Equal(new[] { LevelState.Unlocked, LevelState.Unlocked, LevelState.Locked }, entries.Select(e => e.State));
            Assert.Equal(new[] { false, false, true }, entries.Select(e => e.lockIcon.activeSelf));
            Assert.Equal((1234, 2, 12.5f), (entries[0].Score, entries[0].StarCount, entries[0].Time));
            Assert.Equal(Enumerable.Range(1, 3).Select(i => "Easy parking " + i), entries.Select(e => e.Description));
            Assert.Equal(new[] { 50f, 100f, 150f }, entries.Select(e => e.Distance));
            // Each star takes a quarter of the reward; three stars leave none.
            Assert.Equal(new[] { 50, 0, 300 }, entries.Select(e => e.Reward));
            Assert.Equal("50", entries[0].rewardLabel.Text);

            // The truck is second in the vehicle order: the second entry is at the list's centre.
            Assert.Equal(1, menuList.list.CalculateCurrentElement());
            // The second entry's height equals the list's own, compared to 4 decimal places.
            Assert.Equal(menuList.transform.position.y, entries[1].transform.position.y, 4);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Advanced is tied to the iap_level_Fun item and Extreme to iap_level_all. Each starts
        /// grey and turns normal either when its item is bought or once all levels are unlocked.
        /// </summary>
        [Fact]
        public void ACareerModeIsGreyUntilItsLevelsAreAllUnlockedOrItsItemIsBought()
        {
            // Materials with a null shader only serve as markers, which Assert.Same compares by
            // reference.
            Material normal = new Material((Shader)null), grey = new Material((Shader)null);
            ShowElementWithCarrerCompleted advanced = null, extreme = null;
            Host.Build(() =>
            {
                advanced = new GameObject("Advanced", typeof(MeshRenderer)).AddComponent<ShowElementWithCarrerCompleted>();
                extreme = new GameObject("Extreme", typeof(MeshRenderer)).AddComponent<ShowElementWithCarrerCompleted>();
                (advanced.gameMode, advanced.itemID, extreme.gameMode, extreme.itemID) = (GameMode.Advanced, IAP.IAPItemID.iap_level_Fun, GameMode.Extreme, IAP.IAPItemID.iap_level_all);
                foreach (ShowElementWithCarrerCompleted mode in new[] { advanced, extreme })
                    (mode.normalMaterial, mode.dissabledMaterial) = (normal, grey);
            });
            Assert.Same(grey, advanced.GetComponent<Renderer>().material);

            // Deluxe includes the Advanced pack, not the unlock of all levels.
            StoreBilling.MarkPurchased("iap_deluxe");
            // The true argument, together with the purchase already marked in StoreBilling, makes
            // the purchase complete in the test, and the Advanced element updates at once.
            IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_deluxe, true);
            Assert.Same(normal, advanced.GetComponent<Renderer>().material);
            Assert.Same(grey, extreme.GetComponent<Renderer>().material);

            LevelScoreDataManager.Instance.UnlockAllLevels();
            // Extreme is turned off and on again so the component checks the unlock once more when
            // it is re-enabled.
            extreme.gameObject.SetActive(false);
            extreme.gameObject.SetActive(true);
            Assert.Same(normal, extreme.GetComponent<Renderer>().material);
            StoreBilling.MarkPurchased("iap_more_time");
            // A purchase that has nothing to do with Extreme must leave it in its normal material.
            IAP.StoreManager.Instance.TryPurchuase(IAP.IAPItemID.iap_more_time, true);
            Assert.Same(normal, extreme.GetComponent<Renderer>().material);
        }

        /// <summary>
        /// ModifySettings returns settings derived from level. For a 30 s target, Baby keeps 30 and
        /// Kids gives 60, while Fun gives 37 with a DefaultTimeLimit of 38, and the more-time
        /// purchase raises Fun to 56.
        /// </summary>
        [Fact]
        public void TheTargetTimeGrowsWithTheEasierDifficultiesAndTheMoreTimePurchase()
        {
            LevelSettingsModifierManager modifier = LevelSettingsModifierManager.Instance;
            ParkingGame.Levels.LevelSettings level = new ParkingGame.Levels.LevelSettings { LevelName = "level01", TargetTime = 30f };
            Assert.Equal(30f, modifier.ModifySettings(level, GameDifficulty.Baby).TargetTime);
            Assert.Equal(60f, modifier.ModifySettings(level, GameDifficulty.Kids).TargetTime);
            ParkingGame.Levels.LevelSettings fun = modifier.ModifySettings(level, GameDifficulty.Fun);
            Assert.Equal((37f, 38f), (fun.TargetTime, (float)fun.LevelParameters["DefaultTimeLimit"]));

            StoreBilling.MarkPurchased("iap_more_time");
            Assert.Equal(56f, modifier.ModifySettings(level, GameDifficulty.Fun).TargetTime);
            // The source settings keep their 30 s, so ModifySettings does not write into the
            // object it is given.
            Assert.Equal(30f, level.TargetTime);
        }

        [Fact]
        public void DisableObjectInModeHidesTheObjectOnlyInItsModes()
        {
            // The mode is set before Build so both components see Extreme when they start.
            GameSettings.Instance.levelSettings.GameMode = GameMode.Extreme;
            DisableObjectInMode hidden = null, shown = null;
            Host.Build(() =>
            {
                (hidden = new GameObject().AddComponent<DisableObjectInMode>()).gameMode = new[] { GameMode.Beginner, GameMode.Extreme };
                (shown = new GameObject().AddComponent<DisableObjectInMode>()).gameMode = new[] { GameMode.Advanced };
            });
            // Extreme is in the hidden object's list, so that object is turned off. The other
            // object lists only Advanced and stays active.
            Assert.False(hidden.gameObject.activeSelf);
            Assert.True(shown.gameObject.activeSelf);
        }
    }
}
