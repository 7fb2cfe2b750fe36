/*
 * Routes car calls at one crossroad entry to one of two back ends, chosen once in Awake: a plain
 * TrafficCrossroad on the same object, or a TrafficLightCrossroadHelper that defers to the shared
 * light controller. Each public method branches on type. A call that belongs only to the other
 * kind logs an assertion error.
 */
using System;
using System.Collections.Generic;
using ParkingGame.Traffic;
using UnityEngine;

namespace ParkingGame.Traffic
{
	public class TrafficCrossroadCollider : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake from whichever component sits on the same object, so any value given
		/// beforehand is overwritten.
		/// </summary>
		[HideInInspector]
		public TrafficCrossroadCollider.Type type;

		private TrafficCrossroad crossroad;

		private TrafficLightCrossroadHelper crossroadHelper;

		private void Awake()
		{
			this.crossroad = base.GetComponent<TrafficCrossroad>();
			// Without a TrafficCrossroad the object must carry a helper. Registering this collider
			// on the helper is what lets GetExitingCrossColliderList reach the sibling colliders.
			if (this.crossroad == null)
			{
				this.crossroadHelper = base.GetComponent<TrafficLightCrossroadHelper>();
				this.crossroadHelper.crossCollider = this;
				this.type = TrafficCrossroadCollider.Type.trafficLight;
			}
			else
			{
				this.type = TrafficCrossroadCollider.Type.basic;
			}
		}

		public void AddCar(TrafficCarBehaviour car, TrafficCrossroad.DirectionOnCrossroad dir)
		{
			TrafficCrossroadCollider.Type type = this.type;
			if (type != TrafficCrossroadCollider.Type.basic)
			{
				if (type == TrafficCrossroadCollider.Type.trafficLight)
				{
					Debug.LogError("Assertion error (DoGo)");
				}
			}
			else
			{
				this.crossroad.AddCar(car, dir);
			}
		}

		public bool IsEmpty()
		{
			TrafficCrossroadCollider.Type type = this.type;
			if (type != TrafficCrossroadCollider.Type.basic)
			{
				if (type == TrafficCrossroadCollider.Type.trafficLight)
				{
					Debug.LogError("Assertion error (DoGo)");
				}
				// A light-controlled entry always reports not empty; only a plain crossroad tracks
				// emptiness here.
				return false;
			}
			return this.crossroad.IsEmpty;
		}

		public void RemoveCar(TrafficCarBehaviour car)
		{
			TrafficCrossroadCollider.Type type = this.type;
			if (type != TrafficCrossroadCollider.Type.basic)
			{
				if (type == TrafficCrossroadCollider.Type.trafficLight)
				{
					this.crossroadHelper.RemoveCar(car);
				}
			}
			else
			{
				this.crossroad.RemoveCar(car);
			}
		}

		public bool CanEnterOnCrossroads(TrafficCarBehaviour car, TrafficCrossroad.DirectionOnCrossroad dir)
		{
			if (this.type == TrafficCrossroadCollider.Type.basic)
			{
				Debug.LogError("Assertion error (DoGo)");
			}
			return this.crossroadHelper.CanEnterOnCrossroads(car, dir);
		}

		public List<TrafficCrossroadCollider> GetExitingCrossColliderList()
		{
			if (this.type == TrafficCrossroadCollider.Type.basic)
			{
				Debug.LogError("Assertion error (DoGo) GetExitingCrossColliderList");
				return null;
			}
			List<TrafficCrossroadCollider> list = new List<TrafficCrossroadCollider>();
			// Collects the collider of each other helper on the same light crossroad, so a
			// four-way crossing yields three entries. It relies on each helper's crossCollider
			// having been set by its own collider's Awake.
			for (int i = 0; i < this.crossroadHelper.trafficLights.crossroadHelpers.Length; i++)
			{
				if (this != this.crossroadHelper.trafficLights.crossroadHelpers[i].crossCollider)
				{
					list.Add(this.crossroadHelper.trafficLights.crossroadHelpers[i].crossCollider);
				}
			}
			return list;
		}

		public enum Type
		{
			basic,
			trafficLight
		}
	}
}
