/*
 * Drives gamepad navigation across on-screen buttons. Each frame, while the system is enabled and
 * a pad is connected, Update reads InControl's active device, turns stick or d-pad input into
 * one-step moves, and forwards the primary action's press, hold and release to the selected
 * ButtonComponent. A move asks the current WindowComponent for the neighbour in that direction.
 * SelectButton then fires exit, move and enter callbacks and places the highlight marker on the
 * centre of the button's bounds. A short real-time cooldown kept in canMoveSelection limits how
 * fast the selection steps, and device attach and detach events switch the system on and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityExtensions;
using InControl;

namespace ButtonsHighlightSystem
{
    public class ButtonsHighlightManager : UnitySingleton<ButtonsHighlightManager>
    {
        /// <summary>
        /// Threshold in whole percent used by WindowComponent's MIXED detection and compared
        /// against a rounded percentage. With a cell of 100 square units, an overlap of 0.6 gives
        /// Round(0.6) = 1 and counts, while an overlap of 0.4 rounds to 0 and does not.
        /// </summary>
        public const float k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED = 1.0f;
        
        /// <summary>
        /// Raised from SelectButton with the previous button, which is null on the first selection,
        /// and the new one, and only while the system is enabled.
        /// </summary>
        public event System.Action<ButtonComponent, ButtonComponent> OnPointerMove;

        /// <summary>
        /// Read in HandleOnDeviceAttached: when true, the first pad to connect enables the system
        /// with defaultWindow.
        /// </summary>
        public bool enableHighlightSystemOnPadConnected = true;
        /// <summary>
        /// Used by WindowComponent whenever a connection pass asks for DEFAULT detection.
        /// </summary>
        public ButtonsDetectionMethod buttonsDetecionMethod = ButtonsDetectionMethod.MIXED;
        /// <summary>
        /// Marker moved onto the selected button; when none is assigned, Awake instantiates one
        /// from Resources.
        /// </summary>
        public GameObject buttonHighlight;
        public WindowComponent defaultWindow;

        /// <summary>
        /// Filled by each WindowComponent in its own Awake and searched by windowType in
        /// ActivateWindow; CollectAllWindows replaces the whole list.
        /// </summary>
        public List<WindowComponent> windows = new List<WindowComponent>();

        /// <summary>
        /// Cooldown in real seconds between selection moves, measured with realtimeSinceStartup, so
        /// Time.timeScale does not stretch or shrink it.
        /// </summary>
        float waitTime = 0.2f;
        /// <summary>
        /// Cleared after every move and set back by AllowMoveSelection; while it is false, Update
        /// ignores directional presses.
        /// </summary>
        bool canMoveSelection = true;
        /// <summary>
        /// Gets a filtered copy of the device direction each frame, so that Up, Down, Left and
        /// Right report WasPressed once per push; holding the stick produces one move, not one per
        /// frame.
        /// </summary>
        private TwoAxisInputControl filteredDirection;
        InputDevice inputDevice;        
        ButtonComponent currentButton;
        public WindowComponent currentWindow;
        /// <summary>
        /// Together with padConnected, this gates all input handling in Update.
        /// </summary>
        bool highlightSystemEnabled;
        bool padConnected;
        


        private void Awake()
        {
            InputManager.OnDeviceAttached += HandleOnDeviceAttached;
            InputManager.OnDeviceDetached += HandleOnDeviceDetached;
            // Marks a pad as connected if InControl already lists devices here.
            // HandleOnDeviceAttached returns early while this flag is true, so later attach events
            // then do not enable the system automatically.
            if (InputManager.Devices != null && InputManager.Devices.Count > 0)
            {
                padConnected = true;
            }
            if (SingletonMonoBehavior<InControlManager>.Instance != null)
            {
                // Makes the InControl manager a child of this object, so it follows this object's
                // transform and is destroyed along with it.
                SingletonMonoBehavior<InControlManager>.Instance.transform.parent = this.transform;
            }
            filteredDirection = new TwoAxisInputControl();
            // An axis must pass 0.5 before it registers as pressed, so small stick drift does not
            // move the selection.
            filteredDirection.StateThreshold = 0.5f;
            // Runs while highlightSystemEnabled is still false, so a marker created here starts
            // hidden.
            CreateHighlight();
        }

        void Update()
        {
            if (highlightSystemEnabled && padConnected)
            {                
                // The active device is read every frame instead of kept from the attach event, so
                // whichever pad was used last drives navigation.
                inputDevice = InputManager.ActiveDevice;
                filteredDirection.Filter(inputDevice.Direction, Time.deltaTime);
                if (inputDevice.Action1.WasPressed)
                {
                    OnCurrentButtonDown();                    
                }
                if (inputDevice.Action1.IsPressed)
                {
                    OnCurrentButtonUpdate();
                }
                // On release the button is first activated through the obsolete path, which logs a
                // warning each time, and then receives its up callback.
                if (inputDevice.Action1.WasReleased)
                {
                   ActivateCurrentButton();
                   OnCurrentButtonUp();
                }
                // Each direction is checked on its own. A diagonal crossing the threshold on two
                // axes in one frame requests two moves, but the first clears canMoveSelection, so
                // the second is blocked.
                if (filteredDirection.Up.WasPressed)
                {
                    if (canMoveSelection)
                    {
                        MoveSelection(MenuDirection.UP);
                    }
                }
                if (filteredDirection.Down.WasPressed)
                {
                    if (canMoveSelection)
                    {
                        MoveSelection(MenuDirection.DOWN);
                    }
                }
                if (filteredDirection.Left.WasPressed)
                {
                    if (canMoveSelection)
                    {
                        MoveSelection(MenuDirection.LEFT);
                    }                   
                }                
                if (filteredDirection.Right.WasPressed)
                {
                    if (canMoveSelection)
                    {
                        MoveSelection(MenuDirection.RIGHT);
                    }
                }
            }           
        }

        protected override void OnDestroy()
        {            
            base.OnDestroy();
            // Unsubscribes from InControl's static events, which would otherwise keep calling the
            // handlers of this destroyed object.
            InputManager.OnDeviceAttached -= HandleOnDeviceAttached;
            InputManager.OnDeviceDetached -= HandleOnDeviceDetached;           
        }

        public bool RegisterWindowComponent(WindowComponent window)
        {
            // Duplicates are rejected and reported with false, so a window is listed only once.
            if(!windows.Contains(window))
            {
                windows.Add(window);
                return true;
            }
            return false;
        }

        public bool UnregisterWindowComponent(WindowComponent window)
        {
            return windows.Remove(window);
        }

        public void CollectAllWindows()
        {
            // FindObjectsOfType returns only active objects, so windows on inactive objects drop
            // out of the registry here.
            windows = new List<WindowComponent>(FindObjectsOfType<WindowComponent>());
        }

        /// <summary>
        /// Re-collects windows from the scene, then for each one gathers its child buttons and
        /// builds directional connections. DEFAULT detection resolves to buttonsDetecionMethod, and
        /// buttons must already be at their final positions.
        /// </summary>
        public void CreateConnectionsForAllWindows()
        {
            CollectAllWindows();
            for (int i = 0; i < windows.Count; i++)
            {
                Debug.Log("Createing connections for \"" + windows[i].name + "\".");
                windows[i].CollectButtonsInWindow();
                windows[i].MakeButtonsConnections(ButtonsDetectionMethod.DEFAULT);                      
            }
        }

        public void ClearButtonsConnectionsForAllWindows()
        {
            // The registry is refreshed first, so only windows currently found in the scene are
            // cleared.
            CollectAllWindows();
            for (int i = 0; i < windows.Count; i++)
            {
                Debug.Log("Clearing connections for \"" + windows[i].name + "\".");
                windows[i].ClearButtonsConnections();
            }
        }

        public void ActivateWindow(WindowType type, float delay = 0f)
        {
            // List.Find returns null when no window has this type. With zero delay nothing
            // happens; with a delay, the current window and button are cleared.
            ActivateWindow(windows.Find(x => x.windowType == type), delay);
        }

        public void ActivateWindow(WindowComponent window, float delay = 0f)
        {
            // Approximately treats tiny delays as zero. The immediate path selects whatever
            // Activate left as the window's currentButton (the default, or the first active
            // button), whereas the delayed path selects defaultButton even when it is inactive.
            if (Mathf.Approximately(0f, delay))
            {
                if (window != null)
                {
                    // A pending delayed activation would override this later one.
                    StopCoroutine("ActivateWindowWithDelay");
                    currentWindow = window;
                    this.currentWindow.Activate();
                    SelectButton(window.currentButton);
                }
            }
            else
            {
                StopCoroutine("ActivateWindowWithDelay");
                this.currentWindow = window;
                // With no window there is no current button either, as after DeactivateCurrentWindow.
                if (window == null) currentButton = null;
                // Started by name to match the string-based StopCoroutine calls, which can only
                // stop coroutines that were started by name.
                StartCoroutine("ActivateWindowWithDelay", delay);
            }
        }

        /// <summary>
        /// Only drops the references: the marker stays where it was and no exit callback fires on
        /// the old button.
        /// </summary>
        public void DeactivateCurrentWindow()
        {
            if (currentWindow != null)
            {
                currentWindow = null;
                currentButton = null;                
            }
        }

        public void DeactivateButtonHighlight()
        {

        }

        /// <summary>
        /// Null is ignored, so the previous selection stays. Reselecting the same button fires its
        /// exit and enter callbacks again and recentres the marker, which HandleOnDeviceAttached
        /// relies on. This requires currentWindow to be set, because the choice is written back to
        /// its currentButton.
        /// </summary>
        public void SelectButton(ButtonComponent btn)
        {
            if (btn != null)
            {
                if (currentButton != null)
                {
                    OnPointerExit(currentButton);
                }

                // Raised before currentButton changes, so listeners receive the old button as the
                // first argument.
                TriggerOnPointerMove(currentButton, btn);

                currentButton = btn;
                MoveHighlight(currentButton.ButtonBounds.center);
                OnPointerEnter(currentButton);

                currentWindow.currentButton = currentButton;
            }
        }

        [System.Obsolete("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void ActivateCurrentButton()
        {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            if (currentButton != null && currentWindow != null)
            {
                ActivateButton(currentButton);
            }
        }

        [System.Obsolete("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void ActivateButton(ButtonComponent btn)
        {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");
            if (btn != null)
            {
                btn.Activate();
            }
        }

        /// <summary>
        /// These three callbacks mirror the primary action's press, hold (every frame) and release
        /// from Update, and each is skipped when no window or no button is current.
        /// </summary>
        public void OnCurrentButtonDown()
        {
            if (currentButton != null && currentWindow != null)
            {
                currentButton.TriggerOnButtonDown();
            }
        }

        public void OnCurrentButtonUpdate()
        {
            if (currentButton != null && currentWindow != null)
            {
                currentButton.TriggerOnButtonUpdate();
            }
        }

        public void OnCurrentButtonUp()
        {
            if (currentButton != null && currentWindow != null)
            {
                currentButton.TriggerOnButtonUp();
            }
        }

        public void OnPointerEnter(ButtonComponent handler)
        {
            if (handler != null)
            {
                handler.TriggerOnPointerEnter();
            }
        }

        public void OnPointerExit(ButtonComponent handler)
        {
            if (handler != null)
            {
                handler.TriggerOnPointerExit();
            }
        }

        public void EnableHighlightSystem()
        {
            EnableHighlightSystem(defaultWindow);
        }

        public void EnableHighlightSystem(WindowComponent window)
        {
            // Set first, so the window activated below moves the marker and raises OnPointerMove.
            // Set even when no window was activated. Update then runs, but movement does nothing
            // until a window is current.
            highlightSystemEnabled = true;

            if (buttonHighlight && (window != null))
            {
                buttonHighlight.SetActive(true);
                ActivateWindow(window);
            }
        }

        /// <summary>
        /// Keeps currentWindow and currentButton; only input handling and the marker stop.
        /// </summary>
        public void DisableHighlightSystem()
        {            
            highlightSystemEnabled = false;
            if (buttonHighlight != null)
            {
                buttonHighlight.SetActive(false);
            }            
        }

        public bool IsHiglightSystemEnabled()
        {
            return highlightSystemEnabled;
        }

        //PRIVATE METHODS
        private void MoveSelection(MenuDirection dir)
        {
            // With no current window a move does nothing and leaves the cooldown untouched.
            if (currentWindow != null)
            {
                SelectButton(currentWindow.MoveSelection(dir));
                // Blocks the next move until AllowMoveSelection, restarted by this one, ends.
                canMoveSelection = false;
            }
        }

        /// <summary>
        /// The marker only moves while the system is enabled, but the cooldown coroutine starts on
        /// every call, once per selection.
        /// </summary>
        private void MoveHighlight(Vector3 position, Space space = Space.World)
        {
            if (buttonHighlight != null && highlightSystemEnabled)
            {          
                switch (space)
                {
                    case Space.Self:
                        {
                            buttonHighlight.transform.localPosition = position;
                            break;
                        }
                    default:
                        {
                            buttonHighlight.transform.position = position;
                            break;
                        }
                }
             
            }
            // A coroutine runs synchronously up to its first yield, so the caller's later
            // canMoveSelection = false still lands before this coroutine can set it back.
            StartCoroutine("AllowMoveSelection");
        }

        IEnumerator AllowMoveSelection()
        {
            // Elapsed time is sampled before each yield and tested after it, so the loop always
            // yields at least once and ends one frame after 0.2 real seconds have been observed.
            float startTime = Time.realtimeSinceStartup;
            float elapsedTime = Time.realtimeSinceStartup - startTime;            
            do
            {
                elapsedTime = Time.realtimeSinceStartup - startTime;
                yield return 0;
                
            } while (elapsedTime < waitTime);
            canMoveSelection = true;
        }

        IEnumerator ActivateWindowWithDelay(float delay)
        {               
            // currentWindow is read after the wait, so if DeactivateCurrentWindow cleared it
            // meanwhile, nothing is activated or selected.
            yield return new WaitForSeconds(delay);

            if (currentWindow)
            {                
                currentWindow.Activate();
                SelectButton(currentWindow.defaultButton);
            }                          
        }

        private void TriggerOnPointerMove(ButtonComponent from, ButtonComponent to)
        {
            if (OnPointerMove != null && highlightSystemEnabled)
            {
                OnPointerMove(from, to);
            }
        }

        private void CreateHighlight()
        {
            if (buttonHighlight == null)
            {
                // Loads the prefab by its Resources path and parents it under this object, so the
                // marker lives in the manager's hierarchy.
                GameObject highlight = Instantiate(Resources.Load("Prefabs/highlight"), transform.position, Quaternion.identity) as GameObject;
                highlight.transform.parent = transform;
                buttonHighlight = highlight;
                buttonHighlight.SetActive(highlightSystemEnabled);
            }
        }

        void HandleOnDeviceAttached(InputDevice obj)
        {
            // Only the first pad after none were connected is handled; later devices are ignored
            // here.
            if (padConnected == false)
            {
                inputDevice = obj;
                padConnected = true;
                // The marker is shown even when automatic enabling is off, although Update still
                // waits for highlightSystemEnabled before handling input.
                if (buttonHighlight != null)
                {
                    buttonHighlight.SetActive(true);
                }

                if (enableHighlightSystemOnPadConnected)
                {
                    EnableHighlightSystem();
                }
                
                // Reselecting restores pointer-enter state and the marker position on the button
                // that was current before the pad was lost.
                if(currentButton != null)
                {
                    SelectButton(currentButton);
                }
            }
        }

        void HandleOnDeviceDetached(InputDevice obj)
        {
            // Disables only when no device remains listed, so unplugging one of several pads keeps
            // navigation running.
            if ((InputManager.Devices == null || InputManager.Devices.Count == 0))
            {
                DisableHighlightSystem();
                padConnected = false;
                inputDevice = null;
            }            
        }
    }
}
