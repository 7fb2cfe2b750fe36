// Stand-in for InControl's InputControl: one button or axis of a device. A value set with
// UpdateWithValue takes effect when it is committed; the control is pressed while the value's
// size is above StateThreshold, and WasPressed/WasReleased compare with the commit before.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        public static readonly InputControl Null = new InputControl();

        private float nextValue;
        private bool lastState;

        public float Value { get; private set; }

        public float StateThreshold { get; set; }

        public bool IsPressed
        {
            get { return Mathf.Abs(Value) > StateThreshold; }
        }

        public bool WasPressed
        {
            get { return IsPressed && !lastState; }
        }

        public bool WasReleased
        {
            get { return !IsPressed && lastState; }
        }

        internal void UpdateWithValue(float value)
        {
            nextValue = value;
        }

        /// <summary>
        /// True when the value changed.
        /// </summary>
        internal bool Commit()
        {
            lastState = IsPressed;
            bool changed = Value != nextValue;
            Value = nextValue;
            return changed;
        }
    }
}
