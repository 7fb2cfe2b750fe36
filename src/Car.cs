using UnityEngine;

/// <summary>
/// The player's car (the bus and the truck are cars too): a Vehicle with wipers inside and outside
/// the cabin.
/// </summary>
public class Car : Vehicle
{
    public Animator insideWipers;
    public Animator outsideWipers;
}
