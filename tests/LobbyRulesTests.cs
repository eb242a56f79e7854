/*
 * Tests the lobby's game statistics, task checks and rank promotion against a scene built fresh
 * for each test. Load clears the engine and PlayerPrefs, registers a builder that fills the
 * InventoryManager's statistics and per-rank task lists, adds a Profile, then loads that scene.
 * Tests run one at a time because Engine, PlayerPrefs and Profile.instance are shared state.
 */
using System.Collections.Generic;
using Games.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The lobby's statistics, task checks and rank promotion, on their own objects.</summary>
    public class LobbyRulesTests
    {
        /// <summary>
        /// Set by the scene builder inside Load once the scene loads; each test reaches statistics
        /// and tasks through it.
        /// </summary>
        private InventoryManager inventory;

        /// <summary>A scene with an InventoryManager (one game of each kind, and KnifeHit) and a Profile.</summary>
        private void Load(params List<Task>[] tasksPerRank)
        {
            Engine.Reset();
            // Clearing PlayerPrefs keeps statistics and a rank saved by an earlier test from being
            // loaded into this one.
            PlayerPrefs.DeleteAll();
            // The builder runs only when LoadScene below loads the scene, so inventory is set
            // after that call.
            SceneManager.AddToBuild("Rules", () =>
            {
                inventory = new GameObject("InventoryManager").AddComponent<InventoryManager>();
                inventory.gameStatistitcs = new GameStatistitcs
                {
                    levelTypeGames = { new LevelTypeGame { gameName = "RollTheBall" } },
                    bestScoreTypeGames = { new BestScoreTypeGame { gameName = "BricksBreaker" }, new BestScoreTypeGame { gameName = "KnifeHit" } }
                };
                inventory.levelAchievementLists = new List<LevelAchievement>();
                // One LevelAchievement per argument, in argument order, so the first list holds
                // the first rank's tasks.
                foreach (List<Task> tasks in tasksPerRank)
                {
                    var achievement = new GameObject("levelAchievement").AddComponent<LevelAchievement>();
                    achievement.taskList = tasks;
                    inventory.levelAchievementLists.Add(achievement);
                }
                new GameObject("Profile").AddComponent<Profile>();
            });
            SceneManager.LoadScene("Rules");
        }

        /// <summary>
        /// A rank's task list with one GamePlayed task whose threshold is the given number of
        /// games.
        /// </summary>
        private static List<Task> Played(long games) =>
            new List<Task> { new Task { taskType = TaskType.GamePlayed, totalGamePlayed = games } };

        [Fact]
        public void Statistics_are_recorded_saved_and_found_again_with_their_own_kind()
        {
            Load();
            GameStatistitcs statistics = inventory.gameStatistitcs;
            statistics.UpdateData(GameMode.BricksBreaker, 40);
            statistics.UpdateData(GameMode.BricksBreaker, 30);
            statistics.UpdateData(GameMode.RollTheBall, 7);
            statistics.UpdateGamePlayedEntry(GameMode.BricksBreaker);
            statistics.UpdateGamePlayedEntry(GameMode.BricksBreaker);
            statistics.UpdateGamePlayedEntry(GameMode.RollTheBall);

            // Reloading replaces the object, so the checks below read what was saved. The best
            // score stays 40 after the lower 30, and three entries over two games give a total of
            // 2.
            inventory.LoadGameStatistics();

            Assert.NotSame(statistics, inventory.gameStatistitcs);
            Assert.Equal(40, Assert.IsType<BestScoreTypeGame>(inventory.gameStatistitcs.GetGameData(GameMode.BricksBreaker)).bestScore);
            Assert.Equal(7, Assert.IsType<LevelTypeGame>(inventory.gameStatistitcs.GetGameData(GameMode.RollTheBall)).totalLevelCompleted);
            Assert.Null(inventory.gameStatistitcs.GetGameData(GameMode.HexaPuzzle));
            Assert.Equal(2, inventory.gameStatistitcs.TotalGamePlayed());
        }

        [Fact]
        public void Each_kind_of_task_is_done_at_its_threshold_and_stays_done()
        {
            Load();
            var played = new Task { taskType = TaskType.GamePlayed, totalGamePlayed = 2 };
            var score = new Task { taskType = TaskType.HighScore, gameMode = GameMode.BricksBreaker, bestScore = 30 };
            var levels = new Task { taskType = TaskType.TotalLevelCompleted, gameMode = GameMode.RollTheBall, levelToComplete = 5 };
            var tasks = new[] { played, score, levels };
            foreach (Task task in tasks) task.Enable();
            GameStatistitcs statistics = inventory.gameStatistitcs;
            statistics.UpdateGamePlayedEntry(GameMode.BricksBreaker);
            statistics.UpdateData(GameMode.BricksBreaker, 29);
            statistics.UpdateData(GameMode.RollTheBall, 4);
            // Each task is one short of its threshold: one game of two, a score of 29 of 30, and
            // four levels of five.
            foreach (Task task in tasks) Assert.False(task.IsTaskCompleted());

            // A KnifeHit game brings the played total to 2. Each threshold is then met exactly,
            // and an equal value counts as reached.
            statistics.UpdateGamePlayedEntry(GameMode.KnifeHit);
            statistics.UpdateData(GameMode.BricksBreaker, 30);
            statistics.UpdateData(GameMode.RollTheBall, 5);
            foreach (Task task in tasks)
            {
                Assert.True(task.IsTaskCompleted());
                // Once disabled, the check reports false while the isTaskCompleted flag stays set.
                task.Disable();
                Assert.False(task.IsTaskCompleted());
                Assert.True(task.isTaskCompleted);
            }
        }

        [Fact]
        public void LoadTask_promotes_while_every_task_of_the_rank_is_done_and_saves_the_rank()
        {
            // The single game played below meets the first two ranks, which need one game each.
            // The third needs two, so promotion stops at SKILLED.
            Load(Played(1), Played(1), Played(2), Played(2));
            inventory.gameStatistitcs.UpdateGamePlayedEntry(GameMode.BricksBreaker);

            inventory.LoadTask();

            Assert.Equal(ProfileLevel.SKILLED, Profile.instance.profileLevel);
            Assert.Equal((int)ProfileLevel.SKILLED, PlayerPrefs.GetInt(Profile.profileLevelCasualBox));
        }

        [Fact]
        public void LoadTask_stops_at_TALENTED_when_every_task_is_done()
        {
            Load(Played(1), Played(1), Played(1), Played(1));
            inventory.gameStatistitcs.UpdateGamePlayedEntry(GameMode.BricksBreaker);

            inventory.LoadTask();
            // A second load with every task done must leave the rank at TALENTED.
            inventory.LoadTask();

            Assert.Equal(ProfileLevel.TALENTED, Profile.instance.profileLevel);
        }
    }
}
