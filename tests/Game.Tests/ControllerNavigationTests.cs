/*
 * Drives the highlight navigation with a simulated game pad: Scene builds the menu in one
 * Host.Build, then creates the button connections and runs a frame; each test attaches pads, feeds
 * values through Set, which runs two frames per change, and reads the highlight's place through
 * Highlight. PushRight and Press send a value and then its release, so each call is a fresh edge,
 * not a held input. Tests that change the detection method or a window's scale clear the
 * connections and create them again before any pad is attached.
 */
using ButtonsHighlightSystem;
using InControl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A menu scene as the game builds it for a game controller: InControl's manager, the highlight
    /// manager, the MenuManager with a "Shop" menu, and a highlight window of touch buttons. The test
    /// plays the controller through the InControl stand-in.
    /// </summary>
    public class ControllerNavigationTests : HostTest
    {
        private ButtonsHighlightManager manager;

        private Vector3 Highlight
        {
            // Tests compare this with button coordinates, expecting the highlight to sit exactly
            // on the chosen button.
            get { return manager.buttonHighlight.transform.position; }
        }

        /// <summary>
        /// A window of buttons (name, x, y), each 2 wide and 1 high; the first is its default. The
        /// connections between the buttons are built as the editor bakes them into the scene.
        /// </summary>
        private ButtonComponent[] Scene(params (string name, float x, float y)[] buttons)
        {
            ButtonComponent[] built = new ButtonComponent[buttons.Length];
            Host.Build(() =>
            {
                new GameObject("InControl", typeof(InControlManager));
                manager = new GameObject("ButtonsHighlightManager").AddComponent<ButtonsHighlightManager>();
                GameObject menus = new GameObject("MenuManager", typeof(MenuManager));
                // The Shop menu under MenuManager is what an OpenMenuCommand named Shop opens, as
                // CurrentMenu shows.
                new GameObject("Shop", typeof(MenuWindow)).transform.SetParent(menus.transform, false);
                manager.defaultWindow = Window("MainMenu", built, buttons);
            });
            manager.CreateConnectionsForAllWindows();
            Host.Frame();
            return built;
        }

        private static WindowComponent Window(string name, ButtonComponent[] built, (string name, float x, float y)[] buttons)
        {
            WindowComponent window = new GameObject(name).AddComponent<WindowComponent>();
            for (int i = 0; i < buttons.Length; i++)
            {
                GameObject go = new GameObject(buttons[i].name, typeof(BoxCollider), typeof(ObserverCollider), typeof(Button), typeof(ButtonComponent));
                // Parented first with worldPositionStays false, then placed in world space; a new
                // window sits at the origin with scale one, so local and world positions match
                // until a test rescales the window.
                go.transform.SetParent(window.transform, false);
                go.transform.position = new Vector3(buttons[i].x, buttons[i].y, 0f);
                // 2 by 1 bounds: a button at (0, 0) spans x -1 to 1 and y -0.5 to 0.5.
                go.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
                built[i] = go.GetComponent<ButtonComponent>();
            }
            return window;
        }

        private static InputDevice AttachPad()
        {
            InputDevice pad = new InputDevice();
            // Each call attaches a separate device; the first attach turns the highlight on.
            InputManager.AttachDevice(pad);
            return pad;
        }

        /// <summary>Sets a control of the pad and runs the frames the highlight manager needs to see it.</summary>
        private static void Set(InputDevice pad, InputControlType control, float value)
        {
            pad.UpdateWithValue(control, value);
            Host.Frames(2);
        }

        private static void PushRight(InputDevice pad)
        {
            Set(pad, InputControlType.LeftStickX, 1f);
            // The release makes the next push a new move; a stick held at 1 moves only one step.
            Set(pad, InputControlType.LeftStickX, 0f);
        }

        private static void Press(InputDevice pad)
        {
            Set(pad, InputControlType.Action1, 1f);
            Set(pad, InputControlType.Action1, 0f);
        }

        [Fact]
        public void AControllerMovesTheHighlightRightAndPressesThatButton()
        {
            // Play is first, so it is the default; Settings lies 3 left of it and Shop 3 right.
            ButtonComponent[] buttons = Scene(("Play", 0f, 0f), ("Settings", -3f, 0f), ("Shop", 3f, 0f));
            buttons[2].gameObject.AddComponent<OpenMenuCommand>().menuName = "Shop";
            Assert.False(manager.buttonHighlight.activeSelf);

            InputDevice pad = AttachPad();
            Assert.True(manager.buttonHighlight.activeSelf);
            Assert.Equal(Vector3.zero, Highlight);

            Set(pad, InputControlType.LeftStickX, 1f);
            Assert.Equal(new Vector3(3f, 0f, 0f), Highlight);
            // Moving onto Shop does not open its menu; only a press does.
            Assert.Null(MenuManager.Instance.CurrentMenu);

            Press(pad);
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AHeldStickMovesOnceToTheNearestButtonAndTheLastButtonKeepsTheHighlight()
        {
            Scene(("Left", -3f, 0f), ("Middle", 0f, 0f), ("Right", 3f, 0f));
            InputDevice pad = AttachPad();
            Assert.Equal(new Vector3(-3f, 0f, 0f), Highlight);

            pad.UpdateWithValue(InputControlType.LeftStickX, 1f);
            Host.Frames(10);
            // Ten frames with the stick held give a single step, to Middle at 0, not on to Right.
            Assert.Equal(Vector3.zero, Highlight);

            Set(pad, InputControlType.LeftStickX, 0f);
            PushRight(pad);
            Assert.Equal(new Vector3(3f, 0f, 0f), Highlight);
            PushRight(pad);
            // Nothing lies right of Right at 3, so the second push keeps the highlight there.
            Assert.Equal(new Vector3(3f, 0f, 0f), Highlight);
        }

        /// <summary>
        /// Near overlaps the strip to the right of Start by a sliver of its lower edge; Far lies in it.
        /// </summary>
        [Theory]
        [InlineData(ButtonsDetectionMethod.INTERSECTING_BOUNDS, 2.5f)]
        [InlineData(ButtonsDetectionMethod.INTERSECTING_POINT, 6f)]
        [InlineData(ButtonsDetectionMethod.MIXED, 6f)]
        public void TheDetectionMethodDecidesWhichButtonLiesInADirection(ButtonsDetectionMethod method, float expectedX)
        {
            // Start covers y -0.5 to 0.5; Near's box runs y -1.49 to -0.49, overlapping that strip
            // by 0.01, while its centre at -0.99 lies outside it; Far is centred on y 0. So
            // INTERSECTING_BOUNDS is expected to reach Near at 2.5 and the point and mixed methods
            // Far at 6.
            Scene(("Start", 0f, 0f), ("Near", 2.5f, -0.99f), ("Far", 6f, 0f));
            // Clears the connections Scene made with the default method, so only the chosen method
            // builds the new ones.
            manager.ClearButtonsConnectionsForAllWindows();
            manager.buttonsDetecionMethod = method;
            manager.CreateConnectionsForAllWindows();

            PushRight(AttachPad());
            Assert.Equal(expectedX, Highlight.x);
        }

        [Fact]
        public void ButtonsLinkedInCodeKeepTheirPriorityAndALoopOfHiddenButtonsLeadsNowhere()
        {
            ButtonComponent[] b = Scene(("A", 0f, 0f), ("B", 3f, 0f), ("C", 6f, 0f));
            Assert.True(b[0].AddButton(b[2], MenuDirection.UP, 1));
            // B at priority 0 beats C at 1 although C was added first, so the lower number wins.
            Assert.True(b[0].AddButton(b[1], MenuDirection.UP, 0));
            // B's UP link back to A closes a loop from A to B and back.
            b[1].AddButton(b[0], MenuDirection.UP);
            Assert.Same(b[1], b[0].GetButtonFromDirection(MenuDirection.UP));

            b[1].gameObject.SetActive(false);
            // With B inactive, A's UP falls to the next priority, C.
            Assert.Same(b[2], b[0].GetButtonFromDirection(MenuDirection.UP));
            b[0].gameObject.SetActive(false);
            b[2].gameObject.SetActive(false);
            // With all three inactive the lookup returns null instead of circling the loop.
            Assert.Null(b[0].GetButtonFromDirection(MenuDirection.UP));
        }

        [Fact]
        public void ASmallWorldSpaceMenuIsNavigatedAndTurningTheHighlightBackOnPutsItOnTheDefaultButton()
        {
            Scene(("Play", 0f, 0f), ("Shop", 3f, 0f));
            manager.ClearButtonsConnectionsForAllWindows();
            // Shrinking the window moves its children: Shop's local (3, 0, 0) becomes world 0.1 *
            // 3 = 0.3, checked below to 4 decimal places.
            manager.defaultWindow.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            manager.CreateConnectionsForAllWindows();
            InputDevice pad = AttachPad();

            PushRight(pad);
            Assert.Equal(0.3f, Highlight.x, 4);
            InputManagement.InputManager.SetProfileState(InputManagement.ProfileState.Gameplay);
            InputManagement.InputManager.SetProfileState(InputManagement.ProfileState.Menu);
            // The highlight was on Shop at 0.3; the profile round trip puts it on Play at the
            // origin.
            Assert.Equal(Vector3.zero, Highlight);
        }

        [Fact]
        public void MovingTheHighlightOffAHeldButtonCancelsItsPress()
        {
            ButtonComponent[] buttons = Scene(("Shop", 0f, 0f), ("Other", 3f, 0f));
            buttons[0].gameObject.AddComponent<OpenMenuCommand>().menuName = "Shop";
            int cancels = 0;
            buttons[0].GetComponent<Button>().ButtonCancel += b => cancels++;
            InputDevice pad = AttachPad();

            Set(pad, InputControlType.Action1, 1f);
            PushRight(pad);
            // The press starts on Shop, the highlight moves to Other while it is held, and the
            // release comes there: one cancel and no menu opened.
            Set(pad, InputControlType.Action1, 0f);
            Assert.Equal(1, cancels);
            Assert.Null(MenuManager.Instance.CurrentMenu);
        }

        [Fact]
        public void OnlyDetachingTheLastControllerTurnsTheHighlightOff()
        {
            Scene(("Play", 0f, 0f), ("Shop", 3f, 0f));
            InputDevice first = AttachPad();
            InputDevice second = AttachPad();

            InputManager.DetachDevice(first);
            // With the first pad gone, the second still drives the highlight to Shop at 3.
            PushRight(second);
            Assert.Equal(new Vector3(3f, 0f, 0f), Highlight);

            InputManager.DetachDevice(second);
            Assert.False(manager.buttonHighlight.activeSelf);
            // Only now, with no pad left, does the highlight turn off and the system report
            // disabled.
            Assert.False(manager.IsHiglightSystemEnabled());
        }

        [Fact]
        public void WindowsRegisterWhenTheyWakeAndLeaveWhenDestroyed()
        {
            ButtonComponent[] main = Scene(("Play", 0f, 0f));
            ButtonComponent[] other = new ButtonComponent[1];
            WindowComponent otherWindow = null;
            // A second window built in its own Build after the scene; its one button, Back, sits
            // at (5, 2).
            Host.Build(() => otherWindow = Window("Other", other, new[] { ("Back", 5f, 2f) }));
            AttachPad();

            manager.ActivateWindow(WindowType.NONE);
            Assert.Equal(main[0].transform.position, Highlight);

            Object.Destroy(manager.defaultWindow.gameObject);
            // Object.Destroy takes effect at the end of the frame, so a frame runs before the
            // window is expected gone.
            Host.Frame();
            manager.ActivateWindow(WindowType.NONE);
            Assert.Same(otherWindow, manager.currentWindow);
            // Activation now falls to Other, with the highlight on Back.
            Assert.Equal(new Vector3(5f, 2f, 0f), Highlight);
        }

        [Fact]
        public void TheFocusMarkerFollowsTheFocusedButton()
        {
            InterfaceMovement.Button left = null, right = null;
            GameObject marker = null;
            Host.Build(() =>
            {
                new GameObject("InControl", typeof(InControlManager));
                GameObject buttons = new GameObject("Buttons", typeof(InterfaceMovement.ButtonManager));
                left = NewFocusButton(buttons, 0f);
                right = NewFocusButton(buttons, 4f);
                // These buttons are linked by hand in both directions, with left focused first.
                left.right = right;
                right.left = left;
                buttons.GetComponent<InterfaceMovement.ButtonManager>().focusedButton = left;
                marker = new GameObject("Focus", typeof(InterfaceMovement.ButtonFocus));
                // The marker is a child of Buttons, starting at the origin with worldPositionStays
                // false.
                marker.transform.SetParent(buttons.transform, false);
            });
            InputDevice pad = AttachPad();

            PushRight(pad);
            Host.Frames(25);
            Assert.Equal(new Vector3(4f, 0f, 0f), marker.transform.position);
            Assert.Equal(1f, right.GetComponent<Renderer>().material.color.a, 3);
            // The focused button's material alpha is 1 and the other's 0.5, each checked to 3
            // decimal places.
            Assert.Equal(0.5f, left.GetComponent<Renderer>().material.color.a, 3);
            Assert.Empty(Host.Exceptions);
        }

        private static InterfaceMovement.Button NewFocusButton(GameObject parent, float x)
        {
            GameObject go = new GameObject("Button", typeof(MeshRenderer), typeof(InterfaceMovement.Button));
            go.transform.SetParent(parent.transform, false);
            go.transform.position = new Vector3(x, 0f, 0f);
            return go.GetComponent<InterfaceMovement.Button>();
        }

        [Fact]
        public void InTheGameSceneAMenuTakesTheControllerAndClosingItGivesItBackToTheDriving()
        {
            ParkingGame.Gameplay.GameManager game = GameplayTests.LoadGame(GameMode.Beginner, "level01", GameDifficulty.Baby, () =>
            {
                new GameObject("InControl", typeof(InControlManager));
                manager = new GameObject("ButtonsHighlightManager").AddComponent<ButtonsHighlightManager>();
                // The pause window's one Resume button fills a throwaway array, since the test
                // never reads it.
                manager.defaultWindow = Window("PauseWindow", new ButtonComponent[1], new[] { ("Resume", 0f, 0f) });
            });
            AttachPad();
            Host.Frames(2);

            Assert.Equal(ParkingGame.Gameplay.GameState.WaitingForPlayer, game.GameState);
            MenuManager.Instance.OpenMenu("PauseMenu", false);
            MenuManager.Instance.CloseMenu("PauseMenu", false);
            // Opening and closing PauseMenu hands the controller back to the driving, so the
            // highlight system ends up off.
            Assert.False(manager.IsHiglightSystemEnabled());
            MenuManager.Instance.OpenMenu("PauseMenu", false);
            Assert.True(manager.IsHiglightSystemEnabled());
            Assert.Empty(Host.Exceptions);
        }
    }
}
