/*
 * Main lobby view that shows the player's profile progress and launches games. Show turns on the
 * game layout and size fitter, loads tasks through InventoryManager, refreshes the profile readout
 * and starts the game animators before the base view shows; Hide turns those back off. Each game
 * button sets the current game, logs a start event, starts the game with its scene name, then
 * records one more play for that mode. LoadProfileView counts the completed tasks of the current
 * level and turns them into a percentage and a fill amount.
 */
using Games.Lobby;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Games.Lobby
{
    public class ViewWelcome : UIView
    {
        /// <summary>
        /// Set in Start, so callers such as ViewGameLoader.LobbyButton need this view to have
        /// started.
        /// </summary>
        public static ViewWelcome instance;

        public LayoutGroup gameLayoutGroup;
        public ContentSizeFitter contentSizeFitter;
        public Text profileName;
        public Text totalTaskCompletedInPercent;
        public Image filledImageTotalTaskCompleted;
        public GameInventoryManager gameInventoryManager;

        private bool isGameClickable = true;

        private void Start()
        {
            instance = this;
        }

        public override void Show()
        {
            gameLayoutGroup.enabled = true;
            contentSizeFitter.enabled = true;
            // LoadTask runs before LoadProfileView, which reads each task's isTaskCompleted flag.
            InventoryManager.instance.LoadTask();
            LoadProfileView();
            gameInventoryManager.EnableAnimators();
            // The base show runs last, after the layout, profile text and animators are ready.
            base.Show();
        }

        public override void Hide()
        {
            gameLayoutGroup.enabled = false;
            contentSizeFitter.enabled = false;
            // The animators and layout components are switched off while the view is hidden and
            // switched back on by Show.
            gameInventoryManager.DisableAnimators();
            base.Hide();
        }

        public override void ShowAnimated(AnimationDirection sourceDirection)
        {
            base.ShowAnimated(sourceDirection);
        }

        public override void HideAnimated(AnimationDirection getAwayDirection)
        {
            base.HideAnimated(getAwayDirection);
        }

        /// <summary>
        /// All game buttons follow the same four steps. The played count is updated after
        /// StartGame, so it is recorded for every start request, and the scene name is the
        /// SceneName member's name as text.
        /// </summary>
        public void KnifeHitGameClicked()
        {
            GameManager.instance.currentGame = GameMode.KnifeHit;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.KnifeHit);
            // ToString gives the enum member's name, so the scene to load must carry exactly that
            // name.
            GameManager.instance.StartGame(GameMode.KnifeHit, SceneName.HomeSceneKnifeHit.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.KnifeHit);
        }

        public void HexaPuzzleGameClicked()
        {
            GameManager.instance.currentGame = GameMode.HexaPuzzle;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.HexaPuzzle);
            GameManager.instance.StartGame(GameMode.HexaPuzzle, SceneName.HomeHexaPuzzle.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.HexaPuzzle);
        }

        public void DontFollowMeClicked()
        {
            GameManager.instance.currentGame = GameMode.DontFollowMe;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.DontFollowMe);
            GameManager.instance.StartGame(GameMode.DontFollowMe, SceneName.GameSceneDontFollowMe.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.DontFollowMe);
        }
        public void DunkFallBallClicked()
        {
            GameManager.instance.currentGame = GameMode.DunkFallBall;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.DunkFallBall);
            GameManager.instance.StartGame(GameMode.DunkFallBall, SceneName.HomeDunkFallBall.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.DunkFallBall);
        }
        public void BlockBallClicked()
        {
            GameManager.instance.currentGame = GameMode.BlockBall;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.BlockBall);
            GameManager.instance.StartGame(GameMode.BlockBall, SceneName.GameBlockBall.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.BlockBall);
        }
        public void EndlessCarChase()
        {
            GameManager.instance.currentGame = GameMode.EndlessCarChase;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.EndlessCarChase);
            GameManager.instance.StartGame(GameMode.EndlessCarChase, SceneName.GameEndlessCarChase.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.EndlessCarChase);
        }

        public void BricksBreaker()
        {
            GameManager.instance.currentGame = GameMode.BricksBreaker;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.BricksBreaker);
            GameManager.instance.StartGame(GameMode.BricksBreaker, SceneName.PlayBricksBreaker.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.BricksBreaker);
        }

        public void RollTheBallClicked()
        {
            GameManager.instance.currentGame = GameMode.RollTheBall;
            FirebaseManager.instance.SubmitGameStartedLogFireBaseEvent(GameMode.RollTheBall);
            GameManager.instance.StartGame(GameMode.RollTheBall, SceneName.HomeRollTheBall.ToString());
            InventoryManager.instance.gameStatistitcs.UpdateGamePlayedEntry(GameMode.RollTheBall);
        }

        /// <summary>
        /// Reloads the inventory data first, then writes the level name and the completed share of
        /// that level's tasks.
        /// </summary>
        public void LoadProfileView()
        {
            gameInventoryManager.LoadData();
            profileName.text = Profile.instance.profileLevel.ToString();
            int profile = (int)Profile.instance.profileLevel;
            // Indexed by the level's integer value, so the list needs an entry for each reachable
            // level.
            LevelAchievement currentLevel = InventoryManager.instance.levelAchievementLists[profile];
            int totalTask = currentLevel.taskList.Count;

            int taskCompleted = 0;
            foreach (Task item in currentLevel.taskList)
            {
                if (item.isTaskCompleted)
                {
                    taskCompleted++;
                }
            }
            Debug.Log(taskCompleted);
            // Guards the division: with zero tasks, 0f/0 would give NaN, so the text is cleared
            // and the bar emptied instead.
            if (totalTask != 0)
            {
                // Example: 2 of 3 tasks done gives 66.67, shown as 67%, with the bar filled to
                // about 0.667.
                float percent = (float)taskCompleted / totalTask * 100;
                totalTaskCompletedInPercent.text = percent.ToString("0") + "%";
                filledImageTotalTaskCompleted.fillAmount = percent / 100;
            }
            else
            {
                totalTaskCompletedInPercent.text = string.Empty;
                filledImageTotalTaskCompleted.fillAmount = 0;
            }
        }

        public void OpenTaskInformationPopup()
        {
            // Showing the pop-up triggers its FillData, which builds rows for the same current
            // level.
            ProfileDescriptionUIPopup.instance.Show(true);
        }

        public void OpenPrivacyPolicy()
        {
            Application.OpenURL("http://privacy-studio.example/2018/09/privacy-policy.html");
        }
    }
}
