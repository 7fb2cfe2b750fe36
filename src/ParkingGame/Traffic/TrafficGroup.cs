using System;

namespace ParkingGame.Traffic
{
    /// <summary>
    /// The settings of the traffic points that share a group number (TrafficPoint.Group): whether
    /// their cars wait for the group's trigger, and what a car does at the end of its chain.
    /// </summary>
    [Serializable]
    public class TrafficGroup
    {
        public int groupID;
        public TrafficGroupType groupType;
        public RespawnMode respawnMode;

        public enum TrafficGroupType
        {
            Default,
            /// <summary>
            /// The cars stand still until TrafficManager raises GroupTriggered with the group's ID.
            /// </summary>
            TriggeredStart
        }

        public enum RespawnMode
        {
            /// <summary>
            /// The car starts its chain again from its spawn point.
            /// </summary>
            Respawn,
            /// <summary>
            /// The car stops at the end of its chain.
            /// </summary>
            Stop
        }
    }
}
