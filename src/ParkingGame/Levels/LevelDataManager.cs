using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// The levels of each game mode, in play order, from the Resources file
    /// "Levels/&lt;mode&gt;/LevelList" (one level name a line).
    /// </summary>
    public class LevelDataManager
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
    }
}
