using System;
using System.Collections.Generic;

namespace Games.Lobby
{
    /// <summary>
    /// Each game's statistics, saved by InventoryManager with JsonUtility. JsonUtility keeps no
    /// subclass in a List&lt;Game&gt;, so each kind of game has its own list; a game's gameName is
    /// its GameMode member's name.
    /// </summary>
    [Serializable]
    public class GameStatistitcs
    {
        public List<LevelTypeGame> levelTypeGames = new List<LevelTypeGame>();
        public List<BestScoreTypeGame> bestScoreTypeGames = new List<BestScoreTypeGame>();

        private IEnumerable<Game> AllGames()
        {
            foreach (LevelTypeGame game in levelTypeGames)
            {
                yield return game;
            }
            foreach (BestScoreTypeGame game in bestScoreTypeGames)
            {
                yield return game;
            }
        }

        /// <summary>
        /// The game's entry, a LevelTypeGame or a BestScoreTypeGame; null for a game with none.
        /// </summary>
        public Game GetGameData(GameMode mode)
        {
            foreach (Game game in AllGames())
            {
                if (game.gameName == mode.ToString())
                {
                    return game;
                }
            }
            return null;
        }

        /// <summary>
        /// Records the value as the game's best score or level count when it is higher.
        /// </summary>
        public void UpdateData(GameMode mode, long value)
        {
            Game game = GetGameData(mode);
            if (game is LevelTypeGame levelTypeGame && value > levelTypeGame.totalLevelCompleted)
            {
                levelTypeGame.totalLevelCompleted = value;
            }
            else if (game is BestScoreTypeGame bestScoreTypeGame && value > bestScoreTypeGame.bestScore)
            {
                bestScoreTypeGame.bestScore = value;
            }
            InventoryManager.instance.SaveInventory();
        }

        public void UpdateGamePlayedEntry(GameMode mode)
        {
            Game game = GetGameData(mode);
            if (game != null)
            {
                game.isGamePlayedBefore = true;
            }
            InventoryManager.instance.SaveInventory();
        }

        /// <summary>
        /// The number of different games played at least once.
        /// </summary>
        public int TotalGamePlayed()
        {
            int count = 0;
            foreach (Game game in AllGames())
            {
                if (game.isGamePlayedBefore)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
