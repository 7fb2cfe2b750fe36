// Stand-in for the UnityCar vehicle-physics asset: its components hold the values the game reads and
// writes; nothing is simulated, heard or drawn.
using UnityEngine;

/// <summary>The driver's input to the car.</summary>
public class CarController : MonoBehaviour
{
    /// <summary>-1 (full left) to 1 (full right).</summary>
    public float steering;
    /// <summary>0 (off) to 1 (full).</summary>
    public float brake;
    /// <summary>Whether the car drives in reverse.</summary>
    public bool reverse;
}

/// <summary>Engine and gearbox. Gears are numbered with the reverse gears below neutral.</summary>
public class Drivetrain : MonoBehaviour
{
    public int firstReverse = 0;
    public int neutral = 1;
    public int gear = 1;
    public bool changingGear;
    public bool automatic = true;
    public bool autoReverse = true;
    public float rpm;
    public float engineAngularVelo;
}

/// <summary>The car's physical set-up, which a Setup loads into; the stand-in holds the set-up's text.</summary>
public class CarDynamics : MonoBehaviour
{
    public string setupData;
}

/// <summary>The car's wheels.</summary>
public class Axles : MonoBehaviour
{
    public Wheel[] allWheels = new Wheel[0];
}

public class Wheel : MonoBehaviour
{
    /// <summary>The wheel's visible model.</summary>
    public GameObject model;
    public float angularVelocity;
    public float rotation;

    /// <summary>No skidmarks are drawn, so there are none to clear.</summary>
    public void ResetSkidmarks() { }
}

/// <summary>Loads a saved car set-up into the car's CarDynamics.</summary>
public class Setup : MonoBehaviour
{
    public void LoadSetup(string data) { GetComponent<CarDynamics>().setupData = data; }
}

/// <summary>The car's engine and skid sounds: none are played.</summary>
public class SoundController : MonoBehaviour
{
    public void ClearAudio() { }
}
