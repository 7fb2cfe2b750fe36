/*
 * Builds paths under Unity's persistent data folder and creates directories that don't exist yet.
 * DataPath is computed once and cached with a trailing separator, so callers append relative paths
 * directly.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class IOUtils
{
	public static readonly string directorySeparator = "/";

	private static string dataPath = null;
	public static string DataPath {
		get {
			if (dataPath == null){
				dataPath = Application.persistentDataPath + directorySeparator;
			}
			return dataPath;
		}
}
	
	
	private static string FixPaths(string directory){
		return directory;
	}
	
	public static void CreateDirectory(string directory){
		directory = FixPaths(directory);
		if (!Directory.Exists(directory)) {
			Directory.CreateDirectory(directory);
		}
	}
	
	public static void CreateDirectoryInDataPath(string directory) {
		// Example: "Saves/" becomes persistentDataPath followed by "/Saves/".
		directory = FixPaths(DataPath + directory);
		if (!Directory.Exists(directory)) {
			CreateDirectory(directory);
		}
	}
}
