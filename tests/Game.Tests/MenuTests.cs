/*
 * Drives menu behaviour through simulated touches, controller calls and plug-in events.
 * StartMenuScene builds a scene with a MenuManager and its windows, an orthographic GUI camera
 * carrying the DragObserver, and whatever the test adds, then starts it and runs a frame. Touch
 * sets one touch and runs a frame, so each phase is handled in its own frame, and Tap then clears
 * the touches. Every root object goes into roots so Dispose can destroy them in reverse order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A menu scene as the game builds it: the GUI camera with the DragObserver, the MenuManager with
    /// its windows, and buttons whose colliders the touches hit.
    /// </summary>
    public class MenuTests : HostTest
    {
        /// <summary>
        /// Buttons built at the origin sit at this screen point in front of the GUI camera, and
        /// outside is a point that hits none of them.
        /// </summary>
        private static readonly Vector2 center = new Vector2(640f, 360f);
        private static readonly Vector2 outside = new Vector2(100f, 100f);

        /// <summary>
        /// Every root object the scene builds, in creation order, for Dispose to destroy.
        /// </summary>
        private readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Destroys the scene's objects last-built first, so those that listen to the plug-in's
        /// static events stop listening, as they do when their scene unloads.
        /// </summary>
        public override void Dispose()
        {
            for (int i = roots.Count - 1; i >= 0; i--)
                Object.DestroyImmediate(roots[i]);
            base.Dispose();
        }

        private GameObject Root(GameObject go)
        {
            roots.Add(go);
            return go;
        }

        /// <summary>Builds the menu scene with windows (name, popup?) and runs a frame.</summary>
        private void StartMenuScene(System.Action build, params (string name, bool popup)[] windows)
        {
            Host.Scenes["menu"] = () =>
            {
                GameObject manager = Root(new GameObject("MenuManager", typeof(MenuManager)));
                foreach (var window in windows)
                {
                    GameObject go = new GameObject(window.name);
                    go.transform.SetParent(manager.transform, false);
                    go.AddComponent<MenuWindow>().windowType = window.popup ? MenuWindowType.PopupWindow : MenuWindowType.Window;
                }
                GameObject guiCamera = Root(new GameObject("GuiCamera", typeof(Camera), typeof(DragObserver)));
                // Orthographic, at z -10 and facing the origin, so any object at z 0 or -1 is in
                // view and can be hit by a ray from the screen centre.
                guiCamera.GetComponent<Camera>().orthographic = true;
                guiCamera.transform.position = new Vector3(0f, 0f, -10f);
                build();
            };
            Host.Start("menu");
            Host.Frame();
        }

        /// <summary>A button in front of the GUI camera, in the middle of the screen.</summary>
        private GameObject TouchButton(params System.Type[] components)
        {
            GameObject go = Root(new GameObject("Button", typeof(BoxCollider), typeof(ObserverCollider), typeof(Button)));
            foreach (System.Type type in components)
                go.AddComponent(type);
            return go;
        }

        private static GameObject OpenMenuButton(GameObject button, string menuName)
        {
            button.AddComponent<OpenMenuCommand>().menuName = menuName;
            return button;
        }

        /// <summary>
        /// Each call replaces all current touches with this one and runs exactly one frame.
        /// </summary>
        private static void Touch(TouchPhase phase, Vector2 position, int fingerId = 0)
        {
            Host.SetTouches(new Touch { fingerId = fingerId, phase = phase, position = position });
            Host.Frame();
        }

        private static void Tap(Vector2 position)
        {
            // Began and Ended come in separate frames, as a real tap does. Clearing the touches
            // afterwards keeps the ended touch from being seen again on the next frame.
            Touch(TouchPhase.Began, position);
            Touch(TouchPhase.Ended, position);
            Host.SetTouches();
        }

        /// <summary>
        /// Uses one dim colour with alpha 0.6 and one transparent colour with alpha 0, and fades
        /// between them over 0.1 s.
        /// </summary>
        private static Dimmer NewDimmer(string name)
        {
            GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            Dimmer dimmer = go.AddComponent<Dimmer>();
            dimmer.animationTime = 0.1f;
            dimmer.colorsDimm = new[] { new Color(0f, 0f, 0f, 0.6f) };
            dimmer.colorsTransparent = new[] { new Color(0f, 0f, 0f, 0f) };
            return dimmer;
        }

        private static bool Shown(Dimmer dimmer)
        {
            return dimmer.GetComponent<Renderer>().enabled;
        }

        /// <summary>
        /// Reads the alpha of the first vertex colour, which is what the fade changes.
        /// </summary>
        private static float Alpha(Dimmer dimmer)
        {
            return dimmer.GetComponent<MeshFilter>().mesh.colors[0].a;
        }

        /// <summary>
        /// Opens MainMenu, then taps the button. The sound starts on touch-down while the menu is
        /// still MainMenu, and Shop opens only on touch-up. Escape then goes back to MainMenu.
        /// </summary>
        [Fact]
        public void ATapOnAButtonOpensItsMenuWithSoundAndTheBackKeyReturns()
        {
            GameObject button = null;
            StartMenuScene(() =>
            {
                button = OpenMenuButton(TouchButton(typeof(AudioSource), typeof(ButtonSound)), "Shop");
                button.GetComponent<AudioSource>().clip = new AudioClip();
            }, ("MainMenu", false), ("Shop", false));
            MenuManager.Instance.OpenMenu("MainMenu", false);

            Touch(TouchPhase.Began, center);
            Assert.True(button.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
            Touch(TouchPhase.Ended, center);

            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
            Assert.Contains("com.obritra.sdk.U3dPlugin.getGameProgress(Scene_Stage_SCCS,,,,)", AndroidJavaClass.Calls);
            // Opening Shop records a getGameProgress call but none with code 118.
            Assert.DoesNotContain(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOS(118"));

            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// First the close happens without animation and then with it, each followed by 30 frames.
        /// Both times Shop ends Closed, MenuOpened never fires and no window is still counted in
        /// WindowsInCycle.
        /// </summary>
        [Fact]
        public void AMenuClosedDuringItsOpeningStaysClosedAndRaisesNoOpened()
        {
            StartMenuScene(() => { }, ("Shop", false));
            List<string> opened = new List<string>();
            MenuManager.Instance.MenuOpened += menu => opened.Add(menu.name);
            MenuWindow shop = MenuManager.Instance.GetMenu("Shop");

            MenuManager.Instance.OpenMenu("Shop");
            MenuManager.Instance.CloseMenu("Shop", false);
            Host.Frames(30);
            Assert.Equal(MenuWindow.MenuState.Closed, shop.CurrentMenuState);

            MenuManager.Instance.OpenMenu("Shop");
            MenuManager.Instance.CloseMenu("Shop");
            Host.Frames(30);
            Assert.Equal(MenuWindow.MenuState.Closed, shop.CurrentMenuState);
            Assert.Empty(opened);
            Assert.Equal(0, MenuManager.Instance.WindowsInCycle);
        }

        [Fact]
        public void OpenMenuCommandCallsTheSdkOnlyWithTheDjsPreferenceSetToOne()
        {
            // PauseMenu is a popup, opened by a button at the screen centre.
            StartMenuScene(() => OpenMenuButton(TouchButton(), "PauseMenu"), ("PauseMenu", true));
            // A djs value of 2 opens the menu without making call 105.
            PlayerPrefs.SetInt("djs", 2);
            Tap(center);
            Assert.DoesNotContain(AndroidJavaClass.Calls, call => call.Contains("U3dCallIOS(105"));

            // GoBack closes the popup so the second tap opens it again.
            MenuManager.Instance.GoBack(false);
            PlayerPrefs.SetInt("djs", 1);
            Tap(center);
            Assert.Equal("PauseMenu", MenuManager.Instance.CurrentPopupMenu.name);
            Assert.Contains("com.obritra.sdk.U3dPlugin.U3dCallIOS(105,strNull,strNull)", AndroidJavaClass.Calls);
        }

        /// <summary>
        /// The GuanYu button shows the About panel. While the panel is open, a tap on the Shop
        /// button opens no menu, and a tap on the panel closes it and lets Shop work again.
        /// </summary>
        [Fact]
        public void AnOpenAboutPanelSwallowsMenuPressesUntilATapClosesIt()
        {
            GameObject panel = null, shop = null;
            StartMenuScene(() =>
            {
                panel = Root(new GameObject("About", typeof(BoxCollider), typeof(ObserverCollider), typeof(About)));
                // At z -1 the panel sits between the camera and the GuanYu button, so once it is
                // shown it takes the centre taps.
                panel.transform.position = new Vector3(0f, 0f, -1f);
                panel.SetActive(false);
                OpenMenuButton(TouchButton(), "GuanYu").GetComponent<OpenMenuCommand>().go = panel;
                shop = OpenMenuButton(TouchButton(), "Shop");
                shop.transform.position = new Vector3(4f, 0f, 0f);
            }, ("Shop", false));
            // The test takes 72 screen pixels per world unit, so the Shop button at x 4 is hit at
            // 640 + 288 = 928.
            Vector2 shopOnScreen = new Vector2(640f + 4f * 72f, 360f);

            Tap(center);
            Assert.True(panel.activeSelf);
            Assert.True(About.isOpen);
            Tap(shopOnScreen);
            Assert.Null(MenuManager.Instance.CurrentMenu);

            Tap(center);
            Assert.False(panel.activeSelf);
            Assert.False(About.isOpen);
            Tap(shopOnScreen);
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
        }

        /// <summary>
        /// The first touch stays on the button, so moves are reported as deltas: 10, nothing for
        /// the Stationary frame, then 20. The Button's events come before the ObserverCollider's on
        /// both down and up, and the up opens Shop.
        /// </summary>
        [Fact]
        public void ATouchStaysWithItsColliderAndIsCancelledWhenItLeavesIt()
        {
            GameObject button = null;
            StartMenuScene(() => button = OpenMenuButton(TouchButton(), "Shop"), ("Shop", false));
            List<string> events = new List<string>();
            ObserverCollider observer = button.GetComponent<ObserverCollider>();
            observer.TouchDown += t => events.Add("down");
            observer.BeginMove += t => events.Add("begin");
            observer.Moving += t => events.Add("move " + t.deltaPosition.x);
            observer.EndMove += t => events.Add("end");
            observer.TouchUp += t => events.Add("up");
            observer.TouchCancel += t => events.Add("cancel");
            Button pressed = button.GetComponent<Button>();
            pressed.ButtonDown += b => events.Add("ButtonDown");
            pressed.ButtonUp += b => events.Add("ButtonUp");
            pressed.ButtonCancel += b => events.Add("ButtonCancel");

            Touch(TouchPhase.Began, center);
            Touch(TouchPhase.Moved, center + new Vector2(10f, 0f));
            Touch(TouchPhase.Stationary, center + new Vector2(10f, 0f));
            Touch(TouchPhase.Moved, center + new Vector2(30f, 0f));
            Touch(TouchPhase.Ended, center + new Vector2(30f, 0f));
            Assert.Equal(new[] { "ButtonDown", "down", "begin", "move 10", "move 20", "end", "ButtonUp", "up" }, events);

            // Closes Shop so the later check can show the cancelled touch opened nothing.
            MenuManager.Instance.GoBack(false);
            events.Clear();
            // Finger 1 leaves the collider, which cancels both the press and the observer touch,
            // and its Ended back on the button no longer counts. Finger 2 starts outside, so
            // ending on the button raises nothing.
            Touch(TouchPhase.Began, center, 1);
            Touch(TouchPhase.Moved, outside, 1);
            Touch(TouchPhase.Ended, center, 1);
            Touch(TouchPhase.Began, outside, 2);
            Touch(TouchPhase.Ended, center, 2);
            Assert.Equal(new[] { "ButtonDown", "down", "ButtonCancel", "cancel" }, events);
            Assert.Null(MenuManager.Instance.CurrentMenu);
        }

        /// <summary>
        /// Drives the Button through ButtonsHighlightSystem.IButtonActivator as the controller
        /// does. Leaving the button while it is held cancels the press once and opens nothing, and
        /// a plain down and up then opens Shop.
        /// </summary>
        [Fact]
        public void TheControllerPressesAButtonAsATouchDoes()
        {
            GameObject button = null;
            StartMenuScene(() => button = OpenMenuButton(TouchButton(), "Shop"), ("Shop", false));
            ButtonsHighlightSystem.IButtonActivator activator = button.GetComponent<Button>();
            int cancels = 0;
            button.GetComponent<Button>().ButtonCancel += b => cancels++;

            activator.OnPointerEnter();
            activator.OnButtonDown();
            activator.OnButtonUpdate();
            activator.OnPointerExit();
            activator.OnButtonUp();
            Assert.Equal(1, cancels);
            Assert.Null(MenuManager.Instance.CurrentMenu);

            activator.OnButtonDown();
            activator.OnButtonUp();
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
        }

        /// <summary>
        /// Tapping the button opens the Settings popup, which is mapped to the Popup layer.
        /// isEnabled turns true at once, while DimmerEnabled fires only after the fade, within 20
        /// frames, at alpha 0.6. Escape fades it back to alpha 0, hides the renderer and fires
        /// DimmerDisabled.
        /// </summary>
        [Fact]
        public void APopupMenuFadesItsDimmerInAndOutWhenItCloses()
        {
            Dimmer dimmer = null;
            DimmManager dimmManager = null;
            StartMenuScene(() =>
            {
                OpenMenuButton(TouchButton(), "Settings");
                dimmer = Root(NewDimmer("PopupDimmer").gameObject).GetComponent<Dimmer>();
                dimmManager = Root(new GameObject("DimmManager")).AddComponent<DimmManager>();
                dimmManager.dimmMenus = new[] { new DimmManager.DimmedMenu { menuName = "Settings", dimmerLayer = DimmLayer.Popup } };
                dimmManager.dimmers = new[] { new DimmManager.DimmerSetup { dimmLayer = DimmLayer.Popup, dimmer = dimmer } };
            }, ("MainMenu", false), ("Settings", true));
            int enabled = 0, disabled = 0;
            dimmManager.DimmerEnabled += () => enabled++;
            dimmManager.DimmerDisabled += () => disabled++;
            Assert.False(Shown(dimmer));

            Tap(center);
            Assert.Equal("Settings", MenuManager.Instance.CurrentPopupMenu.name);
            Assert.True(dimmer.isEnabled);
            Assert.True(Host.RunUntil(() => enabled == 1, 20));
            // Compared to 3 decimal places, as the fade may not land exactly on 0.6.
            Assert.Equal(0.6f, Alpha(dimmer), 3);
            Assert.True(Shown(dimmer));

            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.False(dimmer.isEnabled);
            Assert.True(Host.RunUntil(() => disabled == 1, 20));
            Assert.Equal(0f, Alpha(dimmer));
            Assert.False(Shown(dimmer));
            Assert.Equal(1, enabled);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Settings and Confirm share the Popup layer. Going back from Confirm leaves Settings
        /// open, so the dimmer stays on, and only after the second GoBack does it turn off.
        /// </summary>
        [Fact]
        public void ClosingAPopupOverAnotherOfTheSameLayerKeepsTheDimOn()
        {
            Dimmer dimmer = null;
            StartMenuScene(() =>
            {
                dimmer = Root(NewDimmer("PopupDimmer").gameObject).GetComponent<Dimmer>();
                DimmManager dimmManager = Root(new GameObject("DimmManager")).AddComponent<DimmManager>();
                dimmManager.dimmMenus = new[]
                {
                    new DimmManager.DimmedMenu { menuName = "Settings", dimmerLayer = DimmLayer.Popup },
                    new DimmManager.DimmedMenu { menuName = "Confirm", dimmerLayer = DimmLayer.Popup }
                };
                dimmManager.dimmers = new[] { new DimmManager.DimmerSetup { dimmLayer = DimmLayer.Popup, dimmer = dimmer } };
            }, ("Settings", true), ("Confirm", true));

            MenuManager.Instance.OpenMenu("Settings");
            MenuManager.Instance.OpenMenu("Confirm");
            MenuManager.Instance.GoBack();
            Host.Frames(10);
            Assert.True(dimmer.isEnabled);
            Assert.True(Shown(dimmer));

            MenuManager.Instance.GoBack();
            Host.Frames(10);
            Assert.False(dimmer.isEnabled);
            Assert.False(Shown(dimmer));
        }

        /// <summary>
        /// DimmRateMe on the DimmManager's object turns the plug-in's rate-this-app events into
        /// dimming on the Everything layer. The prompt's failure undims, and touches are no longer
        /// blocked afterwards.
        /// </summary>
        [Fact]
        public void TheRateThisAppPromptDimsEverythingUntilItCloses()
        {
            Dimmer everything = null;
            StartMenuScene(() =>
            {
                everything = Root(NewDimmer("EverythingDimmer").gameObject).GetComponent<Dimmer>();
                DimmManager dimmManager = Root(new GameObject("DimmManager", typeof(DimmRateMe))).AddComponent<DimmManager>();
                // No menu is mapped to a layer, so only the rate-this-app events can turn on the
                // dimmer.
                dimmManager.dimmMenus = new DimmManager.DimmedMenu[0];
                dimmManager.dimmers = new[] { new DimmManager.DimmerSetup { dimmLayer = DimmLayer.Everything, dimmer = everything } };
            });

            PluginManager.SendRateThisAppWasOpen();
            Host.Frames(10);
            Assert.True(everything.isEnabled);
            Assert.Equal(0.6f, Alpha(everything), 3);

            PluginManager.SendRateThisAppFail();
            Host.Frames(10);
            Assert.False(everything.isEnabled);
            Assert.False(Shown(everything));
            Assert.False(DragObserver.BlockTouches);
            Assert.Empty(Host.Exceptions);
        }

        /// <summary>
        /// Tapping the button turns off the GUI camera that DragObserver uses, and opening
        /// PauseMenu turns it back on.
        /// </summary>
        [Fact]
        public void TheDisableGuiButtonHidesTheGuiCameraUntilThePauseMenuOpens()
        {
            StartMenuScene(() => TouchButton(typeof(DisableGuiCameraButton)), ("PauseMenu", true));
            Camera guiCamera = DragObserver.Instance.Cam;

            Tap(center);
            Assert.False(guiCamera.enabled);

            MenuManager.Instance.OpenMenu("PauseMenu");
            Assert.True(guiCamera.enabled);
        }

        /// <summary>
        /// The elements are checked only after ApplicationInitialization reports done, within 100
        /// frames, plus one frame so they can update. In this host an element asking for a ready
        /// internet connection is hidden and the default one stays visible. Rate-this-app elements
        /// show with the default setting and hide with stateWithRateThisApp false.
        /// </summary>
        [Fact]
        public void ElementsShowOrHideByConsentRegionAndRateThisAppAvailability()
        {
            GameObject withInternet = null, withoutInternet = null, withRateMe = null, withoutRateMe = null;
            StartMenuScene(() =>
            {
                withInternet = Root(new GameObject("WithInternet"));
                withInternet.AddComponent<ShowWithInternetReady>().showWithInternetReady = true;
                withoutInternet = Root(new GameObject("WithoutInternet", typeof(ShowWithInternetReady)));
                withRateMe = Root(new GameObject("RateMe", typeof(ShowElementWithRateThisAppAvailable)));
                withoutRateMe = Root(new GameObject("NoRateMe"));
                withoutRateMe.AddComponent<ShowElementWithRateThisAppAvailable>().stateWithRateThisApp = false;
            });
            Assert.True(Host.RunUntil(() => ApplicationInitialization.IsInitialized, 100));
            Host.Frame();

            Assert.False(withInternet.activeSelf);
            Assert.True(withoutInternet.activeSelf);
            Assert.True(withRateMe.activeSelf);
            Assert.False(withoutRateMe.activeSelf);
        }

        /// <summary>
        /// The request counter is read before the tap, so the test checks that one tap adds one
        /// request rather than checking an absolute count.
        /// </summary>
        [Fact]
        public void TheTwitterButtonAsksTheSocialServiceToFollow()
        {
            StartMenuScene(() => TouchButton(typeof(TwitterFollowCommand)));
            int asked = PluginAgents.SocialAgent.FollowTwitterRequests;
            Tap(center);
            Assert.Equal(asked + 1, PluginAgents.SocialAgent.FollowTwitterRequests);
        }
    }
}
