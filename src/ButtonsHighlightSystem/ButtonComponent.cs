using System.Collections.Generic;
using UnityEngine;

namespace ButtonsHighlightSystem
{
    /// <summary>
    /// Component that serves as button for the Highlight System
    /// </summary>
    [System.Serializable]
    public class ButtonComponent : MonoBehaviour
    {
        /// <summary>
        /// Interface to trigger button actions
        /// </summary>
        public IButtonActivator buttonActivatorInterface;

        /// <summary>
        /// Bounds offset
        /// This value defines how final bounds size will be changed.
        /// Bounds will be increased by double this value.
        /// It means that Bounds Size change will be : _boundsSizeModifier * 2
        /// </summary>
        [Tooltip("Double of this vector will be added to final bounds size")]
        public Vector3 _boundsSizeModifier = Vector3.zero;

        /// <summary>
        /// Offset for bounds center. This value is Vector3 that represent change in center position after final count.
        /// </summary>
        [SerializeField]
        [Tooltip("This vector will be added to final bounds center")]
        private Vector3 _boundsCenterOffset = Vector3.zero;

        /// <summary>
        /// Reference to WindowComponent - this variable is set from WindowComponent, so be sure to add buttons to proper WindowComponent by using scripting interface
        /// or drag and drop in inspector
        /// </summary>
        [HideInInspector]
        public WindowComponent windowComponentReference;

        /// <summary>
        /// All areas around button
        /// Every index is represented by following grid:
        /// 0 1 2
        /// 3 4 5
        /// 6 7 8
        /// Use this list to quickly find buttons around this one,
        /// or go directly to "buttonsAround" list variable of this button for improved performance
        /// </summary>
        [HideInInspector]
        public List<AreaHelper> areasAroundButton = new List<AreaHelper>(9);

        /// <summary>
        /// List which stores buttons around this one - lists are sorted by direction, but can contain multiple buttons
        /// </summary>
        public List<NavigationHelperClass> buttonsAround = new List<NavigationHelperClass>();

        /// <summary>
        /// Method to be invoked by this button
        /// </summary>
        [SerializeField]
        private string methodToInvoke = string.Empty;

        /// <summary>
        /// MonoBehaviour component containing method to invoke
        /// </summary>
        [SerializeField]
        private MonoBehaviour monoBehaviour;

        /// <summary>
        /// Custom method to use when calculating button bounds - this method should be defined on object containing this script
        /// </summary>
        private BoundsCalculationMethod customBoundsCalculationMethod;

        /// <summary>
        /// Custom method parameters to pass
        /// </summary>
        private object[] customBoundsCalculationMethodParameters;

        /// <summary>
        /// Delegate and arguments used by IsButtonActive in place of activeInHierarchy, set through
        /// AssignCustomIsButtonActiveMethod.
        /// </summary>
        private CustomIsButtonActiveMethod customIsButtonActiveMethod;
        private object[] customIsButtonActiveMethodParameters;

        /// <summary>
        /// Bounds of this button
        /// </summary>
        private Bounds _buttonBounds;

        /// <summary>
        /// Storage for button active state used with window
        /// </summary>
        private bool _isButtonActive;

        /// <summary>
        /// Set while GetButtonFromDirection follows this button's links, so links that lead back
        /// here (wrap-around navigation) end the search instead of recursing forever.
        /// </summary>
        private bool _isFollowingLinks;

        public Bounds ButtonBounds
        {
            get
            {
                // Bounds are recalculated on every read. With no custom method the empty array is
                // passed but not used.
                if (customBoundsCalculationMethod != null)
                {
                    CalculateButtonBounds(customBoundsCalculationMethodParameters);
                }
                else
                {
                    CalculateButtonBounds(new object[0]);
                }

                return _buttonBounds;
            }
        }

        public bool IsButtonActive
        {
            get
            {
                // Active state is recalculated on every read.
                if (customIsButtonActiveMethod != null)
                {
                    CheckButtonActiveState(customIsButtonActiveMethodParameters);
                }
                else
                {
                    CheckButtonActiveState(new object[0]);
                }

                return _isButtonActive;
            }
        }

