/*
 * Runs in the editor and in play mode, logging whether two TransformValues built from the same
 * inputs are equal, and whether one equals this object's transform.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TransformValueTest : MonoBehaviour
{
		private void Start()
		{
				TransformValue transformValue = new TransformValue(Vector3.up * 10.345f, Quaternion.identity, Vector3.one);
				TransformValue transformValue2 = new TransformValue(Vector3.up * 10.345f, Quaternion.identity, Vector3.one);
				TransformValue transformValue3 = new TransformValue(base.transform);
				Debug.Log("v1 == v2" + (transformValue == transformValue2) + " v2 == v3 " + (transformValue == transformValue3));

				Dictionary<TransformValue, bool> dictionary = new Dictionary<TransformValue, bool>();
				dictionary[transformValue] = true;
				// Finding the second instance depends on GetHashCode and Equals agreeing, because
				// it is a different object from the stored key.
				Debug.Log("dic has v1 " + dictionary.ContainsKey(transformValue) + " dic contains v2 " + dictionary.ContainsKey(transformValue2) + " dic contains random " + dictionary.ContainsKey(new TransformValue()));
		}
}
