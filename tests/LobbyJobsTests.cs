/*
 * Drives the lobby scene through Play. Launching shows the welcome view, rank and statistic tiles,
 * and the privacy popup. Clicking a game tile logs an analytics event, marks the game as played in
 * the inventory statistics saved under casualBoxInventory, and loads its scene behind a loader;
 * finished tasks raise the rank. Further tests cover returning from Bricks Breaker, score reports,
 * a corrupted saved inventory and commands that cannot run. Statistics is read through
 * InventoryManager.instance on every access, so it follows whichever inventory instance currently
 * exists.
 */
using Games.Lobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The lobby's jobs, run through the scenes and the player's commands.</summary>
    public class LobbyJobsTests
    {
        private static GameStatistitcs Statistics => InventoryManager.instance.gameStatistitcs;

        [Fact]
        public void Launch_shows_the_welcome_view_the_rank_the_tiles_and_the_privacy_popup()
        {
            Play.Launch();

            string screen = Play.Screen;
            // A fresh launch starts at rank BEGINNER with 0% of its tasks done; best-score tiles
            // read BEST and level tiles read LEVEL.
            Assert.Contains("profileName \"BEGINNER\"", screen);
            Assert.Contains("totalTaskCompletedInPercent \"0%\"", screen);
            Assert.Contains("gameStatistics0 \"BEST 0\"", screen);
            Assert.Contains("gameStatistics7 \"LEVEL 0\"", screen);
            Assert.Contains("PrivacyPolicyUI", Play.ActiveRoots);
            Assert.DoesNotContain("ViewGameLoader", Play.ActiveRoots);
            // Exactly one SecureKeysManager exists after launch; the scene-load test checks it is
            // still one after a game loads.
            Assert.Equal(1, Play.Count("SecureKeysManager"));
        }

        [Fact]
        public void Privacy_consent_toggles_the_tick_and_once_accepted_is_not_asked_again()
        {
            Play.Launch();
            var privacy = Play.Find<PrivacyPolicyUI>("PrivacyPolicyUI");

            // AgreeButtonTapped toggles: the first tap ticks the box and enables OK, and a second
            // tap clears the tick and disables OK again.
            Play.Do("click PrivacyPolicyUI AgreeButtonTapped");
            Assert.True(privacy.tickButton.enabled);
            Assert.True(privacy.okButton.interactable);
            Play.Do("click PrivacyPolicyUI AgreeButtonTapped");
            Assert.False(privacy.tickButton.enabled);
            Assert.False(privacy.okButton.interactable);
            // Both privacy policy buttons open the same page, checked in the log each click
            // returns.
            Assert.Contains("http://privacy-studio.example/2018/09/privacy-policy.html", Play.Do("click PrivacyPolicyUI PrivacyPolicyButton"));
            Assert.Contains("privacy-policy.html", Play.Do("click ViewWelcome OpenPrivacyPolicy"));

            // Agreeing and then pressing OK closes the popup, and a relaunch does not show it
            // again.
            Play.Do("click PrivacyPolicyUI AgreeButtonTapped", "click PrivacyPolicyUI PrivacyPolicyOkTapped");
            Assert.DoesNotContain("PrivacyPolicyUI", Play.ActiveRoots);

            Play.Relaunch();
            Assert.DoesNotContain("PrivacyPolicyUI", Play.ActiveRoots);
        }

        [Fact]
        public void Rank_moves_up_when_its_tasks_are_done_and_the_next_launch_starts_there()
        {
            Play.Launch();

            // After two different game tiles are clicked, the profile reads AMATEUR at 50%, and a
            // relaunch keeps that rank.
            Play.Do("click ViewWelcome KnifeHitGameClicked", "wait 0.1", "click ViewWelcome HexaPuzzleGameClicked", "wait 0.1");
            Assert.Contains("profileName \"AMATEUR\"", Play.Screen);
            Assert.Contains("totalTaskCompletedInPercent \"50%\"", Play.Screen);

            Play.Relaunch();
            Assert.Contains("profileName \"AMATEUR\"", Play.Screen);
        }

        [Fact]
        public void Task_list_shows_the_rank_s_tasks_with_ticks_and_is_built_once_per_opening()
        {
            Play.Launch();
            Play.Do("click ViewWelcome KnifeHitGameClicked", "wait 0.1", "click ViewWelcome HexaPuzzleGameClicked", "wait 0.1");

            Play.Do("click ViewWelcome OpenTaskInformationPopup");
            var rows = Play.Find<ProfileDescriptionUIPopup>("ProfileDescriptionUIPopup").taskInformationList;
            // The popup builds two task rows with the first one ticked. Closing destroys the
            // clones and reopening builds two again, so they do not accumulate.
            Assert.Equal(2, rows.Count);
            Assert.Equal("Play 2 different games", rows[0].information.text);
            Assert.True(rows[0].tickMark.enabled);
            Assert.False(rows[1].tickMark.enabled);

            Play.Do("click ProfileDescriptionUIPopup ClosePopUp");
            Assert.Equal(0, Play.Count("taskInformation(Clone)"));
            Play.Do("click ViewWelcome OpenTaskInformationPopup");
            Assert.Equal(2, Play.Count("taskInformation(Clone)"));
        }

        [Fact]
        public void Starting_a_game_logs_it_loads_its_scene_behind_the_loader_and_counts_the_play()
        {
            Play.Launch();

            // The click's log holds the analytics event. The loader replaces the welcome view
            // while PlayBricksBreaker becomes the active scene, and the played flag is set in
            // memory and in the saved JSON.
            string log = Play.Do("click ViewWelcome BricksBreaker");
            Assert.Contains("Analytics event BricksBreaker", log);
            Assert.Contains("ViewGameLoader", Play.ActiveRoots);
            Assert.DoesNotContain("ViewWelcome", Play.ActiveRoots);
            Assert.Equal("PlayBricksBreaker", SceneManager.GetActiveScene().name);
            Assert.True(Statistics.GetGameData(GameMode.BricksBreaker).isGamePlayedBefore);
            Assert.Contains("\"isGamePlayedBefore\":true", PlayerPrefs.GetString(InventoryManager.casualBoxInventory));

            // After 1.1 seconds the loader has hidden and SecureKeysManager is still a single
            // object.
            Play.Do("wait 1.1");
            Assert.DoesNotContain("ViewGameLoader", Play.ActiveRoots);
            Assert.Equal(1, Play.Count("SecureKeysManager"));
        }

        [Fact]
        public void A_game_whose_scene_is_not_in_the_build_is_logged_counted_and_the_lobby_stays()
        {
            Play.Launch();

            // Loading HomeSceneKnifeHit fails and is logged, yet the play is still counted and the
            // welcome view stays up without the loader.
            string log = Play.Do("click ViewWelcome KnifeHitGameClicked", "wait 0.1");

            Assert.Contains("Analytics event KnifeHit", log);
            Assert.Contains("Scene 'HomeSceneKnifeHit' couldn't be loaded", log);
            Assert.True(Statistics.GetGameData(GameMode.KnifeHit).isGamePlayedBefore);
            Assert.Contains("ViewWelcome", Play.ActiveRoots);
            Assert.DoesNotContain("ViewGameLoader", Play.ActiveRoots);
        }

        [Fact]
        public void Back_to_the_lobby_unloads_the_game_and_shows_the_updated_statistics()
        {
            Play.Launch();
            Play.Do("click ViewWelcome BricksBreaker", "wait 1.1");
            // A best score of 33 set during play must appear on tile 6 after returning to the
            // lobby.
            Statistics.UpdateData(GameMode.BricksBreaker, 33);

            Play.Do("click GameManager LobbyButtonClicked");

            // Once the game scene is unloaded, looking it up by name gives a scene whose name is
            // null, and the manager's current game is reset to None.
            Assert.Null(SceneManager.GetSceneByName("PlayBricksBreaker").name);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Contains("gameStatistics6 \"BEST 33\"", Play.Screen);
            Assert.Equal(GameMode.None, GameManager.instance.currentGame);
        }

        [Fact]
        public void Analytics_reports_log_each_statistic_s_value()
        {
            Play.Launch();
            Statistics.UpdateData(GameMode.BricksBreaker, 12);
            Statistics.UpdateData(GameMode.RollTheBall, 7);

            // Each report logs its item name together with the mode and the value set above: 12
            // for the best score, and 7 for both RollTheBall figures.
            Assert.Contains("post_score: item_name=BestScore, BricksBreaker=12", Play.Do("click FirebaseManager SubmitBestScore BricksBreaker"));
            Assert.Contains("post_score: item_name=TotalLevelCompleted, RollTheBall=7", Play.Do("click FirebaseManager SubmitGamesTotalLevelCompleted RollTheBall"));
            Assert.Contains("post_score: item_name=TotalStar, RollTheBall=7", Play.Do("click FirebaseManager SubmitGamesTotalStar RollTheBall"));
        }

        [Fact]
        public void A_corrupted_saved_inventory_is_logged_and_the_scene_s_statistics_stay()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString(InventoryManager.casualBoxInventory, "{not json");

            // Unparseable JSON logs the loading-problem message, and the BricksBreaker tile shows
            // BEST 0.
            Assert.Contains("problem on loading data or currupted", Play.Launch(keepPlayerPrefs: true));
            Assert.Contains("gameStatistics6 \"BEST 0\"", Play.Screen);
        }

        [Fact]
        public void A_command_the_player_cannot_run_is_reported_and_play_goes_on()
        {
            Play.Launch();

            // An unknown verb, a bad argument and a missing method each produce their own log
            // line, and the welcome view stays active afterwards.
            Assert.Contains("Unknown command: jump", Play.Do("jump"));
            Assert.Contains("Bad command: wait soon", Play.Do("wait soon"));
            Assert.Contains("No active ViewWelcome has Fly", Play.Do("click ViewWelcome Fly"));
            Assert.Contains("ViewWelcome", Play.ActiveRoots);
        }
    }
}
