// Stand-in for InControl's TwoAxisInputControl: a stick or direction pad as X and Y, and its four
// directions as controls (Right reads X above 0, Left X below 0, Up Y above 0, Down Y below 0).
// Each update is a commit, so a direction shows WasPressed on the update it passes the threshold.
using UnityEngine;

namespace InControl
{
    public class TwoAxisInputControl
    {
        public TwoAxisInputControl()
        {
            Left = new InputControl();
            Right = new InputControl();
            Up = new InputControl();
            Down = new InputControl();
        }

        public float X { get; private set; }
        public float Y { get; private set; }

        public InputControl Left { get; private set; }
        public InputControl Right { get; private set; }
        public InputControl Up { get; private set; }
        public InputControl Down { get; private set; }

        public float StateThreshold
        {
            get { return Left.StateThreshold; }
            set
            {
                Left.StateThreshold = value;
                Right.StateThreshold = value;
                Up.StateThreshold = value;
                Down.StateThreshold = value;
            }
        }

        /// <summary>
        /// Takes the other control's axes as this one's update, with this one's threshold.
        /// </summary>
        public void Filter(TwoAxisInputControl twoAxisInputControl, float deltaTime)
        {
            UpdateWithAxes(twoAxisInputControl.X, twoAxisInputControl.Y);
        }

        internal void UpdateWithAxes(float x, float y)
        {
            X = x;
            Y = y;
            Commit(Left, -x);
            Commit(Right, x);
            Commit(Up, y);
            Commit(Down, -y);
        }

        private static void Commit(InputControl control, float value)
        {
            control.UpdateWithValue(Mathf.Max(0f, value));
            control.Commit();
        }
    }
}
