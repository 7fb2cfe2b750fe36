/*
 * Serializable recorded state of a car: change trackers for gear, controller target gear and
 * automatic gear, plus a fixed-size buffer of records, each created for the vehicle's wheel count.
 */
using UnityEngine;
using System;

[Serializable]
public class UnityCarState : IObjectState
{
		// Serializable fields
		public ValueChangeTracker<int> gearChanges;
		public ValueChangeTracker<int> targetControllerGearChanges;
		public ValueChangeTracker<bool> targetGearAutomaticChanges;
		public UnityCarStateRecord[] records;

		public UnityCarState(int recordsBufferSize, int vehicleWheelsCount)
		{
				records = new UnityCarStateRecord[recordsBufferSize];
				for (int i = 0; i < recordsBufferSize; i++) {
						records[i] = new UnityCarStateRecord(vehicleWheelsCount);
				}
		}
}
