/*
 * Tracks whether a trailer sits inside a parking end zone and hands its other triggers and
 * collisions on to the current vehicle. Entries and exits of colliders tagged TrailerPlacement
 * keep a running count. The first entry stores the zone, sets the approach flag, raises
 * EndGameTriggerEntered with this trailer's index and starts a recheck once a second. The last
 * exit stops the recheck and raises EndGameTriggerExited.
 */
using System;
using System.Collections;
using UnityEngine;

public class Trailer : MonoBehaviour
{
		/// <summary>
		/// A zone built from several colliders raises the entered event only when this goes from 0
		/// to 1, and the exited event only when it goes from 1 to 0.
		/// </summary>
		private int collidersInEndZone;
		private Transform carParkingZoneTransform;
		private int ignoreCollisionLayer;
		public int index;
		private Rigidbody rigidbodyThis;
		private readonly string placementTag = "TrailerPlacement";
		private readonly string carPlacementTag = "TruckPlacement";

		public bool CorrectApproachAngle {
				get;
				private set;
		}

		public Rigidbody Rigidbody {
				get {
						if (rigidbodyThis == null) {
								rigidbodyThis = GetComponent<Rigidbody>();
						}
						return rigidbodyThis;
				}
		}

		private void Awake()
		{
						ignoreCollisionLayer = LayerMask.NameToLayer("IgnoreVehicleCollisions");
		}

		private void CheckIfInParkingZone()
		{
						// Stopping by name first keeps a single CheckAgain running. Stopping by
						// string only works on coroutines started by string, so both calls must
						// keep using the name.
						StopCoroutine("CheckAgain");
						StartCoroutine("CheckAgain");
		}

		private IEnumerator CheckAgain()
		{
						yield return new WaitForSeconds(1f);
						// The loop ends by itself once the count reaches zero. The flag is true
						// under 100 degrees, so a trailer turned 90° from the zone still counts,
						// but one turned 120° does not.
						while (collidersInEndZone > 0) {
								yield return new WaitForSeconds(1f);
								CorrectApproachAngle = Vector3.Angle(transform.forward, carParkingZoneTransform.forward) < 100.0;
						}
		}

		private void OnTriggerEnter(Collider collider)
		{
				if (collider.tag == placementTag) {
						collidersInEndZone++;
						if (collidersInEndZone == 1) {
								carParkingZoneTransform = collider.transform;
								CheckIfInParkingZone();
								// The flag is set before the event is raised, so listeners see the
								// current angle and don't wait a second for the first recheck.
								CorrectApproachAngle = Vector3.Angle(base.transform.forward, collider.transform.forward) < 100.0;
								OnEndGameTriggerEntered(collider.transform);
						}
				}
				else if (collider.tag != carPlacementTag && ParkingGame.Gameplay.GameManager.Instance.Vehicle != null) {
						ParkingGame.Gameplay.GameManager.Instance.Vehicle.OnTriggerEnter(collider);
				}
		}

		private void OnTriggerExit(Collider collider)
		{
					if (collider.tag == placementTag) {
							collidersInEndZone--;
							if (collidersInEndZone == 0) {
								StopCoroutine("CheckAgain");
								OnEndGameTriggerExited(collider.transform);
						}
				}
				else if (collider.tag != carPlacementTag && ParkingGame.Gameplay.GameManager.Instance.Vehicle != null) {
						ParkingGame.Gameplay.GameManager.Instance.Vehicle.OnTriggerExit(collider);
				}
		}

		private void OnCollisionEnter(Collision collision)
		{
				if (collision.gameObject.layer != ignoreCollisionLayer && ParkingGame.Gameplay.GameManager.Instance.Vehicle != null) {
						ParkingGame.Gameplay.GameManager.Instance.Vehicle.OnCollisionEnter(collision);
				}
		}

		public event Action<Transform, int> EndGameTriggerEntered;

		private void OnEndGameTriggerEntered(Transform trigger)
		{
				if (this.EndGameTriggerEntered != null) {
						this.EndGameTriggerEntered(trigger, index);
				}
		}

		public event Action<Transform, int> EndGameTriggerExited;

		private void OnEndGameTriggerExited(Transform trigger)
		{
				if (this.EndGameTriggerExited != null) {
						this.EndGameTriggerExited(trigger, index);
				}
		}
}
