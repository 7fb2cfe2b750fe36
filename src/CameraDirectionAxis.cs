/*
 * Serializable choice of none or one of six signed axes.
 */
using System;

[Serializable]
public enum CameraDirectionAxis
{
    none,
    Plus_X_Axis,
    Plus_Y_Axis,
    Plus_Z_Axis,
    Minus_X_Axis,
    Minus_Y_Axis,
    Minus_Z_Axis
}
