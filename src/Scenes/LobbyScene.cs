/*
 * Builds the Lobby scene in code through Scenes.Add and fills each component's fields by hand. The
 * ViewController is handed the three views. The popups get their buttons, texts and a
 * TaskInformation prefab. The inventory gets one statistics entry per game and a rank list in
 * ProfileLevel order. The managers come last, with the GameManager holding the privacy popup. The
 * game list is the GameMode enum minus None, so a new member there adds both a tile and a
 * statistics entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Games.Lobby
{
    /// <summary>
    /// The Lobby scene as code: the views (built before the ViewController, whose Start hides them
    /// after their own Start), the two popups, the inventory with one statistics entry per game and
    /// one LevelAchievement per rank, and the lobby's managers.
    /// </summary>
    public static class LobbyScene
    {
        /// <summary>
        /// These three become LevelTypeGame entries and show "LEVEL n" on their tiles. Every other
        /// game becomes a BestScoreTypeGame showing "BEST n".
        /// </summary>
        private static readonly GameMode[] levelTypeGames = { GameMode.HexaPuzzle, GameMode.BlockBall, GameMode.RollTheBall };

        public static void Build()
        {
            ViewServiceLoader serviceLoader = Scenes.Add<ViewServiceLoader>("ViewServiceLoader");

            ViewWelcome welcome = Scenes.Add<ViewWelcome>("ViewWelcome");
            welcome.gameLayoutGroup = Scenes.Add<LayoutGroup>("gameLayoutGroup", welcome);
            welcome.contentSizeFitter = Scenes.Add<ContentSizeFitter>("contentSizeFitter", welcome);
            welcome.profileName = Scenes.Add<Text>("profileName", welcome);
            welcome.totalTaskCompletedInPercent = Scenes.Add<Text>("totalTaskCompletedInPercent", welcome);
            welcome.filledImageTotalTaskCompleted = Scenes.Add<Image>("filledImageTotalTaskCompleted", welcome);
            GameInventoryManager tiles = welcome.gameInventoryManager = Scenes.Add<GameInventoryManager>("GameInventoryManager", welcome);
            // The three tile arrays share one index: games[i], gameStatistics[i] and
            // gameAnimators[i] belong to the same tile, which is how LoadData pairs a game with
            // its text. With eight games this makes gameStatistics0 to gameStatistics7.
            tiles.games = AllGames();
            tiles.gameStatistics = new Text[tiles.games.Length];
            tiles.gameAnimators = new Animator[tiles.games.Length];
            for (int i = 0; i < tiles.games.Length; i++)
            {
                tiles.gameStatistics[i] = Scenes.Add<Text>("gameStatistics" + i, tiles);
                // The animator sits on the statistic text's own object, so EnableAnimators and
                // DisableAnimators switch these eight.
                tiles.gameAnimators[i] = tiles.gameStatistics[i].gameObject.AddComponent<Animator>();
            }

            ViewGameLoader loader = Scenes.Add<ViewGameLoader>("ViewGameLoader");
            loader.progress = Scenes.Add<Image>("progress", loader);
            loader.loadingText = Scenes.Add<Text>("loadingText", loader);

            ViewController viewController = Scenes.Add<ViewController>("ViewController");
            viewController.viewServiceLoader = serviceLoader;
            viewController.viewWelcome = welcome;
            viewController.viewGameLoader = loader;

            PrivacyPolicyUI privacy = Scenes.Add<PrivacyPolicyUI>("PrivacyPolicyUI");
            // The CanvasGroup goes on the popup's own object. While its alpha is 0, the player's
            // Show treats that object and any object below it as hidden.
            privacy.privacyPolicy = privacy.gameObject.AddComponent<CanvasGroup>();
            privacy.agreeButton = Scenes.Add<Button>("agreeButton", privacy);
            privacy.okButton = Scenes.Add<Button>("okButton", privacy);
            privacy.okButton.interactable = false;
            privacy.tickButton = Scenes.Add<Image>("tickButton", privacy);
            privacy.tickButton.enabled = false;
            privacy.privacyPolicyURL = "http://privacy-studio.example/2018/09/privacy-policy.html";

            ProfileDescriptionUIPopup popup = Scenes.Add<ProfileDescriptionUIPopup>("ProfileDescriptionUIPopup");
            popup.taskInformationList = new List<TaskInformation>();
            popup.scrollRect = Scenes.Add<ScrollRect>("scrollRect", popup);
            popup.layoutGroup = Scenes.Add<LayoutGroup>("layoutGroup", popup);
            popup.parentInfo = Scenes.Blank("parentInfo", popup).transform;
            popup.profileName = Scenes.Add<Text>("profileName", popup);
            // This is a prefab, not a placed object, so tickMark and information are set on the
            // prefab itself.
            popup.taskInformation = Scenes.Prefab<TaskInformation>("taskInformation");
            popup.taskInformation.tickMark = Scenes.Add<Image>("tickMark", popup.taskInformation);
            popup.taskInformation.information = Scenes.Add<Text>("information", popup.taskInformation);

            InventoryManager inventory = Scenes.Add<InventoryManager>("InventoryManager");
            inventory.gameStatistitcs = new GameStatistitcs();
            foreach (GameMode game in AllGames())
            {
                // gameName is the GameMode member's text, the key GetGameData compares with
                // mode.ToString(). HexaPuzzle, BlockBall and RollTheBall go to the level list,
                // giving three level entries and five best-score ones.
                if (levelTypeGames.Contains(game))
                {
                    inventory.gameStatistitcs.levelTypeGames.Add(new LevelTypeGame { gameName = game.ToString() });
                }
                else
                {
                    inventory.gameStatistitcs.bestScoreTypeGames.Add(new BestScoreTypeGame { gameName = game.ToString() });
                }
            }
            // The list follows ProfileLevel order, 0 to 3, since a rank's number indexes this
            // list. Played(8) asks for all eight games, the most TotalGamePlayed can count.
            inventory.levelAchievementLists = new List<LevelAchievement>
            {
                Rank(inventory, ProfileLevel.BEGINNER, Played(1)),
                Rank(inventory, ProfileLevel.AMATEUR, Played(2), Score(30)),
                Rank(inventory, ProfileLevel.SKILLED, Played(4), Score(60), Levels(GameMode.RollTheBall, 10, "Roll The Ball")),
                Rank(inventory, ProfileLevel.TALENTED, Played(8), Score(100), Levels(GameMode.HexaPuzzle, 50, "Hexa Puzzle"))
            };

            Scenes.Add<Profile>("Profile");
            Scenes.Add<FirebaseManager>("FirebaseManager");
            Scenes.Add<GameManager>("GameManager").privacyPolicyUI = privacy;
            Scenes.Add<AdManager>("AdManager");
            Scenes.Add<MediationManager>("MediationManager");
            Scenes.Add<KeepPrefabForAllLevels>("KeepPrefabForAllLevels").SecureKeysManager = Engine.NewPrefab("SecureKeysManager").transform;
        }

        private static GameMode[] AllGames()
        {
            // Enum.GetValues returns the members in value order, here declaration order, so the
            // tiles run from KnifeHit to RollTheBall.
            return System.Enum.GetValues(typeof(GameMode)).Cast<GameMode>().Where(game => game != GameMode.None).ToArray();
        }

        private static LevelAchievement Rank(InventoryManager inventory, ProfileLevel profile, params Task[] tasks)
        {
            // Each rank gets its own object named by its number; for example, SKILLED (2) becomes
            // levelAchievementLists2.
            LevelAchievement achievement = Scenes.Add<LevelAchievement>("levelAchievementLists" + (int)profile, inventory);
            achievement.profile = profile;
            achievement.taskList = tasks.ToList();
            return achievement;
        }

        private static Task Played(long games)
        {
            // Played(1) reads "Play a game", and Played(4) reads "Play 4 different games".
            return new Task { taskType = TaskType.GamePlayed, totalGamePlayed = games, taskInfo = games == 1 ? "Play a game" : "Play " + games + " different games" };
        }

        private static Task Score(long score)
        {
            // Every Score task targets Bricks Breaker; only the threshold changes between ranks.
            return new Task { taskType = TaskType.HighScore, gameMode = GameMode.BricksBreaker, bestScore = score, taskInfo = "Score " + score + " in Bricks Breaker" };
        }

        private static Task Levels(GameMode game, long levels, string title)
        {
            // The title is shown text, separate from the member name: Levels(GameMode.HexaPuzzle,
            // 50, "Hexa Puzzle") reads "Complete 50 levels of Hexa Puzzle".
            return new Task { taskType = TaskType.TotalLevelCompleted, gameMode = game, levelToComplete = levels, taskInfo = "Complete " + levels + " levels of " + title };
        }
    }
}
