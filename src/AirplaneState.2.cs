/*
 * Airplane speed states: speeding up or slowing, in the air or respawning on land.
 */
using UnityEngine;

public enum AirplaneState
{
    inAirSpeedUp,
    inAirSpeedDown,
    onLandRespawnSpeedUp,
    onLandRespawnSpeedDown 
};
