/*
 * Passes this object's trigger enter and exit callbacks on as public events, so other components
 * can react to this collider. Each event is raised only when it has subscribers.
 */
using System;
using UnityEngine;

public class TriggerObject : MonoBehaviour
{
		private void OnTriggerEnter(Collider collider)
		{
				CallTriggerEnter(collider);
		}

		private void OnTriggerExit(Collider collider)
		{
				CallTriggerExit(collider);
		}

		public event Action<Collider> TriggerEnter;

		private void CallTriggerEnter(Collider collider)
		{
				if (this.TriggerEnter != null) {
						this.TriggerEnter(collider);
				}
		}

		public event Action<Collider> TriggerExit;

		private void CallTriggerExit(Collider collider)
		{
				if (this.TriggerExit != null) {
						this.TriggerExit(collider);
				}
		}
}
