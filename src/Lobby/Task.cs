/*
 * Describes one achievement task and decides whether it is done. Enable adds the one checker that
 * matches taskType to the CheckTask delegate, and Disable removes it. IsTaskCompleted invokes the
 * delegate and latches isTaskCompleted to true the first time a check passes; nothing here sets it
 * back to false. The checkers compare stored thresholds against game statistics read from
 * InventoryManager.
 */
using UnityEngine;

namespace Games.Lobby
{
    [System.Serializable]
    public class Task 
    {
        public TaskType taskType;
        public CheckTaskDelegate CheckTask;

        public long levelToComplete;
        public long bestScore;
        public long totalGamePlayed;

        public GameMode gameMode;
        public bool isTaskCompleted = false;
        public string taskInfo;

        public delegate bool CheckTaskDelegate();

        public void Enable()
        {
            // A task type with no case adds nothing, so CheckTask stays null and IsTaskCompleted
            // returns false. Calling Enable twice adds the checker twice.
            switch (taskType)
            {
                case TaskType.GamePlayed:
                    Debug.Log("here");
                    CheckTask += CheckTaskByGamePlayed;
                    break;
                case TaskType.HighScore:
                    CheckTask += CheckTaskByHighScore;
                    break;
                case TaskType.TotalLevelCompleted:
                    CheckTask += CheckTaskByTotalLevelCompleted;
                    break;
            }
        }

        public void Disable()
        {
            switch (taskType)
            {
                case TaskType.GamePlayed:
                    CheckTask -= CheckTaskByGamePlayed;
                    break;
                case TaskType.HighScore:
                    CheckTask -= CheckTaskByHighScore;
                    break;
                case TaskType.TotalLevelCompleted:
                    CheckTask -= CheckTaskByTotalLevelCompleted;
                    break;
            }
        }

        public bool CheckTaskByGamePlayed()
        {
            int totalGamePlayeds = InventoryManager.instance.gameStatistitcs.TotalGamePlayed();
            Debug.Log("GamePlayed:" + totalGamePlayeds);
            // Passes at equality: with totalGamePlayed set to 5, a count of 5 returns true and a
            // count of 4 returns false.
            if (totalGamePlayeds >= totalGamePlayed)
            {
                return true;
            }
            Debug.Log("nope");
            return false;
        }

        public bool CheckTaskByTotalLevelCompleted()
        {
            Game data = InventoryManager.instance.gameStatistitcs.GetGameData(gameMode);
            if(data != null)
            {
                // The cast throws if the data for gameMode is not a LevelTypeGame, so the task's
                // mode must match its type.
                LevelTypeGame game = (LevelTypeGame)data;
                if (game.totalLevelCompleted >= levelToComplete)
                {
                    return true;
                }
            }
         
            return false;
        }

        public bool CheckTaskByHighScore()
        {
            Game data = InventoryManager.instance.gameStatistitcs.GetGameData(gameMode);
            if (data != null)
            {
                // The same rule applies here: the data must be a BestScoreTypeGame.
                BestScoreTypeGame game = (BestScoreTypeGame)data;
                if (game.bestScore >= bestScore)
                {
                    return true;
                }
            }
           
            return false;
        }

        public bool IsTaskCompleted()
        {
            if (CheckTask != null)
            {
                // For a multicast delegate, the result is the return value of the last checker
                // invoked.
                bool isCompleted = CheckTask();
                if (isCompleted)
                {
                    isTaskCompleted = true;
                }
                return isCompleted;
            }
            return false;
        }
    }
}
