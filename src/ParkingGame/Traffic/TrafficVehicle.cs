using System;
using System.Collections.Generic;
using ParkingGame.Traffic_v2;
using UnityEngine;

namespace ParkingGame.Traffic
{
    /// <summary>
    /// A traffic car. TrafficManager places it on a spawn point with InitVehicle, casts its rays with
    /// UpdateRay each physics step and hears from PathFinished when it reaches the end of its chain.
    /// </summary>
    public abstract class TrafficVehicle : TrafficClientBase
    {
        /// <summary>
        /// The car's wheel colliders, found when it is placed; TrafficCarVisualUpdate puts the wheels
        /// at their poses.
        /// </summary>
        [HideInInspector]
        public List<WheelCollider> wheelColliders = new List<WheelCollider>();

        /// <summary>
        /// Whether the brakes hold the wheels (the car's brake lamps are lit).
        /// </summary>
        [HideInInspector]
        public bool wheelBraking;

        /// <summary>
        /// The car's body, which leans and pitches on its own.
        /// </summary>
        public abstract Transform Model { get; }

        public abstract bool Crashed { get; }

        /// <summary>
        /// The car's speed along its heading, in units a second.
        /// </summary>
        public abstract float CurrentVelocity { get; }

        /// <summary>
        /// True once the car was placed on its first point.
        /// </summary>
        public bool Initialized { get; private set; }

        /// <summary>
        /// A request to flash the hazard lights once.
        /// </summary>
        public bool CarBlink { get; set; }

        /// <summary>
        /// Raised with the last point when the car reaches the end of its chain.
        /// </summary>
        public event Action<TrafficVehicle, TrafficPoint> PathFinished;

        /// <summary>
        /// Places the car on point, to drive the chain in direction.
        /// </summary>
        public virtual void InitVehicle(DrivingDirection direction, TrafficPoint point)
        {
            wheelColliders = new List<WheelCollider>(GetComponentsInChildren<WheelCollider>());
            Initialized = true;
        }

        /// <summary>
        /// Looks ahead for cars and crossroads.
        /// </summary>
        public abstract void UpdateRay();

        protected void OnPathFinished(TrafficPoint point)
        {
            if (PathFinished != null)
                PathFinished(this, point);
        }
    }
}
