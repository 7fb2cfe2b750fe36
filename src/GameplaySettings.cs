/*
 * Serializable tool settings for a game session: level, scenery, mode, difficulty and vehicle,
 * with the asset file name in a static field.
 */
using System;
using UnityEngine;

[Serializable]
public class GameplaySettings : ToolSettings {
	public static readonly string settingsAsset = "GameplaySettings.asset";
	public string levelName;
	public string sceneryName;
	public GameMode gameMode;
	public GameDifficulty gameDifficulty;
	public VehicleType vehicleType;
}
