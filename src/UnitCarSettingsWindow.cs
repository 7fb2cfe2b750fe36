/*
 * OnGUI window holding a stress-test flag, car count, grid dimensions and two GUI styles.
 */
using UnityEngine;

public class UnitCarSettingsWindow : OnGUIWindow
{
		public bool stressTest;
		[HideInInspector]
		public int carsNumber;
		public int gridWidth = 354;
		public int gridHeight = 262;
		public GUIStyle powerStyle;
		public GUIStyle torqueStyle;

		private void LoadGrid()
		{
		}
}
