/*
 * Slides this object each frame toward the parent ButtonManager's focused button at 10 units per
 * second.
 */
namespace InterfaceMovement
{
	using UnityEngine;

	public class ButtonFocus : MonoBehaviour
	{
		// Update is called once per frame
		private void Update()
		{
			var button = transform.parent.GetComponent<ButtonManager>().focusedButton;
			transform.position = Vector3.MoveTowards(transform.position, button.transform.position, Time.deltaTime * 10);
		}
	}
}
