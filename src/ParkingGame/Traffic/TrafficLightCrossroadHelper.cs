/*
 * Sits at one approach of a light-controlled crossing and answers for its cars. It decides whether
 * a car may enter now from the shared controller's active path and phase, and drops the car's
 * record when it leaves. The controller's Init sets the controller link, and the collider's Awake
 * sets the collider link.
 */
using ParkingGame.Traffic;
using UnityEngine;

namespace ParkingGame.Traffic
{
	public class TrafficLightCrossroadHelper : MonoBehaviour
	{
		[HideInInspector]
		public TrafficLightCrossroad trafficLights;

		/// <summary>
		/// Must be 1 or 2 to match a phase. With -1 this approach never equals activePath, so its
		/// cars are never let in.
		/// </summary>
		public int pathNo = -1;

		[HideInInspector]
		public int pathIndex = -1;

		[HideInInspector]
		public TrafficCrossroadCollider crossCollider;

		private void Awake()
		{
			// The object's name must be an integer, or int.Parse throws.
			this.pathIndex = int.Parse(base.name);
		}

		public void RemoveCar(TrafficCarBehaviour car)
		{
			this.trafficLights.RemoveCarInfo(car);
		}

		public bool IsPathGreenLight()
		{
			return this.trafficLights.activePath == this.pathNo;
		}

		/// <summary>
		/// Only the active path gets a yes: straight and right in Normal, left in Left, and nothing
		/// in the waiting or orange phases. Every call, yes or no, appends a record. That record
		/// lets SwitchState release a refused car later, and a car that asks twice gets two
		/// records.
		/// </summary>
		public bool CanEnterOnCrossroads(TrafficCarBehaviour car, TrafficCrossroad.DirectionOnCrossroad dir)
		{
			bool canEnter = false;
			if (this.trafficLights.activePath == this.pathNo)
			{
				switch (this.trafficLights.state)
				{
				case TrafficLightCrossroad.State.Normal:
					if (dir == TrafficCrossroad.DirectionOnCrossroad.forwards || dir == TrafficCrossroad.DirectionOnCrossroad.right)
					{
						canEnter = true;
					}
					else if (dir == TrafficCrossroad.DirectionOnCrossroad.left)
					{
						canEnter = false;
					}
					break;
				case TrafficLightCrossroad.State.WaitForEmpty:
				case TrafficLightCrossroad.State.WaitForLeft:
				case TrafficLightCrossroad.State.Orange:
					canEnter = false;
					break;
				case TrafficLightCrossroad.State.Left:
					if (dir == TrafficCrossroad.DirectionOnCrossroad.left)
					{
						canEnter = true;
					}
					else if (dir == TrafficCrossroad.DirectionOnCrossroad.forwards || dir == TrafficCrossroad.DirectionOnCrossroad.right)
					{
						canEnter = false;
					}
					break;
				}
			}
			else
			{
				canEnter = false;
			}
			if (this.trafficLights.DEBUG)
			{
				Debug.Log("trafficLights = " + this.trafficLights.name + ", car = " + car.name + ", pathNo = " + this.pathNo + ", dir = " + dir + ", return= = " + canEnter);
			}
			this.trafficLights.carOnCrossroadInfo.Add(new TrafficLightCrossroad.TrafficLightCarInfo(car, this.pathNo, dir, canEnter));
			return canEnter;
		}
	}
}
