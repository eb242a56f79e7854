/*
 * Holds the player's game statistics and keeps them in PlayerPrefs as one JSON string under a
 * fixed key. Awake publishes the static instance and loads the data, and SaveInventory writes it
 * back. On the very first run, the values serialized on the component are stored before being read
 * back, so loading always goes through PlayerPrefs. LoadTask walks the profile levels, promoting
 * the profile for as long as every task of the current level's achievement is complete.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace Games.Lobby
{
    public class InventoryManager : MonoBehaviour
    {
        public static InventoryManager instance;
        public GameStatistitcs gameStatistitcs;
        public const string casualBoxInventory = "CasualBoxInventory";
        public List<LevelAchievement> levelAchievementLists;
        private void Awake()
        {
            instance = this;
            LoadProfile();
        }
        public void LoadProfile()
        {
            LoadGameStatistics();
        }
        public void LoadGameStatistics()
        {
            // When the key is missing, the component's serialized values are saved first so the
            // read below has JSON to parse.
            if (!PlayerPrefs.HasKey(casualBoxInventory))
            {
                string json = JsonUtility.ToJson(gameStatistitcs);
                PlayerPrefs.SetString(casualBoxInventory, json);
            }
            // If parsing fails, the exception is swallowed and gameStatistitcs keeps whatever
            // value it held before.
            try
            {
                gameStatistitcs = JsonUtility.FromJson<GameStatistitcs>(PlayerPrefs.GetString(casualBoxInventory));
            }
            catch
            {
                Debug.Log("problem on loading data or currupted");
            }
        }
        public void LoadTask()
        {
            bool isTaskCompleted = true;
            
            int taskCount = 0;
            // Each pass handles the achievement for the current profile level. When all of its
            // tasks are complete, the profile advances and the loop repeats. It stops at the first
            // level with an unfinished task, or at TALENTED.
            do
            {
                // The enum value is used directly as a list index, so levelAchievementLists must
                // be ordered to match ProfileLevel.
                int profileIndex = (int)Profile.instance.profileLevel;
                LevelAchievement achievement = levelAchievementLists[profileIndex];
                achievement.Activate();
                // This is reset on every pass, so each level is judged only by its own tasks.
                isTaskCompleted = true;
                foreach (Task task in achievement.taskList)
                {
                    bool taskCompleted = task.IsTaskCompleted();
                    if (!taskCompleted)
                    {
                        isTaskCompleted = false;
                        taskCount++;
                    }
                    
                }
                if (isTaskCompleted)
                {
                    ProfileLevel nextLevel = Profile.instance.NextProfile();
                    Profile.instance.SetProfileLevel(nextLevel);
                }
                // Each achievement is deactivated after it is checked, whether or not the profile
                // advanced.
                achievement.DeActivate();
            } while (isTaskCompleted && Profile.instance.profileLevel != ProfileLevel.TALENTED);
        }
        public void SaveInventory()
        {
            string json = JsonUtility.ToJson(gameStatistitcs);

            PlayerPrefs.SetString(casualBoxInventory, json);
        }
    }
    [Serializable]
    public class Game
    {
        public string gameName;
        public bool isGamePlayedBefore;
    }
    [Serializable]
    public class LevelTypeGame : Game
    {
        /// <summary>
        /// Stored as a long count of levels finished, which FirebaseManager sends as text.
        /// </summary>
        public long totalLevelCompleted;
    }
    [Serializable]
    public class BestScoreTypeGame : Game
    {
        public long bestScore;
    }

}
