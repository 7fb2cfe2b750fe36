/*
 * Turns two on-screen buttons into a steering input. Pressing left targets -1, pressing right
 * targets 1, and releasing or cancelling either one targets 0; Update then copies that target into
 * the inherited Value.
 */
using UnityEngine;


public class ButtonSteer : InputControll {
	
	[System.Serializable]
	public class Buttons{
		public Button buttonLeft; 
		public Button buttonRight;  
		
	}
	
	public Buttons buttons;
	
	private float targetValue = 0;
	
	private void Start () {		
		buttons.buttonLeft.ButtonDown += HandleButtonLeftDown;
		buttons.buttonLeft.ButtonUp += HandleButtonUp;
		buttons.buttonLeft.ButtonCancel += HandleButtonUp;
		
		buttons.buttonRight.ButtonDown += HandleButtonRightDown;
		buttons.buttonRight.ButtonUp += HandleButtonUp;
		buttons.buttonRight.ButtonCancel += HandleButtonUp;
	}	
	
	/// <summary>
	/// Removes the same handlers added in Start. The null checks skip any button that is missing at
	/// teardown.
	/// </summary>
	void OnDestroy(){
		if (buttons != null) {
			if(buttons.buttonLeft != null)
			{
				buttons.buttonLeft.ButtonDown -= HandleButtonLeftDown;
				buttons.buttonLeft.ButtonUp -= HandleButtonUp;
				buttons.buttonLeft.ButtonCancel -= HandleButtonUp;
			}
			if(buttons.buttonRight != null)
			{
				buttons.buttonRight.ButtonDown -= HandleButtonRightDown;
				buttons.buttonRight.ButtonUp -= HandleButtonUp;
				buttons.buttonRight.ButtonCancel -= HandleButtonUp;
			}
		}
	}
	
	/// <summary>
	/// The handlers only store targetValue, so Value changes here at most once per frame, and only
	/// when it differs.
	/// </summary>
	private void Update()
	{
		if (Value != targetValue) {
			Value = targetValue;
		}
	}
	
	void HandleButtonLeftDown (Button button)
	{
		SetValue(-1);
	}
	
	void HandleButtonRightDown (Button button)
	{
		SetValue(1);
	}
	
	void HandleButtonUp (Button button)
	{
		SetValue(0);
	}
	
	void SetValue (int val)
	{
		targetValue = val;
	}

}
