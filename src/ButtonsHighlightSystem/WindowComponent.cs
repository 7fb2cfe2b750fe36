/*
 * Represents one navigable panel: it owns the ButtonComponents beneath it, tracks which one is the
 * default and which is current, and links each button to its neighbours. MakeButtonsConnections
 * splits the window's bounds into a 3x3 grid around every button, finds the buttons lying in each
 * cell with the chosen detection method, and stores the cells on the button. When a button ends up
 * with no neighbours, it falls back to a nearest-in-direction search. ButtonsHighlightManager
 * calls Activate and MoveSelection to pick and step the selection. Buttons must be collected
 * before connections are built, and connections must be rebuilt whenever buttons move, since all
 * of it is computed from positions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ButtonsHighlightSystem
{    
    public class WindowComponent : MonoBehaviour
    {
        /// <summary>
        /// Key used by ButtonsHighlightManager.ActivateWindow(WindowType) to find this window; when
        /// several windows share a type, the first registered match is used.
        /// </summary>
        public WindowType windowType = WindowType.NONE;
        public List<ButtonComponent> buttonsList = new List<ButtonComponent>();        
        /// <summary>
        /// When left unassigned, Awake and Activate fall back to the first collected button.
        /// </summary>
        public ButtonComponent defaultButton;
        /// <summary>
        /// Read by the manager on immediate activation; MoveSelection steps from it.
        /// </summary>
        public ButtonComponent currentButton;
        private Bounds _windowBounds;        

        /// <summary>
        /// Recomputed on every read, so it reflects current positions but repeats the whole
        /// collider search each time; CalculateAreasAroundButtons reads it once per button.
        /// </summary>
        public Bounds WindowBounds
        {
            get
            {
                CalculateWindowBounds();
                return _windowBounds;
            }
        }      

        /// <summary>
        /// Becomes true after the first successful MakeButtonsConnections and then stays true; a
        /// call that finds no buttons leaves it unchanged.
        /// </summary>
        public bool IsInitialized
        {
            get; private set;
        }

        public event System.Action OnWindowInitialized;

        void Awake()
        {
            // Registering and collecting in its own Awake lets windows in a loaded scene join the
            // manager's list without a CollectAllWindows call.
            ButtonsHighlightManager.Instance.RegisterWindowComponent(this.GetComponent<WindowComponent>());            
            CollectButtonsInWindow();

            if (defaultButton == null && buttonsList.Count > 0)
            {
                defaultButton = buttonsList[0];
            }

            // A currentButton assigned beforehand is kept. Otherwise the default is used if it is
            // active, then the first active button in list order, and finally the default even
            // though it is inactive.
            if (defaultButton != null && currentButton == null)
            {
                if (defaultButton != null && defaultButton.IsButtonActive)
                {
                    currentButton = defaultButton;
                }
                else
                {                    
                    for (int x = 0; x < buttonsList.Count; x++)
                    {
                        if (buttonsList[x].IsButtonActive)
                        {
                            currentButton = buttonsList[x];
                            break;
                        }
                    }
                }
                if (currentButton == null)
                {
                    currentButton = defaultButton;
                }
                Debug.LogWarning("[WARNING] : Current button not assigned. Useing Default Button!");

                UnityCallSDK.U3dCallSDKGameProgress("Scene_Stage_ZJMCS", null, null, null, null);
                UnityCallSDK.U3dCallSDK(ADsID.GetSth);
            }
        }

        void OnDestroy()
        {
            if (ButtonsHighlightManager.Instance != null)
            {
                // Unregisters only while the manager instance can still be reached.
                ButtonsHighlightManager.Instance.UnregisterWindowComponent(GetComponent<WindowComponent>());
            }
        }

        /// <summary>
        /// Requires defaultButton or a non-empty buttonsList. It picks the default if active,
        /// otherwise the first active button; when none is active, currentButton keeps its previous
        /// value.
        /// </summary>
        public void Activate()
        {
            if (defaultButton == null && buttonsList.Count > 0)
            {
                defaultButton = buttonsList[0];
            }

            if (defaultButton.IsButtonActive)
            {
                currentButton = defaultButton;
            }
            else
            {                
                for (int x = 0; x < buttonsList.Count; x++)
                {
                    if (buttonsList[x].IsButtonActive)
                    {
                        currentButton = buttonsList[x];                        
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the neighbour from the current button's connections, or the current button
        /// itself when there is none, so at an edge the manager simply reselects the same button.
        /// currentButton must be set.
        /// </summary>
        public ButtonComponent MoveSelection(MenuDirection dir)
        {
            ButtonComponent btn = currentButton.GetButtonFromDirection(dir);
            if (btn != null)
            {
                currentButton = btn;
            }
            return currentButton;
        }

        /// <summary>
        /// Must be called after all buttons are in right positions! //Since connections are calculated based on buttons/gui elemets positions)
        /// </summary>
        public bool MakeButtonsConnections(ButtonsDetectionMethod detectionMethod = ButtonsDetectionMethod.DEFAULT, bool includeInactiveButtons = false)
        {           
            // Returns false without raising OnWindowInitialized when no buttons were collected.
            if (buttonsList.Count == 0)
            {
                Debug.LogWarning("[BHS] - NO BUTTONS IN WINDOW \"" + this.name + "\". Call CollectButtonsInWindow() at first!");
                return false;
            }           

            for (int x = 0; x < buttonsList.Count; x++)
            {                
                // Old cells are dropped first and new ones are inserted at index i, so
                // areasAroundButton[i] always matches cell i of the grid, with 4 being the button
                // itself.
                buttonsList[x].areasAroundButton.Clear();
                Bounds[] areas = CalculateAreasAroundButtons(buttonsList[x]);
                for (int i = 0; i < areas.Length; i++)
                {
                    ButtonComponent.AreaHelper helper = new ButtonComponent.AreaHelper();
                    // includeInactiveButtons defaults to false, so buttons whose IsButtonActive is
                    // false stay in buttonsList but are not found as neighbours.
                    helper.InitArea(areas[i], FindAllButtonsInArea(areas[i], buttonsList[x], detectionMethod, includeInactiveButtons));
                    buttonsList[x].areasAroundButton.Insert(i, helper);                    
                }

                // buttonsAround is read after all nine cells are set; if it is still empty, the
                // button gets the nearest button in each direction, always searched with DEFAULT
                // detection.
                if (buttonsList[x].buttonsAround.Count == 0)
                {
                    // FALL BACK TO NEAREST BUTTONS IF NO BUTTONS AROUND FOUND                    
                    buttonsList[x].AddButton(buttonsList[x].FindNearestInDirection(MenuDirection.UP, ButtonsDetectionMethod.DEFAULT), MenuDirection.UP, -1);
                    buttonsList[x].AddButton(buttonsList[x].FindNearestInDirection(MenuDirection.DOWN, ButtonsDetectionMethod.DEFAULT), MenuDirection.DOWN, -1);
                    buttonsList[x].AddButton(buttonsList[x].FindNearestInDirection(MenuDirection.LEFT, ButtonsDetectionMethod.DEFAULT), MenuDirection.LEFT, -1);
                    buttonsList[x].AddButton(buttonsList[x].FindNearestInDirection(MenuDirection.RIGHT, ButtonsDetectionMethod.DEFAULT), MenuDirection.RIGHT, -1);
                }                
            }            

            // Raised after every successful pass, not only the first.
            TriggerOnInitializeEvent();
            return true;
        }

        public void ClearButtonsList()
        {
            if (buttonsList.Count > 0)
            {
                buttonsList.Clear();
            }
        }

        public void ClearButtonsConnections()
        {
            for (int i = 0; i < buttonsList.Count; i++)
            {
                buttonsList[i].windowComponentReference = null;
                buttonsList[i].ClearButton();
            }
        }

        /// <summary>
        /// GetComponentsInChildren also returns a ButtonComponent on this object itself, and with
        /// includeInactive true it finds buttons on inactive children as well. The list is emptied
        /// first, so a second call replaces rather than appends.
        /// </summary>
        public void CollectButtonsInWindow(bool includeInactive = true)
        {
            buttonsList.Clear();
            ButtonComponent[] buttons = GetComponentsInChildren<ButtonComponent>(includeInactive);

            for (int x = 0; x < buttons.Length; x++)
            {
                AddButtonToWindow(buttons[x]);
            }
        }

        /// <summary>
        /// A duplicate returns false and keeps its current window reference. GetComponent here
        /// returns this same component.
        /// </summary>
        public bool AddButtonToWindow(ButtonComponent btn, bool assignWindowReference = true)
        {
            if (!buttonsList.Contains(btn))
            {
                buttonsList.Add(btn);
                if (assignWindowReference)
                {                    
                    btn.windowComponentReference = this.GetComponent<WindowComponent>();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the button was not listed, leaving its reference untouched.
        /// </summary>
        public bool RemoveButtonFromWindow(ButtonComponent btn, bool removeWindowReference = true)
        {
            if (buttonsList.Remove(btn))
            {
                if (removeWindowReference)
                {
                    btn.windowComponentReference = null;
                }
                return true;
            }
            return false;
        }

        //PRIVATE METHODS

        void CalculateWindowBounds()
        {
            // Starts as a zero-size box at the window's position, so that point is always
            // included, even when the buttons lie elsewhere.
            _windowBounds = new Bounds(this.transform.position, Vector3.zero);
            if (buttonsList.Count == 0)
            {
                // This overload fills the list with child buttons but, unlike
                // CollectButtonsInWindow, sets no windowComponentReference on them.
                GetComponentsInChildren(buttonsList);
            }

            if (buttonsList.Count == 0)
            {
                Debug.LogWarning("NO BUTTONS IN WINDOW \"" + name + "\".");
            }

            for (int i = 0; i < buttonsList.Count; i++)
            {
                _windowBounds.Encapsulate(buttonsList[i].ButtonBounds);
            }

            // Collider sources are tried in order and only the first kind found is used: own 3D
            // collider, child 3D colliders, own 2D collider, child 2D colliders, and finally the
            // RectTransform position, which adds a single point, not the rect's size.
            if (GetComponent<Collider>() != null)
            {
                _windowBounds.Encapsulate(GetComponent<Collider>().bounds);
            }
            else
            {
                Collider[] colliders = GetComponentsInChildren<Collider>();
                if (colliders.Length > 0)
                {
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        _windowBounds.Encapsulate(colliders[i].bounds);
                    }
                }
                else
                {
                    if (GetComponent<Collider2D>() != null)
                    {
                        _windowBounds.Encapsulate(GetComponent<Collider2D>().bounds);
                    }
                    else
                    {
                        Collider2D[] collider2Ds = GetComponentsInChildren<Collider2D>();
                        if (collider2Ds.Length > 0)
                        {
                            for (int i = 0; i < collider2Ds.Length; i++)
                            {
                                _windowBounds.Encapsulate(collider2Ds[i].bounds);
                            }
                        }
                        else
                        {
                            if (GetComponent<RectTransform>() != null)
                            {
                                RectTransform rect = GetComponent<RectTransform>();
                                _windowBounds.Encapsulate(new Bounds(rect.position, Vector3.zero));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the window bounds into nine cells along the button's edges, numbered row by row
        /// from the top left: 0 to 2 above the button, 3 left, 4 the button, 5 right, 6 to 8 below.
        /// Each cell spans the window's full depth in z. With window x and y at 0..10 and a button
        /// at 4..6, cell 1 runs x 4..6, y 6..10, and cell 5 runs x 6..10, y 4..6.
        /// </summary>
        Bounds[] CalculateAreasAroundButtons(ButtonComponent btn)
        {
            Bounds area = WindowBounds;
            Bounds button = btn.ButtonBounds;
            Bounds[] areas = new Bounds[9];

            // ======= [0]
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            min.Set(area.min.x, button.max.y, area.min.z);
            max.Set(button.min.x, area.max.y, area.max.z);
            areas[0] = Utils.CalculateBoundFromMinMax(min, max);
            // =======
            min = max = Vector3.zero;
            //=======[1]
            min.Set(button.min.x, btn.ButtonBounds.max.y, area.min.z);
            max.Set(button.max.x, area.max.y, area.max.z);
            areas[1] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            // =======[2]
            min = Vector3.zero;
            min.Set(button.max.x, button.max.y, area.min.z);
            max = area.max;
            areas[2] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            min = max = Vector3.zero;
            //=======[3]
            min.Set(area.min.x, button.min.y, area.min.z);
            max.Set(button.min.x, button.max.y, area.max.z);
            areas[3] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            min = max = Vector3.zero;
            //=======[4]
            min.Set(button.min.x, button.min.y, area.min.z);
            max.Set(button.max.x, button.max.y, area.max.z);
            areas[4] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            min = max = Vector3.zero;
            //=======[5]
            min.Set(button.max.x, button.min.y, area.min.z);
            max.Set(area.max.x, button.max.y, area.max.z);
            areas[5] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            max = Vector3.zero;
            //=======[6]
            min = area.min;
            max.Set(button.min.x, button.min.y, area.max.z);
            areas[6] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            min = max = Vector3.zero;
            //=======[7]
            min.Set(button.min.x, area.min.y, area.min.z);
            max.Set(button.max.x, button.min.y, area.max.z);
            areas[7] = Utils.CalculateBoundFromMinMax(min, max);
            //=======
            min = max = Vector3.zero;
            //=======[8]
            min.Set(button.max.x, area.min.y, area.min.z);
            max.Set(area.max.x, button.min.y, area.max.z);
            areas[8] = Utils.CalculateBoundFromMinMax(min, max);

            min = Vector3.zero; //nullify

            return areas;
        }

        List<ButtonComponent> FindAllButtonsInArea(Bounds area, /* BUTTON CALLING THIS */ ButtonComponent sender, ButtonsDetectionMethod detectionMethod, bool includeInactive)
        {
            List<ButtonComponent> result = new List<ButtonComponent>();
            // The area is x*y, not rounded, so small world-space buttons are found too. An area
            // with no width, as beyond a button that touches the window edge, finds nothing.
            float areaSize = area.size.x * area.size.y;

            if (areaSize <= 0)
            {
                return result;
            }

            // A DEFAULT request takes the manager's buttonsDetecionMethod; if that is also
            // DEFAULT, the switch falls through to the centre-point test.
            if (detectionMethod == ButtonsDetectionMethod.DEFAULT)
            {
                detectionMethod = ButtonsHighlightManager.Instance.buttonsDetecionMethod;
            }   

            switch (detectionMethod)
            {
                // Any overlap counts, including buttons that only touch the cell's edge, since
                // Bounds.Intersects treats touching boxes as intersecting.
                case ButtonsDetectionMethod.INTERSECTING_BOUNDS :
                    {
                        result = buttonsList.FindAll(x => (includeInactive || x.IsButtonActive) && area.Intersects(x.ButtonBounds) && x != sender);
                        break;
                    }
                case ButtonsDetectionMethod.MIXED:
                    {
                        Vector2 min = Vector2.zero;
                        Vector2 max = Vector2.zero;

                        // The candidates are the buttons that intersect the cell; each is then
                        // kept or dropped by how much of the cell its overlap covers.
                        List<ButtonComponent> temp = buttonsList.FindAll(x => (includeInactive || x.IsButtonActive) && area.Intersects(x.ButtonBounds) && x != sender );

                        for (int x = 0; x < temp.Count; x++)
                        {
                            min = new Vector2(
                                Mathf.Max(area.min.x, temp[x].ButtonBounds.min.x),
                                Mathf.Max(area.min.y, temp[x].ButtonBounds.min.y)
                                );
                            max = new Vector2(
                                Mathf.Min(area.max.x, temp[x].ButtonBounds.max.x),
                                Mathf.Min(area.max.y, temp[x].ButtonBounds.max.y)
                                );

                            // Overlap rectangle of the cell and the button in x and y. Example: a
                            // 10 by 10 cell has an area of 100; a button overlapping 2 by 3 covers
                            // 6, so percent = Round(6) = 6 and it is kept. A button that only
                            // touches the edge has zero overlap and is dropped.
                            float buttonArea = (max.x - min.x) * (max.y - min.y);
                            float percent = Mathf.Round((buttonArea / areaSize) * 100);

                            // . IF AREA/BUTTON INTERSECTION IS AT LEAST 1% WE FIND THAT THIS BUTTON IS IN THIS AREA

                            if (percent >= ButtonsHighlightManager.k_MIN_PERCENT_OF_AREA_TO_BE_DETECTED)
                            {
                                result.Add(temp[x]);
                            }
                            else
                            {
                                //. IF THE ARAS IS SMALL COMPARING TO THE BUTTON (ERROR PRONE), WE FIND THAT BUTTON ONLY
                                if (buttonArea > 0)
                                {
                                    // Below the threshold, a button with some overlap is still
                                    // kept when its centre lies inside the cell.
                                    if (area.Contains(temp[x].ButtonBounds.center))
                                    {
                                        result.Add(temp[x]);                                        
                                    }
                                }
                            }
                            max = min = Vector3.zero;
                        }

                        break;
                    }
                case ButtonsDetectionMethod.INTERSECTING_POINT:
                default:
                    {                    
                        // Only the button's centre is tested, so a wide button reaching into the
                        // cell with its centre outside is not found.
                        result = buttonsList.FindAll(x => (includeInactive || x.IsButtonActive) && area.Contains(x.ButtonBounds.center));
                        break;
                    }
            }

            return result;
        }

        void TriggerOnInitializeEvent()
        {
            // Set before the event fires, so handlers already see IsInitialized as true.
            IsInitialized = true;
            if(OnWindowInitialized != null)
            {
                OnWindowInitialized();
            }
        }

        class ConnectionHelper
        {
            public List<ButtonComponent> ButtonsInArea
            {
                get; set;
            }
        }
    }    
}
