using System;
using System.Collections.Generic;
using ParkingGame.DataManagement;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// The levels of each game mode, in play order, from the Resources file
    /// "Levels/&lt;mode&gt;/LevelList" (one level name a line), and each level's data file beside it.
    /// </summary>
    public class LevelDataManager : BinaryResourcesDataManager
    {
        private static LevelDataManager instance;

        private readonly Dictionary<GameMode, string[]> levelLists = new Dictionary<GameMode, string[]>();

        public static LevelDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LevelDataManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The mode's level names; empty for a mode without levels.
        /// </summary>
        public string[] GetLevelList(GameMode gameMode)
        {
            string[] levels;
            if (!levelLists.TryGetValue(gameMode, out levels))
            {
                TextAsset asset = Resources.Load("Levels/" + gameMode + "/LevelList") as TextAsset;
                levels = asset != null
                    ? asset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    : new string[0];
                levelLists[gameMode] = levels;
            }
            return levels;
        }

        /// <summary>
        /// The level's data, or null when the mode has no such level file.
        /// </summary>
        public LevelData LoadLevelData(GameMode gameMode, string levelName)
        {
            return LoadData<LevelData>("Levels/" + gameMode + "/" + levelName);
        }
    }
}
