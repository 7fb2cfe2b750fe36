/*
 * Defines the settings asset for input handling, which the base class loads by name from the
 * InputManager subdirectory. It holds the InControl settings and the LAN controller server and
 * client options. The nested classes are marked Serializable so Unity stores them inside the
 * asset.
 */
namespace InputManagement
{
	using System;
	using ParkingGame.DataManagement;
	using UnityEngine;

	public class InputManagerSettings : ScriptableObjectSettings
	{
		private const string fileName = "InputManagerSettings";
		private const string fileSubdirectory = "InputManager/";

		public InControlSettings inControlSettings;
		public LanControllerSettings lanContollerSettings;

		public static InputManagerSettings LoadSettings()
		{
			return LoadSettingsResource<InputManagerSettings>(fileName, fileSubdirectory);
		}
	}

	[Serializable]
	public class LanControllerSettings
	{
		public LanControllerServerSettings serverSettings;
		public LanControllerClientSettings clientSettings;
	}

	[Serializable]
	public class LanControllerServerSettings
	{
		public int maxConnectedClients;
		public bool stopBroadcastingWhenFull;
		public int serverId;
		public int maxClientId;
	}

	[Serializable]
	public class LanControllerClientSettings
	{
		public bool stopListeningOnServerFound;
		public bool connectAutomatically;
	}
}
