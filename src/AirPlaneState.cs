using UnityEngine;

/// <summary>
/// Flight and respawn phases; insert new members only at the end.
/// </summary>
public enum AirPlaneState
{
    inAirSpeedUp, //空中加速状态
    inAirSpeedDown,  //空中减速状态
    onLandSpeedUp, //地面重生加速状态
    onLandSpeedDown,  //地面重生减速状态
};
