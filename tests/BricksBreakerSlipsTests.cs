/*
 * Checks that values the game saves and shows agree when read back later: a bought colour's price
 * after the shop reopens and after a relaunch, the best score shown in a fresh game, and a video's
 * coins when the ad's close is also reported.
 */
using Games.BricksBreaker;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Values that were set under one name and read under another, or a flag set back.</summary>
    public class BricksBreakerSlipsTests
    {
        private static GameManager Game => Play.Game;

        [Fact]
        public void A_bought_colour_s_price_stays_paid_when_the_shop_opens_again_and_after_a_restart()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(GameManager.SavedNumberOfCoinsBricksBreaker, 150);
            Play.OpenGame(keepPlayerPrefs: true);

            // Buying ShopSets1 takes 150 down to 50, and reopening the shop must still read 50.
            Play.Do("click GameManager OpenShopScreen", "click ShopSets1 UnlockThisBall", "click GameManager CloseShopScreen", "click GameManager OpenShopScreen");
            Assert.Contains("ShopScreenNumberOfCoinsText \"50\"", Play.Screen);

            // The same 50 must also come back after relaunching and reopening the game from the
            // welcome view.
            Play.Relaunch();
            Play.Do("click ViewWelcome BricksBreaker", "wait 1.5", "click GameManager OpenShopScreen");
            Assert.Contains("ShopScreenNumberOfCoinsText \"50\"", Play.Screen);
        }

        [Fact]
        public void A_new_game_shows_the_best_of_the_games_before()
        {
            Play.NewGame();
            Play.Do("drag 320 600 200 300");
            Play.EndTurn();

            // After one turn the score is 26, so the fresh game must show 25 as its own score and
            // 26 as the best.
            Play.Do("click GameManager ReloadGamePlay", "wait 1.5");

            Assert.Contains("currentScoreText \"25\"", Play.Screen);
            Assert.Contains("HighScoreText \"26\"", Play.Screen);
        }

        [Fact]
        public void A_video_s_coins_are_granted_once_though_the_ad_network_also_reports_the_close()
        {
            Play.OpenGame();

            Play.Do("click GameManager GetCoinsByWatchingAVideo");
            // The close callback is called directly and the video is shown again, yet the saved
            // count and menu label must stay at the 20 of the single click.
            AdManager.instance.HandleRewardBasedVideoClosed(null, System.EventArgs.Empty);
            AdManager.instance.ShowRewardBasedVideo();

            Assert.Equal(20, PlayerPrefs.GetInt(GameManager.SavedNumberOfCoinsBricksBreaker));
            Assert.Contains("MainMenuCoinsText \"20\"", Play.Screen);
        }
    }
}
