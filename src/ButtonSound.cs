/*
 * Plays this object's sound whenever a Button on the same GameObject reports a press.
 */
using UnityEngine;
using ButtonsHighlightSystem;

public class ButtonSound : ObjectSound
{
	private Button button;
	
	protected void Awake()
	{
		button = GetComponent<Button>();
		if (button != null)
		{
			button.ButtonDown += HandleButtonDown;
		}
	}
	
	void HandleButtonDown (Button button)
	{
		Play ();
	}

}
