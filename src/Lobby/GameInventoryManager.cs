using UnityEngine;
using UnityEngine.UI;

namespace Games.Lobby
{
    /// <summary>
    /// The welcome view's game tiles: each shows its game's statistic, and its animator runs while
    /// the view is shown. The three arrays go in tile order.
    /// </summary>
    public class GameInventoryManager : MonoBehaviour
    {
        public GameMode[] games;
        public Text[] gameStatistics;
        public Animator[] gameAnimators;

        /// <summary>
        /// A level game shows its levels completed, any other game its best score.
        /// </summary>
        public void LoadData()
        {
            for (int i = 0; i < games.Length; i++)
            {
                Game game = InventoryManager.instance.gameStatistitcs.GetGameData(games[i]);
                if (game is LevelTypeGame levelTypeGame)
                {
                    gameStatistics[i].text = "LEVEL " + levelTypeGame.totalLevelCompleted;
                }
                else if (game is BestScoreTypeGame bestScoreTypeGame)
                {
                    gameStatistics[i].text = "BEST " + bestScoreTypeGame.bestScore;
                }
            }
        }

        public void EnableAnimators()
        {
            foreach (Animator animator in gameAnimators)
            {
                animator.enabled = true;
            }
        }

        public void DisableAnimators()
        {
            foreach (Animator animator in gameAnimators)
            {
                animator.enabled = false;
            }
        }
    }
}
