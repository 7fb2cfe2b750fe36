/*
 * A level element that fires the first time an object on the Vehicle layer enters its trigger: it
 * opens the menu named Tutorial_ plus tutorialIndex and pauses the level. A game restart re-arms
 * it only when repeatAfterRestart is set. Both settings round-trip through the element parameters
 * under the keys index and repeat.
 */
using System.Collections.Generic;
using ParkingGame.Gameplay;

public class TutorialTrigger : ParkingGame.Levels.LevelElement
{
		public int tutorialIndex;
		public bool repeatAfterRestart;
		/// <summary>
		/// A latch that stays true after firing. Only HandleGameRestart clears it.
		/// </summary>
		private bool triggeredOnce;

		private void Start()
		{
				GameManager.Instance.GameRestart += HandleGameRestart;
		}

		protected override void OnDestroy()
		{
				base.OnDestroy();
				if (GameManager.Instance != null) {
						GameManager.Instance.GameRestart -= HandleGameRestart;
				}
		}

		private void OnTriggerEnter(UnityEngine.Collider coll)
		{
				if (coll.gameObject.layer == UnityEngine.LayerMask.NameToLayer("Vehicle") && !triggeredOnce) {
						triggeredOnce = true;
						MenuManager.Instance.OpenMenu("Tutorial_" + tutorialIndex);
						ParkingGame.Gameplay.GameManager.Instance.PauseLevel(true);
				}
		}

		private void HandleGameRestart()
		{
				if (repeatAfterRestart) {
						triggeredOnce = false;
				}
		}

		protected override void ElementParametersSaving()
		{
				base.ElementParametersSaving();
				if (elementParameters == null) {
						elementParameters = new Dictionary<object, object>();
				}
				elementParameters["index"] = tutorialIndex;
				elementParameters["repeat"] = repeatAfterRestart;
		}

		protected override void ElementParametersLoaded()
		{
				base.ElementParametersLoaded();
				if (elementParameters != null) {
						// Expects both keys with int and bool values. A missing key or a value of
						// another type throws.
						tutorialIndex = (int)elementParameters["index"];
						repeatAfterRestart = (bool)elementParameters["repeat"];
				}
		}
}