        #region Unity Methods

        void Start()
        {
            // An activator assigned before Start is kept. Otherwise this object is searched first,
            // then its children, and the first match is used.
            if (buttonActivatorInterface == null)
                buttonActivatorInterface = GetComponent(typeof (IButtonActivator)) as IButtonActivator;
            if (buttonActivatorInterface == null)
                buttonActivatorInterface = GetComponentInChildren(typeof (IButtonActivator)) as IButtonActivator;

            // Without an activator, every Trigger method silently does nothing.
            if(buttonActivatorInterface == null)
                Debug.LogWarning("No component with IButtonActivator interface implemented! Please provide this object before you use it!");
        }

        #endregion

        #region Public metods

        /// <summary>
        /// Activate button
        /// </summary>
        [System.Obsolete("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void Activate()
        {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");

            if (monoBehaviour != null && !string.IsNullOrEmpty(methodToInvoke))
            {
                // SendMessage finds the method by name on that component's GameObject. Every call
                // also logs the warning above.
                monoBehaviour.SendMessage(methodToInvoke);
            }
        }

        /// <summary>
        /// Call this method to trigger OnButtonDown method on IButtonActivator interface
        /// </summary>
        public void TriggerOnButtonDown()
        {
            if (buttonActivatorInterface != null)
            {
                buttonActivatorInterface.OnButtonDown();
            }
        }

        /// <summary>
        /// Call this method to trigger OnButtonUpdate method on IButtonActivator interface
        /// </summary>
        public void TriggerOnButtonUpdate()
        {
            if (buttonActivatorInterface != null)
            {
                buttonActivatorInterface.OnButtonUpdate();
            }
        }

        /// <summary>
        /// Call this method to trigger OnButtonUp method on IButtonActivator interface
        /// </summary>
        public void TriggerOnButtonUp()
        {
            if (buttonActivatorInterface != null)
            {
                buttonActivatorInterface.OnButtonUp();
            }
        }

        /// <summary>
        /// Call this method to trigger OnPointerEnter method on IButtonActivator interface
        /// </summary>
        public void TriggerOnPointerEnter()
        {
            if (buttonActivatorInterface != null)
            {
                buttonActivatorInterface.OnPointerEnter();
            }
        }

        /// <summary>
        /// Call this method to trigger OnPointerExit method on IButtonActivator interface
        /// </summary>
        public void TriggerOnPointerExit()
        {
            if (buttonActivatorInterface != null)
            {
                buttonActivatorInterface.OnPointerExit();
            }
        }

        /// <summary>
        /// Add a button at specific direction (this is optional, but if you provide mroe than one button on the same direction, then priorities will be taken into consideration).
        /// This method does not make two way connection. The other button when highlighted, would not allow this button to be highlighted.
        /// </summary>
        /// <param name="btnToInsert">Buton to insert/ButtonComponent to insert</param>
        /// <param name="dir">Direction</param>
        /// <param name="priority">Priority of the button - if this button exist, priority will be changed to this one.
        /// If not specified(-1), next button will be added at last index</param>
        /// <returns>Returns true if button insertion was successful, false otherwise</returns>
        public bool AddButton(ButtonComponent btnToInsert, MenuDirection dir, int priority = -1)
        {
            if (btnToInsert == null) return false;

            int ind = buttonsAround.FindIndex(obj => obj.direction == dir);
            // One NavigationHelperClass is kept per direction, so every lookup uses the first
            // match.
            if (ind == -1)
            {
                buttonsAround.Add(new NavigationHelperClass(dir));
                ind = buttonsAround.FindIndex(obj => obj.direction == dir);
            }

            // An existing link is left at its current index and the call returns false. Priority
            // is not changed for it.
            if (!buttonsAround[ind].button.Contains(btnToInsert))
            {
                // A priority past the last link appends, as -1 does.
                if (priority == -1 || priority > buttonsAround[ind].button.Count)
                    buttonsAround[ind].button.Add(btnToInsert);
                else
                    buttonsAround[ind].button.Insert(priority, btnToInsert);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Remove button at specific direction
        /// </summary>
        /// <param name="btnToRemove">Buton to remove/ButtonComponent to remove</param>
        /// <param name="dir">Direction</param>
        /// <returns>True if button was removed from specified direction, false otherwise</returns>
        public bool RemoveButton(ButtonComponent btnToRemove, MenuDirection dir)
        {
            int ind = buttonsAround.FindIndex(obj => obj.direction == dir);
            if (ind == -1) return false;

            if (!buttonsAround[ind].button.Contains(btnToRemove)) return false;

            // AddButton never stores a button twice in one direction, so one Remove takes it out
            // completely.
            buttonsAround[ind].button.Remove(btnToRemove);
            return true;
        }

        /// <summary>
        /// Gets programmatically set button if any in specific direction. If not null is returned, it is assured that such button exist and is the most approproiate one.
        /// If multiple buttons with the same priority are present, returns first possible one.
        /// </summary>
        /// <param name="dir">Direction from which button is requested</param>
        /// <returns>Found button or null, if no button is set up. You should use FindNearestInDirection or FindNearestInArea if this method doesn't find any buttons.</returns>
        public ButtonComponent GetButtonFromDirection(MenuDirection dir)
        {
            int ind = buttonsAround.FindIndex(obj => obj.direction == dir);
            if (ind == -1 || _isFollowingLinks) return null;

            //Try to get first enabled button from this direction
            for (int i = 0; i < buttonsAround[ind].button.Count; i++)
            {
                // A link counts only when it is both active, by the custom method or
                // activeInHierarchy, and the component is enabled. List order is priority order.
                if (buttonsAround[ind].button[i].IsButtonActive && buttonsAround[ind].button[i].enabled)
                    return buttonsAround[ind].button[i];
            }

            //When no activated button was found, try to check if there is another one below and get it from this one
            _isFollowingLinks = true;
            for (int i = 0; i < buttonsAround[ind].button.Count; i++)
            {
                // No active link in this direction, so follow each linked button's own links the
                // same way. Example: A links up to hidden B, B links up to active C, so A gets C.
                // A button already on this path answers null, so a loop of hidden buttons ends.
                ButtonComponent button = buttonsAround[ind].button[i].GetButtonFromDirection(dir);

                if (button != null)
                {
                    _isFollowingLinks = false;
                    return button;
                }
            }
            _isFollowingLinks = false;

            return null;
        }

        /// <summary>
        /// Assign method, which you call by clicking the button
        /// </summary>
        /// <param name="component">Component where desired method is stored</param>
        /// <param name="method">Method name</param>
        [System.Obsolete("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!")]
        public void AssignMethodToActivate(MonoBehaviour component, string method)
        {
            Debug.LogWarning("[WARNING!] : Please use IButtonActivator or Events in your class instead! This method will be removed!");

            // A null component or empty name leaves the earlier value in place.
            if (component != null)
            {
                monoBehaviour = component;
            }

            if (!string.IsNullOrEmpty(method))
            {
                methodToInvoke = method;
            }
        }

        /// <summary>
        /// Use this method to assign custom method for button bounds calculation, when creating new button, instead of calculating bounds from existing Unity renderers.
        /// This can improve performance on dynamic changing buttons, where bounds does not need to be calculated every frame. Method assigned have to return Bounds, instead of void!
        /// </summary>
        /// <param name="method">Method to be invoked when calculating bounds. Method parameters are first parameters taken when called. 
        /// Custom parameters passed in "customParams" variable will be added on the end of this.</param>
        /// <param name="customParams">Custom parameters to be passed to method - you can pass parameters which method you previously created might need.</param>
        public void AssignCustomBoundsCalculationMethod(BoundsCalculationMethod method, params object[] customParams)
        {
            customBoundsCalculationMethod = method;
            customBoundsCalculationMethodParameters = customParams;
        }

        public void AssignCustomIsButtonActiveMethod(CustomIsButtonActiveMethod method, params object[] customParams)
        {
            customIsButtonActiveMethod = method;
            customIsButtonActiveMethodParameters = customParams;
        }

        /// <summary>
        /// Finds nearest button in direction using detection method - Most usuall use this method, unlessnou need to restrict usage by using something else
        /// </summary>
        /// <param name="dir">Direction to search for buttons</param>
        /// <param name="detectionMethod">How buttons should be found - it is recommended to use default, specified in inspector</param>
        /// <returns>Button found</returns>
        public ButtonComponent FindNearestInDirection(MenuDirection dir, ButtonsDetectionMethod detectionMethod = ButtonsDetectionMethod.DEFAULT)
        {
            // Areas need all 9 grid entries. After ClearButton the list is empty and any indexing
            // here throws until the areas are rebuilt.
            if (dir == MenuDirection.UP)
            {
                // The straight cell is tried first and the diagonals only when it is empty. The
                // first non-empty cell decides even if a diagonal button is closer. Between
                // diagonals the order is fixed: left before right for UP and DOWN, upper before
                // lower for LEFT and RIGHT.
                if (areasAroundButton[1].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[1], detectionMethod);
                }
                else if (areasAroundButton[0].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[0], detectionMethod);
                }
                else if (areasAroundButton[2].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[2], detectionMethod);
                }
            }
            else if (dir == MenuDirection.DOWN)
            {
                if (areasAroundButton[7].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[7], detectionMethod);
                }
                else if (areasAroundButton[6].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[6], detectionMethod);
                }
                else if (areasAroundButton[8].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[8], detectionMethod);
                }
            }
            else if (dir == MenuDirection.LEFT)
            {
                if (areasAroundButton[3].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[3], detectionMethod);
                }
                else if (areasAroundButton[0].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[0], detectionMethod);
                }
                else if (areasAroundButton[6].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[6], detectionMethod);
                }
            }
            else if (dir == MenuDirection.RIGHT)
            {
                if (areasAroundButton[5].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[5], detectionMethod);
                }
                else if (areasAroundButton[2].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[2], detectionMethod);
                }
                else if (areasAroundButton[8].buttonsInArea.Count != 0)
                {
                    return FindNearestInArea(areasAroundButton[8], detectionMethod);
                }
            }

            // Reached for any other direction or when all three cells are empty.
            return null;
        }

        /// <summary>
        /// Clean up button - clears areas and buttons around this one
        /// </summary>
        public void ClearButton()
        {
            // This also empties the 9-entry area grid that FindNearestInDirection indexes into.
            areasAroundButton.Clear();
            buttonsAround.Clear();
        }

        /// <summary>
        /// Calls IsActive method and assigns result
        /// </summary>
        public void CheckButtonActiveState(params object[] customMethodParameters)
        {
            if (customIsButtonActiveMethod != null)
            {
                // The stored parameters from AssignCustomIsButtonActiveMethod are passed to the
                // delegate.
                _isButtonActive = customIsButtonActiveMethod(customIsButtonActiveMethodParameters);
            }
            else
            {
                // Without a custom method, a button counts as active while its GameObject is
                // active in the hierarchy.
                _isButtonActive = gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Calls CalculateBounds method and assigns result
        /// </summary>
        public void CalculateButtonBounds(params object[] customMethodParameters)
        {
            if (customBoundsCalculationMethod != null)
            {
                // The delegate's result then gets the same size and centre adjustment as the
                // built-in sources.
                _buttonBounds = customBoundsCalculationMethod(customMethodParameters);

                //Calculate bounds modification
                _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                return;
            }

            // Sources are tried in a fixed order: custom method, Collider, child Colliders,
            // Collider2D, child Collider2Ds, Renderer, child Renderers, RectTransform, child
            // RectTransforms. The first one found wins.
            if (GetComponent<Collider>() != null)
            {
                _buttonBounds = GetComponent<Collider>().bounds;
                //Calculate bounds modification
                _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                return;
            }
            else
            {
                //Try to find bounds in child transforms
                Collider[] col = GetComponentsInChildren<Collider>();
                if (col.Length > 0)
                {
                    _buttonBounds = col[0].bounds;
                    for (int i = 0; i < col.Length; i++)
                    {
                        _buttonBounds.Encapsulate(col[i].bounds);
                    }

                    //Calculate bounds modification
                    _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                    _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                    return;
                }
            }

            if (GetComponent<Collider2D>() != null)
            {
                _buttonBounds = GetComponent<Collider2D>().bounds;
                //Calculate bounds modification
                _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                return;
            }
            else
            {
                Collider2D[] col = GetComponentsInChildren<Collider2D>();
                if (col.Length > 0)
                {
                    _buttonBounds = col[0].bounds;
                    for (int i = 0; i < col.Length; i++)
                    {
                        _buttonBounds.Encapsulate(col[i].bounds);
                    }

                    //Calculate bounds modification
                    _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                    _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                    return;
                }
            }

            if (GetComponent<Renderer>() != null)
            {
                _buttonBounds = GetComponent<Renderer>().bounds;
                //Calculate bounds modification
                _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                return;
            }
            else
            {
                Renderer[] col = GetComponentsInChildren<Renderer>();
                if (col.Length > 0)
                {
                    _buttonBounds = col[0].bounds;
                    for (int i = 0; i < col.Length; i++)
                    {
                        _buttonBounds.Encapsulate(col[i].bounds);
                    }

                    //Calculate bounds modification
                    _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                    _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                    return;
                }
            }

            if(GetComponent<RectTransform>() != null)
            {
                RectTransform rT = GetComponent<RectTransform>();
                Vector3 center = rT.position;
                // Size is sizeDelta scaled by lossyScale. Example: sizeDelta (200, 50) at
                // lossyScale 0.01 gives (2, 0.5, 0). Centre is the pivot's world position, so a
                // pivot off centre shifts the bounds. Z size is always 0.
                Vector3 size = new Vector3(rT.lossyScale.x * rT.sizeDelta.x, rT.lossyScale.y * rT.sizeDelta.y, 0);

                _buttonBounds = new Bounds(center, size);

                //Calculate bounds modification
                _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                return;
            }
            else
            {
                RectTransform[] rT = GetComponentsInChildren<RectTransform>();
                if(rT.Length > 0)
                {
                    // This starts as a zero-size box at the first child's position, so that point
                    // is always included.
                    _buttonBounds = new Bounds(rT[0].position, Vector3.zero);
                    for(int i = 0; i < rT.Length; i++)
                    {
                        Vector3 center = rT[i].position;
                        Vector3 size = new Vector3(rT[i].lossyScale.x * rT[i].sizeDelta.x, rT[i].lossyScale.y * rT[i].sizeDelta.y, 0);

                        _buttonBounds.Encapsulate(new Bounds(center, size));
                    }

                    //Calculate bounds modification
                    _buttonBounds.size = _buttonBounds.size + (_boundsSizeModifier * 2);
                    _buttonBounds.center = _buttonBounds.center + _boundsCenterOffset;

                    return;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Finds nearest button in specific area
        /// </summary>
        /// <param name="area">Area to search in</param>
        /// <param name="detectionMethod">Method of detection</param>
        /// <returns></returns>
        private ButtonComponent FindNearestInArea(AreaHelper area, ButtonsDetectionMethod detectionMethod)
        {
            //Prepare button which will be returned
            ButtonComponent nearestButton = null;

            // Only an area with no width or height counts as empty and returns null, so buttons of
            // any scale (world-space UI too) are found. FindNearestInDirection does not then try
            // the next area, so the search ends with null.
            float areaSize = area.areaBounds.size.x * area.areaBounds.size.y;

            if(areaSize <= 0)
            {
                return nearestButton;
            }

            // DEFAULT is replaced by the manager's setting, so ButtonsHighlightManager.Instance
            // must exist when DEFAULT is passed.
            if (detectionMethod == ButtonsDetectionMethod.DEFAULT)
                detectionMethod = ButtonsHighlightManager.Instance.buttonsDetecionMethod;

            //Create list of buttons from found options
            int buttonCount = area.buttonsInArea.Count;
            float[] dist = new float[buttonCount];

            //Calculate centers of intersection bounds with area rect. We use them to calculate best candidate - button inside of area gets tested.
            Utils.IntersectingArea[] iArea = new Utils.IntersectingArea[buttonCount];
            for (int i = 0; i < buttonCount; i++)
            {
                // Every ButtonBounds read recomputes the other button's bounds, four times per
                // button here and once more in the default branch. A custom bounds method makes
                // these reads cheaper.
                Vector2 minArea = new Vector2(Mathf.Max(area.areaBounds.min.x, area.buttonsInArea[i].ButtonBounds.min.x),
                                                    Mathf.Max(area.areaBounds.min.y, area.buttonsInArea[i].ButtonBounds.min.y));
                Vector2 maxArea = new Vector2(Mathf.Min(area.areaBounds.max.x, area.buttonsInArea[i].ButtonBounds.max.x),
                                                    Mathf.Min(area.areaBounds.max.y, area.buttonsInArea[i].ButtonBounds.max.y));

                iArea[i] = new Utils.IntersectingArea(minArea, maxArea);
            }

            switch (detectionMethod)
            {
                case ButtonsDetectionMethod.INTERSECTING_BOUNDS:
                case ButtonsDetectionMethod.MIXED:
                    for (int i = 0; i < buttonCount; i++)
                    {
                        // INTERSECTING_BOUNDS and MIXED measure to the centre of the part of the
                        // button inside the area. For a wide button that only partly enters the
                        // area, this favours the part that is actually in that direction.
                        dist[i] = Vector3.Distance(_buttonBounds.center, iArea[i].Center);
                    }
                    break;
                default:
                    //Find distances from this button center and others
                    for (int i = 0; i < buttonCount; i++)
                    {
                        dist[i] = Vector3.Distance(_buttonBounds.center, area.buttonsInArea[i].ButtonBounds.center);
                    }
                    break;
            }

            //Get smallest distance
            float smallestDist = Mathf.Min(dist);

            //Find smallest distance index in sorted buttons
            for (int i = 0; i < buttonCount; i++)
            {
                // If distances tie, the button earliest in buttonsInArea wins.
                if (Mathf.Approximately(smallestDist, dist[i]))
                {
                    nearestButton = area.buttonsInArea[i];
                    break;
                }
            }

            return nearestButton;
        }

        #endregion

        /// <summary>
        /// This class is registered when we add button in some direction
        /// </summary>
        [System.Serializable]
        public class NavigationHelperClass 
        {
            public MenuDirection direction;
            public NavigationHelperClass(MenuDirection dir) : this(dir, new ButtonComponent[0]) { }
            public List<ButtonComponent> button = new List<ButtonComponent>();
            public NavigationHelperClass(MenuDirection dir, ButtonComponent[] buttons)
            {
                direction = dir;
                // The passed array is copied into a new list, replacing the field initializer's
                // list.
                button = new List<ButtonComponent>(buttons);
            }
        }

        /// <summary>
        /// This class is used for area creation around button
        /// </summary>
        [System.Serializable]
        public class AreaHelper
        {
            public Bounds areaBounds = new Bounds();
            public List<ButtonComponent> buttonsInArea = new List<ButtonComponent>();

            /// <summary>
            /// Returns whether the area around component was calculated or not
            /// </summary>
            public bool AreaCalculated { get; private set; }

            /// <summary>
            /// Calculate area
            /// </summary>
            /// <param name="bounds">Bounds to store</param>
            /// <param name="buttons">Buttons to store</param>
            public void InitArea(Bounds bounds, List<ButtonComponent> buttons)
            {
                areaBounds = bounds;
                // The caller's list is kept by reference, not copied, so later changes to it show
                // up in this area.
                buttonsInArea = buttons;

                AreaCalculated = true;
            }
        }
    }
}
