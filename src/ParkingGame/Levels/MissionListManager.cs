/*
 * Fills a level list with MissionButton entries built from saved score data and per-mission
 * configuration. It optionally places an image beside each entry and keeps the highlighted entry
 * matched to the selected vehicle type. The base class drives the InitList, CreateListElements,
 * CreateElement, ClearList and SetActiveElement overrides, and InitList raises the static
 * LevelListInitialized event once base initialisation is done. Refresh is subscribed to game
 * finish, game restart and score reload in Start, and unsubscribed in OnDestroy.
 */
using System;
using Garage;
using ParkingGame.Gameplay;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ParkingGame.Levels
{
    public class MissionListManager : BaseLevelListManager<MissionButton>
    {
        public static event Action LevelListInitialized;

        public GameObject[] images;

        /// <summary>
        /// Stays -1 until first computed; Array.IndexOf also yields -1 when the vehicle type is not
        /// in the order array.
        /// </summary>
        private int currentActiveElement = -1;

        protected override void InitList()
        {
            base.InitList();
            OnLevelListInitialized();
        }
        
        protected override GameObject CreateElement(string name, MissionButton button, Scoring.LevelScoreData data)
        {
            button.State = data.LevelState;
            button.LevelName = name;
            button.Score = data.ScoreBest;
            button.StarCount = data.StarCount;
            button.gameObject.name = name;
            button.Time = data.TimeBest;

            GameMode gameMode = Settings.GameSettings.Instance.levelSettings.GameMode;            
            object description;
            if (GameConfiguration.GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, GameConfiguration.MissionConfigurationParameters.Description, out description))
            {
                button.Description = (string) description;
            }
            else
            {
                button.Description = "N/A";
            }

            object reward;
            // The stored reward must be a boxed int, and distance a boxed float, or the casts
            // throw. The reward falls by 25% per star: for 100, one star gives 75, two give 50,
            // and three or more give 0.
            if (GameConfiguration.GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, GameConfiguration.MissionConfigurationParameters.Reward, out reward))
            {
                if (data.StarCount >= 3)
                {
                    button.Reward = 0;
                }
                else
                {
                    button.Reward = (int)((int) reward * (1f - data.StarCount * 0.25f));
                }
            }
            else
            {
                button.Reward = 0;
            }

            object distance;
            if (GameConfiguration.GameConfigDataManager.Instance.Config.TryGetCustomParameter(gameMode, name, GameConfiguration.MissionConfigurationParameters.Distance, out distance))
            {
                button.Distance = (float) distance;
            }
            else
            {
                button.Distance = 0f;
            }

            return button.gameObject;
        }

        private void OnLevelListInitialized()
        {
            var handler = LevelListInitialized;
            if (handler != null) handler();
        }

        protected override void CreateListElements()
        {
            base.CreateListElements();
            // Images are attached only when there is at least one per element; null slots are
            // skipped, and each image needs a BoundsObject.
            if (images != null && images.Length >= elements.Count)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    if (images[i] != null)
                    {
                        BoundsObject imageBounds = images[i].GetComponent<BoundsObject>();
                        images[i].transform.parent = elements[i].transform;

                        // Sets the image's world position after parenting so that it sits left of
                        // the list's box. For an element at x=10, box center 0, width 4 and image
                        // half-width 1, the image lands at x=10-0-2-1=7.
                        Vector3 newPosition = elements[i].transform.position;
                        newPosition.x -= list.BoxCol.center.x;
                        newPosition.x -= list.BoxCol.size.x / 2f;
                        newPosition.x -= imageBounds.Bounds.extents.x;
                        images[i].transform.position = newPosition;
                    }
                }
            }
        }

        private void SetCurrentElement()
        {
            currentActiveElement = Array.IndexOf(ShowCurrencyPopupAtEndScreen.VehicleTypesOrder,
                GarageConfigDataManager.Instance.Config.CurrentVehicleType);
        }

        protected override void Start()
        {
            // Computes the index before base.Start runs.
            SetCurrentElement();
            
            base.Start();
            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameFinished += Refresh;
                GameManager.Instance.GameRestart += Refresh;
                Scoring.LevelScoreDataManager.Instance.ScoreReloadHandler += Refresh;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (GameManager.Instance != null)
            {
                GameManager.Instance.GameFinished -= Refresh;
                GameManager.Instance.GameRestart -= Refresh;
                Scoring.LevelScoreDataManager.Instance.ScoreReloadHandler -= Refresh;
            }
        }

        private void Refresh()
        {
            SetCurrentElement();
            SetActiveElement();
        }

        protected override void ClearList()
        {
            // Without a GameManager the index comes from the vehicle type; otherwise the list's
            // current position is kept across the rebuild.
            if (GameManager.Instance == null)
            {
                SetCurrentElement();
            }
            else
            {
                currentActiveElement = list.CalculateCurrentElement();
            }
            
            base.ClearList();
        }

        protected override void SetActiveElement()
        {
            list.SetCurrentElement(currentActiveElement, false);
        }
    }
}
