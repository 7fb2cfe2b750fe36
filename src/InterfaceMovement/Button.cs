/*
 * Fades the material alpha each frame toward 1 when the parent ButtonManager focuses this button,
 * and toward 0.5 otherwise. The rate is 3 per second, so a full fade takes about 0.17 seconds.
 */
namespace InterfaceMovement
{
	using UnityEngine;

	public class Button : MonoBehaviour
	{
		private Renderer cachedRenderer;
		public Button up;
		public Button down;
		public Button left;
		public Button right;

		void Start()
		{
			cachedRenderer = GetComponent<Renderer>();
		}

		private void Update()
		{
			bool focus = transform.parent.GetComponent<ButtonManager>().focusedButton == this;

			Color color = cachedRenderer.material.color;
			color.a = Mathf.MoveTowards(color.a, focus ? 1f : 0.5f, Time.deltaTime * 3f);
			cachedRenderer.material.color = color;
		}
	}
}
