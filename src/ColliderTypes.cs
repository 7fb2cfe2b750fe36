/*
 * Serializable choice between two collider kinds: wheels or airPlane.
 */
using System;

[Serializable]
public enum ColliderTypes
{
    wheels,
    airPlane
}
