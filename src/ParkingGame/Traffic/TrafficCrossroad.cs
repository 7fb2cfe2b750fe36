using System.Collections.Generic;
using ParkingGame.Levels;

namespace ParkingGame.Traffic
{
    /// <summary>
    /// A crossroad without lights, beside the TrafficCrossroadCollider that cars see: one car
    /// crosses at a time. A car that finds it taken stops at the collider and is let in, in the order
    /// the cars came, when the car on it leaves.
    /// </summary>
    public class TrafficCrossroad : NestedLevelElement
    {
        public enum DirectionOnCrossroad
        {
            right,
            left,
            forwards
        }

        /// <summary>
        /// The car on the crossroad first, then the cars that wait, in the order they came.
        /// </summary>
        private readonly List<TrafficCarBehaviour> cars = new List<TrafficCarBehaviour>();

        public bool IsEmpty
        {
            get { return cars.Count == 0; }
        }

        public void AddCar(TrafficCarBehaviour car, DirectionOnCrossroad dir)
        {
            if (!cars.Contains(car))
                cars.Add(car);
        }

        public void RemoveCar(TrafficCarBehaviour car)
        {
            int index = cars.IndexOf(car);
            if (index < 0)
                return;

            cars.RemoveAt(index);
            // The car on the crossroad left: the first car that waits goes on.
            if (index == 0 && cars.Count > 0)
                cars[0].EnterOnCrossway();
        }

        /// <summary>
        /// At a restart the cars start again from their spawn points, so none is on the crossroad.
        /// </summary>
        public override void ResetObjectState()
        {
            base.ResetObjectState();
            cars.Clear();
        }
    }
}
