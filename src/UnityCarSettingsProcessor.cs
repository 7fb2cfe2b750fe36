/*
 * Keeps a list of named CarDynamics settings and applies serialized setup data to a car.
 */
using System;
using System.Collections.Generic;

public class UnityCarSettingsProcessor
{
    public class CarSetting
    {
        public string settingName;
        public CarDynamics carDynamics;

        public CarSetting()
        {
            settingName = string.Empty;
        }
    }

	public List<CarSetting> settings;
	readonly string defaultSettingsPath = "Assets/CarSettings/";
				
	public UnityCarSettingsProcessor()
	{
		settings = new List<CarSetting>();
	}

    public void LoadSetting(string data, CarDynamics carDynamics)
	{
        // A temporary Setup component parses and applies the data. It is then removed with
        // DestroyImmediate within the same call.
        Setup setup = carDynamics.gameObject.AddComponent<Setup>();
        setup.LoadSetup(data);
        UnityEngine.Object.DestroyImmediate(setup);
    }
}
