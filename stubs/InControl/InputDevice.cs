// Stand-in for InControl's InputDevice: one game controller and its controls by type. The caller
// sets a control's value with UpdateWithValue; the InputManager's next update commits it. Its
// Direction follows the left stick.
using System;
using System.Collections.Generic;

namespace InControl
{
    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputDevice()
        {
            foreach (InputControlType controlType in Enum.GetValues(typeof(InputControlType)))
            {
                if (controlType != InputControlType.None)
                    controls[controlType] = new InputControl();
            }
            Direction = new TwoAxisInputControl();
        }

        public TwoAxisInputControl Direction { get; private set; }

        public InputControl Action1
        {
            get { return GetControl(InputControlType.Action1); }
        }

        public InputControl GetControl(InputControlType controlType)
        {
            InputControl control;
            return controls.TryGetValue(controlType, out control) ? control : InputControl.Null;
        }

        public void UpdateWithValue(InputControlType controlType, float value)
        {
            if (controlType != InputControlType.None)
                GetControl(controlType).UpdateWithValue(value);
        }

        /// <summary>
        /// True when a control's value changed.
        /// </summary>
        internal bool Commit()
        {
            bool changed = false;
            foreach (InputControl control in controls.Values)
                changed |= control.Commit();
            Direction.UpdateWithAxes(GetControl(InputControlType.LeftStickX).Value, GetControl(InputControlType.LeftStickY).Value);
            return changed;
        }
    }
}
