using System.Collections.Generic;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// The levels of the current game mode as elements of a scroll list, one a level in play order,
    /// each made from the element prefab and filled by CreateElement from the level's saved score
    /// for the current difficulty and vehicle. The list is built again when the mode changes or a
    /// level is unlocked.
    /// </summary>
    public abstract class BaseLevelListManager<T> : MonoBehaviour where T : Component
    {
        public ScrollList list;
        /// <summary>
        /// The element of one level, with the T that CreateElement fills.
        /// </summary>
        public GameObject elementPrefab;

        protected readonly List<GameObject> elements = new List<GameObject>();

        protected virtual void Start()
        {
            InitList();
            GameSettings.Instance.levelSettings.GameModeChanged += HandleGameModeChanged;
            LevelScoreDataManager.Instance.LevelUnlocked += HandleLevelUnlocked;
            LevelScoreDataManager.Instance.AllLevelsUnlocked += InitList;
        }

        protected virtual void OnDestroy()
        {
            GameSettings.Instance.levelSettings.GameModeChanged -= HandleGameModeChanged;
            LevelScoreDataManager.Instance.LevelUnlocked -= HandleLevelUnlocked;
            LevelScoreDataManager.Instance.AllLevelsUnlocked -= InitList;
        }

        private void HandleGameModeChanged(GameMode gameMode)
        {
            InitList();
        }

        private void HandleLevelUnlocked(GameMode gameMode, GameDifficulty gameDifficulty, VehicleType vehicleType, int levelIndex)
        {
            InitList();
        }

        protected virtual void InitList()
        {
            ClearList();
            CreateListElements();
            SetActiveElement();
        }

        protected virtual void CreateListElements()
        {
            Settings.LevelSettings settings = GameSettings.Instance.levelSettings;
            string[] levels = LevelDataManager.Instance.GetLevelList(settings.GameMode);
            List<LevelScoreData> scores = LevelScoreDataManager.Instance.LoadModeScores(settings.GameMode, settings.GameDifficulty, settings.VehicleType);

            for (int i = 0; i < levels.Length; i++)
            {
                T button = Instantiate(elementPrefab).GetComponent<T>();
                GameObject element = CreateElement(levels[i], button, scores[i]);
                list.AddElement(element);
                elements.Add(element);
            }
        }

        /// <summary>
        /// Fills the level's element and returns its object.
        /// </summary>
        protected abstract GameObject CreateElement(string name, T button, LevelScoreData data);

        protected virtual void ClearList()
        {
            foreach (GameObject element in elements)
            {
                Destroy(element);
            }
            elements.Clear();
            list.Clear();
        }

        /// <summary>
        /// Scrolls the list to the element that is to be shown first.
        /// </summary>
        protected abstract void SetActiveElement();
    }
}
