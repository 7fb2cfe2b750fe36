/*
 * Scrolls the shared material's texture offset each fixed step, easing the step toward a target
 * whose x sign flips whenever the step gets within 1e-05 of it.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour
{
	public Vector2 deltaOffset = new Vector2 (0.0005f, -0.0005f);

	private Material m1;
	private Vector2 offsetTmp;
	private Vector2 targetDeltaOffset;

	void Awake () {
		m1 = GetComponent<Renderer> ().sharedMaterial;
		offsetTmp = Vector2.zero;
		targetDeltaOffset = deltaOffset;
	}

	void FixedUpdate () {
		m1.mainTextureOffset = offsetTmp;
		offsetTmp += deltaOffset;

		deltaOffset = Vector2.Lerp (deltaOffset, targetDeltaOffset, Time.deltaTime);

		if (Vector2.Distance (deltaOffset, targetDeltaOffset) < 1e-05f) {
			// At start the step equals the target, so the first step flips x: (0.0005, -0.0005)
			// then eases toward (-0.0005, -0.0005).
			targetDeltaOffset.x = -targetDeltaOffset.x;
		}
	}
}
