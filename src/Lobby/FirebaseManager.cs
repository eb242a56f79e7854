/*
 * Sends Firebase Analytics events about the lobby's games: a plain event when a game mode starts,
 * and post-score events carrying a per-mode statistic read from the inventory's saved game
 * statistics. Awake publishes the component through the static instance field, which is how
 * callers reach it. Each submit method reads InventoryManager.instance, so that manager must have
 * loaded its statistics first. The score events pair an item-name parameter labelling the
 * statistic with a second parameter, named after the mode, whose value is the number as text.
 */
using Firebase.Analytics;
using UnityEngine;

namespace Games.Lobby
{
    public class FirebaseManager : MonoBehaviour
    {
        public static FirebaseManager instance;
        private void Awake()
        {
            instance = this;
        }
        public void SubmitGameStartedLogFireBaseEvent(GameMode mode)
        {
            // The event name is the mode's enum member name, so each mode logs under its own
            // event.
            FirebaseAnalytics.LogEvent(mode.ToString());
        }
        public void SubmitGamesTotalLevelCompleted(GameMode mode)
        {
            Debug.Log("logging game Total Level Completed to analytics");


            // The explicit cast below throws InvalidCastException if this mode's data is not a
            // LevelTypeGame, so only level-based modes may be passed here.
            Game game = InventoryManager.instance.gameStatistitcs.GetGameData(mode);
            LevelTypeGame levelTypeGame = (LevelTypeGame)game;
            string parameterName = mode.ToString();
            string text = levelTypeGame.totalLevelCompleted.ToString();
            // With a completed count of 12, this sends an item name of TotalLevelCompleted plus a
            // parameter named after the mode with value "12".
            Parameter[] parameters = new Parameter[]
            {
                new Parameter(FirebaseAnalytics.ParameterItemName, "TotalLevelCompleted"),
                new Parameter(parameterName, text)

            };
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, parameters);
        }
        public void SubmitGamesTotalStar(GameMode mode)
        {
            Debug.Log("logging game Total stars Completed to analytics");


            Game game = InventoryManager.instance.gameStatistitcs.GetGameData(mode);
            LevelTypeGame levelTypeGame = (LevelTypeGame)game;
            string parameterName = mode.ToString();
            string text = levelTypeGame.totalLevelCompleted.ToString();
            Parameter[] parameters = new Parameter[]
            {
                new Parameter(FirebaseAnalytics.ParameterItemName, "TotalStar"),
                new Parameter(parameterName, text)

            };
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, parameters);
        }

        public void SubmitBestScore(GameMode mode)
        {
            Debug.Log("logging game best score Completed to analytics");


            Game game = InventoryManager.instance.gameStatistitcs.GetGameData(mode);
            // Only modes whose data is a BestScoreTypeGame may be passed, or the cast throws.
            BestScoreTypeGame bestScoreTypeGame = (BestScoreTypeGame)game;
            string parameterName = mode.ToString();
            string text = bestScoreTypeGame.bestScore.ToString();
            Parameter[] parameters = new Parameter[]
            {
                new Parameter(FirebaseAnalytics.ParameterItemName, "BestScore"),
                new Parameter(parameterName, text)

            };
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, parameters);
        }
    }
}
