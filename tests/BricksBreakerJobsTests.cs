/*
 * Drives the Bricks Breaker scene through the Play and Engine helpers. Each test opens or starts a
 * game and feeds mouse drags, taps, clicks, key presses and waits as text commands. It then checks
 * the screen text, the active root objects, game manager fields and saved PlayerPrefs. Helpers
 * find flying balls by their non-zero velocity, a row's standing bricks, items by tag and all
 * square bricks, so assertions can compare brick numbers before and after a hit. Tests call
 * Play.EndTurn between drags so each shot starts from a finished turn, and PlayToGameOver repeats
 * shots until the manager reports death.
 */
using System.Linq;
using Games.BricksBreaker;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Bricks Breaker's jobs, played through the scenes and the player's commands.</summary>
    public class BricksBreakerJobsTests
    {
        /// <summary>
        /// Evaluated through Play on every access rather than stored, so after a reload through key
        /// R or ReloadGamePlay it yields the new game manager; the key R test depends on this to
        /// tell the old manager from the new one.
        /// </summary>
        private static GameManager Game => Play.Game;

        /// <summary>
        /// A ball counts as flying only while its velocity is non-zero, so the first ball resting
        /// on the launch line is left out; balls are matched by the name Unity gives instantiated
        /// prefab clones.
        /// </summary>
        private static Rigidbody2D[] FlyingBalls() =>
            Play.Named("BallPrefab(Clone)").Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b.velocity != Vector2.zero).ToArray();

        /// <summary>The row's standing bricks.</summary>
        private static Row[] Bricks(Row row) =>
            row.InstantiatedObjectsInRow.Where(go => go != null && go.activeSelf && go.GetComponent<Row>() != null).Select(go => go.GetComponent<Row>()).ToArray();

        [Fact]
        public void Opening_the_game_shows_the_main_menu_with_the_saved_coins_and_sound_setting()
        {
            // Clears all saved keys so that only the two values set next exist, and
            // keepPlayerPrefs: true asks OpenGame to keep them.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(GameManager.SavedNumberOfCoinsBricksBreaker, 120);
            PlayerPrefs.SetInt(GameManager.SoundOffBricksBreaker, 1);

            Play.OpenGame(keepPlayerPrefs: true);

            Assert.Contains("MainMenu", Play.ActiveRoots);
            Assert.Contains("MainMenuCoinsText \"120\"", Play.Screen);
            // A stored sound-off flag of 1 appears as a volume of exactly zero on the global audio
            // listener.
            Assert.Equal(0f, AudioListener.volume);
        }

        [Fact]
        public void A_new_game_puts_the_first_ball_on_the_launch_line_and_brings_down_the_first_row()
        {
            Play.NewGame();

            string screen = Play.Screen;
            Assert.DoesNotContain("MainMenu", Play.ActiveRoots);
            // The ball counter reads x25, the starting ball count, and sits just under the launch
            // line: counter at y -6.3, first ball at y -7.2.
            Assert.Contains("NumberOfTextPrefab(Clone) \"x25\" at (-0.3, -6.3)", screen);
            Assert.Equal(new Vector3(0f, -7.2f, 0f), Game.FirstBall.transform.position);
            // The score starts at 25, the same as the ball count; one finished turn raises it to
            // 26, as the end-of-turn test checks.
            Assert.Contains("currentScoreText \"25\"", screen);
            Assert.Contains("HighScoreText", screen);
            // The first row spawns at y 5.4 and its bricks carry 25 or 50, so the pattern accepts
            // either number at any x.
            Assert.Matches("NumberText \"(25|50)\" at \\(-?[0-9.]+, 5.4\\)", screen);
        }

        [Fact]
        public void A_downward_drag_aims_and_the_balls_leave_one_after_another_opposite_to_it()
        {
            Play.NewGame();
            // Screen coordinates: the press starts at (320, 600) and the drag moves down and left
            // to (250, 300); balls are expected to leave the opposite way, up and right, hence the
            // positive x and y velocity checks below.
            Input.mousePosition = new Vector3(320f, 600f);
            Input.SetMouseButton(true);
            // One frame with the button down registers the press, and a second frame after the
            // move registers the drag, which shows the aiming arrow.
            Engine.RunFrame();
            Input.mousePosition = new Vector3(250f, 300f);
            Engine.RunFrame();
            Assert.True(Game.Arrow.activeSelf);

            Input.SetMouseButton(false);
            // Release fires. After 0.3 seconds some balls have left but not all 25, so between 2
            // and 24 are airborne and the counter pattern accepts x10 to x24.
            Play.Do("wait 0.3");

            Assert.False(Game.Arrow.activeSelf);
            Rigidbody2D[] flying = FlyingBalls();
            Assert.InRange(flying.Length, 2, 24);
            Assert.All(flying, ball => Assert.True(ball.velocity.x > 0f && ball.velocity.y > 0f));
            Assert.Matches("NumberOfTextPrefab\\(Clone\\) \"x(1[0-9]|2[0-4])\"", Play.Screen);
        }

        [Fact]
        public void A_short_or_upward_drag_fires_nothing()
        {
            Play.NewGame();

            // The first drag moves only 15 pixels down and the second moves upward from 300 to
            // 600. Each is followed by half a second, so any ball either one launched would be
            // caught flying.
            Play.Do("drag 320 600 320 585", "wait 0.5", "drag 320 300 320 600", "wait 0.5");

            Assert.Empty(FlyingBalls());
            Assert.True(Game.canDragAndRelease);
            // A single ball object means no extra balls were spawned; only the first ball remains.
            Assert.Equal(1, Play.Count("BallPrefab(Clone)"));
        }

        [Fact]
        public void Each_hit_takes_one_from_a_brick_and_at_0_it_bursts_and_its_empty_row_goes()
        {
            Play.NewGame();
            // The first instantiated row is the one a new game brings down; Single also asserts
            // that exactly one of its bricks sits at x 0.
            Row row = Game.InstantiatedRowPrefabs[0].GetComponent<Row>();
            Row[] bricks = Bricks(row);
            Row middle = bricks.Single(b => System.Math.Abs(b.transform.position.x) < 0.01f);
            int before = int.Parse(middle.NumberText.text);

            // A straight-up drag sends all 25 balls along x 0 into the middle brick, one hit each,
            // so its number drops by 25, for example from 50 to 25.
            Play.Do("drag 320 600 320 300");
            Play.EndTurn();
            Assert.Equal((before - 25).ToString(), middle.NumberText.text);
            Play.Do("drag 320 600 320 300");
            // Frames keep running, at most 600, until the brick's x scale reaches zero after it
            // bursts; the bound ends the loop if that never happens.
            for (int frame = 0; frame < 600 && middle.transform.localScale.x != 0f; frame++) Engine.RunFrame();
            Rigidbody2D ball = FlyingBalls().First();
            (ball.transform.position, ball.velocity) = (middle.transform.position - Vector3.up, Vector2.up * 20f);
            Play.Do("wait 0.1");
            Assert.True(ball.transform.position.y > middle.transform.position.y);
            Play.EndTurn();

            Assert.False(middle.gameObject.activeSelf);
            Assert.True(middle.particle.gameObject.activeSelf);
            // The row's remaining active slots are cleared by hand, items through
            // Break.DisableThisItem and bricks through Row.Disable, so the row is empty when
            // CheckAndDestroy runs.
            foreach (GameObject left in row.InstantiatedObjectsInRow.Where(go => go.activeSelf))
            {
                if (left.GetComponent<Break>() != null) left.GetComponent<Break>().DisableThisItem();
                else left.GetComponent<Row>().Disable();
            }
            row.CheckAndDestroy();
            Play.Do("wait 2.1");
            // Unity's overloaded equality reports a destroyed object as null, so this confirms the
            // emptied row removed itself within the 2.1 second wait.
            Assert.True(row == null);
        }

        /// <summary>
        /// Takes the first active object that has this tag and a Break component, which marks it as
        /// an item rather than a brick; LINQ's First throws if no such item is on screen.
        /// </summary>
        private static GameObject Item(string tag) =>
            Engine.ActiveObjects().First(go => go.tag == tag && go.GetComponent<Break>() != null);

        /// <summary>
        /// Collects the square bricks of every row in the scene; bricks of other types are left
        /// out.
        /// </summary>
        private static Row[] AllBricks() =>
            Engine.ActiveObjects().Select(go => go.GetComponent<Row>()).Where(r => r != null && r.type == Row.RowType.Square).ToArray();

        /// <summary>Puts a flying ball onto the item, as if it had flown there, and runs two frames.</summary>
        private static Rigidbody2D HitWithABall(GameObject item)
        {
            Rigidbody2D ball = FlyingBalls().First();
            // Only the position jumps; the ball keeps its velocity and flies on after the hit.
            ball.transform.position = item.transform.position;
            Play.Do("wait 0.034");
            return ball;
        }

        /// <summary>Each brick that the predicate picks loses one, the others none; some are picked.</summary>
        private static void AssertBeamHits(System.Func<Row, bool> crossed, System.Action fire)
        {
            Row[] bricks = AllBricks();
            // Numbers are read before firing and compared index by index afterwards. A picked
            // brick at 25 must read 24 while an unpicked one stays at 25, and the Contains check
            // stops the test passing when the line crosses no brick.
            int[] before = bricks.Select(b => int.Parse(b.NumberText.text)).ToArray();
            fire();
            Assert.Contains(bricks, b => crossed(b));
            for (int i = 0; i < bricks.Length; i++)
                Assert.Equal(crossed(bricks[i]) ? before[i] - 1 : before[i], int.Parse(bricks[i].NumberText.text));
        }

        [Fact]
        public void Items_add_a_ball_or_a_coin_flash_their_beam_or_spread_the_ball_and_go_when_the_turn_ends()
        {
            // Seed 17 fixes the random layout so that after one turn every item Item() looks up
            // below is on the board: both beams, spread, ball plus and coin.
            Play.NewGame(seed: 17);
            Play.Do("drag 320 600 320 300");
            Play.EndTurn();
            GameObject horizontal = Item("HorizontalBreak"), vertical = Item("VerticalBreak"), spread = Item("SpreadBall"), ballPlus = Item("BallPlus");
            // Fire again and wait a tenth of a second so balls are in flight for HitWithABall to
            // move.
            Play.Do("drag 320 600 320 300", "wait 0.1");

            // The horizontal beam picks bricks whose y matches the item's and the vertical beam
            // those whose x matches, each within 0.01.
            AssertBeamHits(b => System.Math.Abs(b.transform.position.y - horizontal.transform.position.y) < 0.01f, () => HitWithABall(horizontal));
            AssertBeamHits(b => System.Math.Abs(b.transform.position.x - vertical.transform.position.x) < 0.01f, () => HitWithABall(vertical));
            Rigidbody2D spreadBall = HitWithABall(spread);
            Assert.True(spreadBall.velocity.y > 0f);
            // The spread item leaves the ball going upward at a speed of about 20.7, compared to
            // one decimal place.
            Assert.Equal(20.7f, new Vector3(spreadBall.velocity.x, spreadBall.velocity.y).magnitude, 1);
            HitWithABall(ballPlus);
            // Ball plus raises the ball count from 25 to 26 and leaves a single PickUpBall clone,
            // which ending the turn destroys.
            Assert.Equal(26, Game.numberOfBalls);
            Assert.False(ballPlus.activeSelf);
            GameObject pickUpBall = Play.Named("PickUpBall(Clone)").Single();
            GameObject coin = Item("Coin");
            HitWithABall(coin);
            Assert.False(coin.activeSelf);
            // One coin brings the saved coin count to 1 straight away, and the gameplay coin label
            // shows the same value.
            Assert.Equal(1, PlayerPrefs.GetInt(GameManager.SavedNumberOfCoinsBricksBreaker));
            Assert.Contains("GamePlayCoinsText \"1\"", Play.Screen);

            Play.EndTurn();

            Assert.True(pickUpBall == null);
            // Beam and spread items are gone once the turn ends, and the +1 label reports the ball
            // gained.
            Assert.False(horizontal.activeSelf || vertical.activeSelf || spread.activeSelf);
            Assert.Contains("NumberOfNewBallsText(Clone) \"+1\"", Play.Screen);
        }

        [Fact]
        public void At_the_end_of_a_turn_the_first_ball_back_launches_next_the_score_rises_and_the_rows_come_down()
        {
            Play.NewGame();
            GameObject firstRow = Game.InstantiatedRowPrefabs[0];

            // Dragging from x 320 to 200 sends the balls up and to the right, away from the
            // centre, so the first ball to come back lands off x 0.
            Play.Do("drag 320 600 200 300");
            Play.EndTurn();

            Assert.Same(Game.NextFirstBall, Game.FirstBall);
            Assert.True(Game.FirstBall.GetComponent<Ball>().isFirstBall);
            // The next launch point is the returned first ball's x on the launch line at y -7.2;
            // NotEqual 0 shows it moved from the centre start.
            Assert.Equal(new Vector3(Game.CurrentXPositionForMonster, -7.2f, 0f), Game.FirstBall.transform.position);
            Assert.NotEqual(0f, Game.CurrentXPositionForMonster);
            Assert.Equal(1, Play.Count("BallPrefab(Clone)"));
            Assert.Contains("currentScoreText \"26\"", Play.Screen);
            // Rows step down 1.8 per turn: the first row goes from 5.4 to 3.6 and a new row takes
            // its place at 5.4.
            Assert.Equal(3.6f, firstRow.transform.position.y);
            Assert.Equal(5.4f, Game.InstantiatedRowPrefabs[1].transform.position.y);
            Assert.True(Game.canDragAndRelease);
            Assert.Matches("NumberOfTextPrefab\\(Clone\\) \"x25\"", Play.Screen);
        }

        [Fact]
        public void Fast_forward_shows_while_balls_fly_and_runs_the_turn_four_times_faster()
        {
            Play.NewGame();

            // After 2.5 seconds of flight the fast-forward button is up, with its label on this
            // first turn only; on the second turn the button returns without the label.
            Play.Do("drag 320 600 200 300", "wait 2.5");
            Assert.True(Game.FFButton.activeSelf);
            Assert.True(Game.FFLabel.activeSelf);
            Play.Do("tap FFButton");
            // Tapping sets the global time scale to 4 and hides the button; ending the turn puts
            // it back to 1.
            Assert.Equal(4f, Time.timeScale);
            Assert.False(Game.FFButton.activeSelf);
            Play.EndTurn();
            Assert.Equal(1f, Time.timeScale);

            Play.Do("drag 320 600 200 300", "wait 2.5");
            Assert.True(Game.FFButton.activeSelf);
            Assert.False(Game.FFLabel.activeSelf);
        }

        /// <summary>Shoots up and to the right, which leaves most bricks standing, until the game is over.</summary>
        private static void PlayToGameOver()
        {
            // At most 12 turns. Shooting the same way each time lets rows pile up until one
            // reaches the bottom, and the assert below makes the calling test fail if 12 turns
            // were not enough.
            for (int turn = 0; turn < 12 && !Game.isDead; turn++)
            {
                Play.Do("drag 320 600 200 300");
                Play.EndTurn();
            }
            Assert.True(Game.isDead);
        }

        [Fact]
        public void A_row_of_bricks_at_the_bottom_ends_the_game_with_the_scores_and_one_continue_offer()
        {
            Play.NewGame();

            PlayToGameOver();

            string screen = Play.Screen;
            Assert.Contains("GameOverScreen", Play.ActiveRoots);
            // Game-over texts mirror the manager's live high and current scores, and the saved
            // coin count shown must be 0.
            Assert.Contains("HighScoreTextInGameOver \"BEST " + Game.highScore + "\"", screen);
            Assert.Contains("CurrentScoreTextInGameOver \"" + Game.currentScore + "\"", screen);
            Assert.Contains("GameOverScreenCoinsText \"0\"", screen);
            // The XOR requires exactly one of the two continue offers to be visible, rejecting
            // both and neither.
            Assert.True(Game.GetOneMoreChance.activeSelf ^ Game.ContinuePlaying.activeSelf);
            // The lobby's inventory statistics hold the same best score, read as the best-score
            // kind of record for this game mode.
            var best = (Games.Lobby.BestScoreTypeGame)Games.Lobby.InventoryManager.instance.gameStatistitcs.GetGameData(Games.Lobby.GameMode.BricksBreaker);
            Assert.Equal(Game.highScore, best.bestScore);

            // After 5.5 seconds both offers have hidden on their own.
            Play.Do("wait 5.5");
            Assert.False(Game.GetOneMoreChance.activeSelf || Game.ContinuePlaying.activeSelf);
        }

        [Fact]
        public void One_more_chance_clears_a_row_and_play_goes_on_but_only_once()
        {
            Play.NewGame();
            PlayToGameOver();
            // Game over keeps a screenshot texture. After the second game over it is replaced and
            // the first is destroyed, which Unity's equality reports as null.
            Texture2D firstScreenshot = Game.tempTexture;
            Assert.True(firstScreenshot != null);

            Play.Do("click GameManager OneMoreChanceRewardedVideo");

            Assert.False(Game.isDead);
            Assert.DoesNotContain("GameOverScreen", Play.ActiveRoots);
            // The revive disables the row at the index the manager keeps in
            // DisableThisRowAfterRevive.
            Assert.False(Game.InstantiatedRowPrefabs[Game.DisableThisRowAfterRevive].activeSelf);
            Assert.True(Game.FirstBall.activeSelf);
            Assert.True(Game.canDragAndRelease);
            // activeInHierarchy also treats an offer as hidden when a parent object is inactive.
            Assert.False(Game.GetOneMoreChance.activeInHierarchy || Game.ContinuePlaying.activeInHierarchy);

            PlayToGameOver();
            // The second game over shows neither offer, because the extra chance is given only
            // once.
            Assert.False(Game.GetOneMoreChance.activeSelf || Game.ContinuePlaying.activeSelf);
            Assert.NotSame(firstScreenshot, Game.tempTexture);
            Assert.True(firstScreenshot == null);
        }

        [Fact]
        public void A_video_gives_20_saved_coins_only_when_a_rewarded_ad_is_ready()
        {
            Play.OpenGame();

            Play.Do("click GameManager GetCoinsByWatchingAVideo");
            // A click adds 20 saved coins when the mediation manager reports a rewarded ad as
            // loaded, and both the menu label and the win popup show it.
            Assert.Equal(20, PlayerPrefs.GetInt(GameManager.SavedNumberOfCoinsBricksBreaker));
            Assert.Contains("MainMenuCoinsText \"20\"", Play.Screen);
            Assert.True(Game.YouWon20CoinsObject.activeSelf);

            Play.OpenGame();
            // With no rewarded ad loaded, the click leaves the count at 0 and the win popup stays
            // hidden.
            MediationManager.instance.rewardedLoaded = false;
            Play.Do("click GameManager GetCoinsByWatchingAVideo");
            Assert.Equal(0, PlayerPrefs.GetInt(GameManager.SavedNumberOfCoinsBricksBreaker));
            Assert.False(Game.YouWon20CoinsObject.activeSelf);
        }

        [Fact]
        public void Pause_stops_time_behind_the_pause_screen_and_resume_goes_on()
        {
            Play.NewGame();
            Play.Do("drag 320 600 200 300", "wait 0.3");

            Play.Do("click GameManager TogglePauseAndPlay");
            // The position is taken right after pausing. A second of waiting must leave it
            // unchanged, while 0.1 seconds after resuming it has moved.
            Vector3 paused = Game.FirstBall.transform.position;
            Play.Do("wait 1");
            Assert.Contains("PauseScreen", Play.ActiveRoots);
            Assert.DoesNotContain("GamePlayScreen", Play.ActiveRoots);
            Assert.Equal(paused, Game.FirstBall.transform.position);

            Play.Do("click GameManager TogglePauseAndPlay", "wait 0.1");
            Assert.DoesNotContain("PauseScreen", Play.ActiveRoots);
            Assert.Contains("GamePlayScreen", Play.ActiveRoots);
            Assert.NotEqual(paused, Game.FirstBall.transform.position);
        }

        [Fact]
        public void Sound_toggles_the_volume_and_the_button_and_is_kept_for_the_next_start()
        {
            Play.OpenGame();

            Play.Do("click GameManager ToggleSound");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Same(Game.SoundOff, Game.SoundButton.sprite);

            // Relaunch returns to the lobby, so the game is reopened from the welcome view with
            // 1.5 seconds to load; the sound-off state has been kept across it.
            Play.Relaunch();
            Play.Do("click ViewWelcome BricksBreaker", "wait 1.5");
            Assert.Equal(0f, AudioListener.volume);
            Play.Do("click GameManager ToggleSound");
            Assert.Equal(1f, AudioListener.volume);
            Assert.Same(Game.SoundOn, Game.SoundButton.sprite);
            // Once sound is on again, the music-off line image is disabled.
            Assert.False(Game.MusicOffLineObj.enabled);
        }

        [Fact]
        public void The_shop_sells_a_colour_for_its_price_refuses_it_without_the_coins_and_new_balls_take_it()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(GameManager.SavedNumberOfCoinsBricksBreaker, 150);
            Play.OpenGame(keepPlayerPrefs: true);
            // ShopSets components are taken in scene order, so sets[i] matches the object the
            // commands call ShopSets followed by i.
            ShopSet[] sets = Game.ShopSets.Select(go => go.GetComponent<ShopSet>()).ToArray();

            Play.Do("click GameManager OpenShopScreen");
            Assert.Contains("ShopScreenNumberOfCoinsText \"150\"", Play.Screen);
            Assert.True(sets[0].Selected.enabled);

            // ShopSets2 costs more than the 150 coins held, so the click only enlarges its lock
            // briefly and the coins stay at 150.
            Play.Do("click ShopSets2 UnlockThisBall");
            Assert.True(sets[2].LockedObject.transform.localScale.x > 1f);
            Assert.Contains("ShopScreenNumberOfCoinsText \"150\"", Play.Screen);
            Play.Do("click ShopSets1 UnlockThisBall");
            // ShopSets1 costs 100: 150 - 100 leaves 50, the set unlocks, becomes selected in place
            // of set 0, and its index 1 is saved as the chosen colour.
            Assert.Contains("ShopScreenNumberOfCoinsText \"50\"", Play.Screen);
            Assert.False(sets[1].LockedObject.activeSelf);
            Assert.True(sets[1].Selected.enabled && !sets[0].Selected.enabled);
            Assert.Equal(1, PlayerPrefs.GetInt(GameManager.SelectedColorBricksBreaker));
            Play.Do("wait 0.5");
            // Within 0.5 seconds the refused lock has shrunk back to scale 1 and is still shown.
            Assert.Equal(1f, sets[2].LockedObject.transform.localScale.x);
            Assert.True(sets[2].LockedObject.activeSelf);

            // Selecting set 0 and then set 1 ends on colour 1, so the ball of the game started
            // after closing the shop uses BallColors[1].
            Play.Do("click ShopSets0 SelectThisBall", "click ShopSets1 SelectThisBall", "click GameManager CloseShopScreen");
            Assert.Contains("MainMenu", Play.ActiveRoots);
            Play.Do("click GameManager StartGamePlay", "wait 0.1");
            Assert.Same(Game.BallColors[1], Game.FirstBall.GetComponent<SpriteRenderer>().sprite);
        }

        [Fact]
        public void Help_hides_the_menu_its_page_marks_follow_the_scroll_and_closing_brings_the_menu_back()
        {
            Play.OpenGame();

            Play.Do("click GameManager OpenHelpScreen");
            Assert.DoesNotContain("MainMenu", Play.ActiveRoots);
            Play.Do("scroll HowToPlayScroll 1");
            // Scrolling to 1 greys the first page mark and whitens the second; scrolling back to 0
            // swaps them again.
            Assert.Equal((Color.gray, Color.white), (Game.HelpPage1.color, Game.HelpPage2.color));
            Play.Do("scroll HowToPlayScroll 0");
            Assert.Equal((Color.white, Color.gray), (Game.HelpPage1.color, Game.HelpPage2.color));

            Play.Do("click GameManager CloseHelpScreen");
            Assert.Contains("MainMenu", Play.ActiveRoots);
        }

        /// <summary>
        /// Joins each square brick's position and number into one sorted string, so two boards
        /// compare equal whatever order the objects are found in.
        /// </summary>
        private static string Board() =>
            string.Join(";", AllBricks().Select(b => b.transform.position + b.NumberText.text).OrderBy(t => t));

        [Fact]
        public void Quitting_mid_game_saves_it_and_the_next_new_game_restores_rows_score_and_balls()
        {
            Play.NewGame();
            Play.Do("drag 320 600 200 300");
            Play.EndTurn();
            string board = Board();

            Play.Relaunch();
            // Reopening the game and starting play restores the saved board; 2.5 seconds gives the
            // restored rows time to appear, with score 26 and the counter at x25.
            Play.Do("click ViewWelcome BricksBreaker", "wait 1.5", "click GameManager StartGamePlay", "wait 2.5");

            Assert.Equal(board, Board());
            Assert.Contains("currentScoreText \"26\"", Play.Screen);
            Assert.Contains("\"x25\"", Play.Screen);
            Assert.True(Game.canDragAndRelease);
        }

        [Fact]
        public void Key_R_saves_and_reloads_to_the_menu_and_ReloadGamePlay_reloads_into_a_fresh_game()
        {
            Play.NewGame();
            Play.Do("drag 320 600 200 300");
            Play.EndTurn();
            GameManager before = Game;

            // Key R saves the game and reloads the scene, so Game now returns a different manager
            // and the restore flag is saved as 1.
            Play.Do("key R", "wait 1.5");
            Assert.NotSame(before, Game);
            Assert.Contains("MainMenu", Play.ActiveRoots);
            Assert.Equal(1, PlayerPrefs.GetInt(GameManager.ShouldGamePlayBeRestoredBricksBreaker));

            // ReloadGamePlay starts a fresh game instead of restoring: the score is back to 25 and
            // a single row named with index 0 exists.
            Play.Do("click GameManager ReloadGamePlay", "wait 1.5");
            Assert.DoesNotContain("MainMenu", Play.ActiveRoots);
            Assert.Contains("currentScoreText \"25\"", Play.Screen);
            Assert.Single(Play.Named("RowPrefab(Clone) : 0"));
            Play.Do("click GameManager LobbyButtonClicked");
            // Returning to the lobby removes that row.
            Assert.Empty(Play.Named("RowPrefab(Clone) : 0"));
        }

        [Fact]
        public void Links_log_their_address_and_the_social_balls_show_in_the_shop()
        {
            Play.OpenGame();

            // Each link button's opened address is checked by its prefix in the log that Play.Do
            // returns.
            Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.games", Play.Do("click GameManager Share"));
            Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", Play.Do("click GameManager Rate"));
            Assert.Contains("Open URL: https://twitter.com/", Play.Do("click GameManager TelbetorTwitter"));
            Assert.Contains("Open URL: https://www.facebook.com/", Play.Do("click GameManager RensaRixFacebook"));
            // The second and third share balls start hidden; 1.1 seconds later the last click
            // leaves all three shown.
            Assert.False(Game.BallInShare[1].activeSelf || Game.BallInShare[2].activeSelf);
            Play.Do("wait 1.1", "click GameManager DoThisForTelbetorFacebook");
            Assert.True(Game.BallInShare[0].activeSelf && Game.BallInShare[1].activeSelf && Game.BallInShare[2].activeSelf);
        }
    }
}
