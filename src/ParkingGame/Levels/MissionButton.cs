using System;
using ParkingGame.Scoring;
using Settings;
using UnityEngine;

namespace ParkingGame.Levels
{
    /// <summary>
    /// One level of the mission list: its lock state, best score, stars and time, and its
    /// description, reward and distance, each shown on its widget when one is set. Pressed, an
    /// unlocked level becomes the chosen one and its scene (the command's levelName) loads; a locked
    /// one opens the UnlockLevel popup for it.
    /// </summary>
    public class MissionButton : LoadLevelCommand
    {
        public GameObject lockIcon;
        /// <summary>
        /// Star icons; the first StarCount of them are shown.
        /// </summary>
        public GameObject[] stars;
        public Label scoreLabel;
        public Label timeLabel;
        public Label descriptionLabel;
        public Label rewardLabel;
        public Label distanceLabel;

        private LevelState state;
        private int score;
        private int starCount;
        private float time;
        private string description;
        private int reward;
        private float distance;

        public string LevelName { get; set; }

        /// <summary>
        /// The level's number in its mode's list, from 1.
        /// </summary>
        public int LevelID
        {
            get { return Array.IndexOf(LevelDataManager.Instance.GetLevelList(GameSettings.Instance.levelSettings.GameMode), LevelName) + 1; }
        }

        public LevelState State
        {
            get { return state; }
            set
            {
                state = value;
                if (lockIcon != null)
                    lockIcon.SetActive(state == LevelState.Locked);
            }
        }

        public int Score
        {
            get { return score; }
            set
            {
                score = value;
                SetText(scoreLabel, TextUtils.IntFormater(score));
            }
        }

        public int StarCount
        {
            get { return starCount; }
            set
            {
                starCount = value;
                if (stars != null)
                    for (int i = 0; i < stars.Length; i++)
                        stars[i].SetActive(i < starCount);
            }
        }

        public float Time
        {
            get { return time; }
            set
            {
                time = value;
                SetText(timeLabel, TextUtils.TimeFormater(time));
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                SetText(descriptionLabel, description);
            }
        }

        public int Reward
        {
            get { return reward; }
            set
            {
                reward = value;
                SetText(rewardLabel, TextUtils.IntFormater(reward));
            }
        }

        public float Distance
        {
            get { return distance; }
            set
            {
                distance = value;
                SetText(distanceLabel, TextUtils.IntFormater(distance));
            }
        }

        private static void SetText(Label label, string text)
        {
            if (label != null)
                label.Text = text;
        }

        protected override void HandlePressed(Button button)
        {
            if (State == LevelState.Locked)
            {
                UnlockLevel.Instance.OpenMenu(LevelID);
                return;
            }

            GameSettings.Instance.levelSettings.GameplayType = GameplayType.SinglePlayer;
            GameSettings.Instance.levelSettings.LevelName = LevelName;
            base.HandlePressed(button);
        }
    }
}
