using UnityEngine;
using ParkingGame.Gameplay;

/// <summary>
/// Loads UnityCar set-ups into the vehicle being played: a car's set-up into its CarDynamics, a
/// trailer set-up into each trailer's. A trailer's set-up file is named as its car's with
/// trailerAppendix added.
/// </summary>
public static class SettingsLoader
{
    public const string trailerAppendix = "_trailer";

    /// <summary>
    /// Without a vehicle in play there is nothing to load into; a null trailer set-up leaves the
    /// trailers as they are.
    /// </summary>
    public static void LoadCar(string carSettings, string trailerSettings)
    {
        if (GameManager.Instance == null || GameManager.Instance.Vehicle == null)
            return;

        UnityCarSettingsProcessor processor = new UnityCarSettingsProcessor();
        processor.LoadSetting(carSettings, GameManager.Instance.Vehicle.GetComponent<CarDynamics>());
        if (trailerSettings == null)
            return;

        foreach (Trailer trailer in GameManager.Instance.Trailers)
        {
            CarDynamics trailerDynamics = trailer.GetComponent<CarDynamics>();
            if (trailerDynamics != null)
                processor.LoadSetting(trailerSettings, trailerDynamics);
        }
    }
}
