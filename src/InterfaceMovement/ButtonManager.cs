namespace InterfaceMovement
{
	using InControl;
	using UnityEngine;

	/// <summary>
	/// Holds the focused one of its child buttons. Each new push of the active device's direction
	/// moves the focus to the focused button's neighbour that way (up, down, left or right), when
	/// it has one.
	/// </summary>
	public class ButtonManager : MonoBehaviour
	{
		public Button focusedButton;

		private TwoAxisInputControl filteredDirection;

		void Awake()
		{
			filteredDirection = new TwoAxisInputControl();
			filteredDirection.StateThreshold = 0.5f;
		}

		void Update()
		{
			filteredDirection.Filter(InputManager.ActiveDevice.Direction, Time.deltaTime);
			if (filteredDirection.Up.WasPressed)
			{
				MoveFocusTo(focusedButton.up);
			}
			if (filteredDirection.Down.WasPressed)
			{
				MoveFocusTo(focusedButton.down);
			}
			if (filteredDirection.Left.WasPressed)
			{
				MoveFocusTo(focusedButton.left);
			}
			if (filteredDirection.Right.WasPressed)
			{
				MoveFocusTo(focusedButton.right);
			}
		}

		private void MoveFocusTo(Button button)
		{
			if (button != null)
			{
				focusedButton = button;
			}
		}
	}
}
