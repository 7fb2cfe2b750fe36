/*
 * Debug harness that draws two IMGUI buttons each frame. The second reads the "testplist" plist
 * through PMNativeUtils and logs every key and value pair, while the first does nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BRANODEX.Utils;
using UnityEngine;

public class TestPMNativeUtils : MonoBehaviour
{
	private void OnGUI()
	{
		if (GUI.Button(new Rect(500f, 10f, 100f, 50f), "Get App Version"))
		{
		}
		if (GUI.Button(new Rect(500f, 70f, 100f, 50f), "Get Plist"))
		{
			Debug.Log("Plist content: ");
			Dictionary<string, string> plistDict = PMNativeUtils.GetPlistDict("testplist");
			foreach (KeyValuePair<string, string> pair in plistDict)
			{
				Debug.Log(pair.Key + "   :   " + pair.Value);
			}
		}
	}
}
