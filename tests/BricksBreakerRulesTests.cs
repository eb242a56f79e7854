/*
 * Checks the rules behind Bricks Breaker's brick display and row generation. RestoreRow writes a
 * one-row saved game straight into PlayerPrefs under the manager's row-data keys, then opens the
 * game and starts play so the row is rebuilt from those values; tests can thus pick exact brick
 * numbers and types. NewRows spawns rows through the manager's initial-position method and returns
 * only the new ones, so item placement can be checked against the score set just before.
 */
using System.Linq;
using Games.BricksBreaker;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules Bricks Breaker's jobs rest on: brick colours and numbers, and where items go.</summary>
    public class BricksBreakerRulesTests
    {
        private static GameManager Game => Play.Game;

        /// <summary>Saves one row of bricks with these numbers, as the game saves itself, and restores it in a new game.</summary>
        private static Row[] RestoreRow(int[] numbers, Row.RowType type = Row.RowType.Square)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(GameManager.ShouldGamePlayBeRestoredBricksBreaker, 1);
            PlayerPrefs.SetInt(GameManager.SavedNumberOfBallsBricksBreaker, 25);
            PlayerPrefs.SetInt(GameManager.SavedCurrentScoreBricksBreaker, 25);
            // Each of row 0's seven slots is marked active and given its number; each key joins
            // the row-data prefix, the row index 0, the field name and the slot index.
            for (int j = 0; j < 7; j++)
            {
                PlayerPrefs.SetInt(GameManager.RowDataBricksBreaker + "0IsObstacleActive" + j, 1);
                PlayerPrefs.SetInt(GameManager.RowDataBricksBreaker + "0ValueOfObstacle" + j, numbers[j]);
            }
            Play.OpenGame(keepPlayerPrefs: true);
            // The brick type is set on the row prefab's first template object before play starts,
            // so the restored bricks are built after the change.
            Game.RowPrefab.GetComponent<Row>().ObjectsInRow[0].GetComponent<Row>().type = type;
            Play.Do("click GameManager StartGamePlay", "wait 2.5");
            // Only the first seven objects of the restored row are taken, one per slot, as their
            // Row components.
            return Game.InstantiatedRowPrefabs[0].GetComponent<Row>().InstantiatedObjectsInRow.Take(7).Select(go => go.GetComponent<Row>()).ToArray();
        }

        [Fact]
        public void A_brick_s_colour_follows_the_tier_of_its_number()
        {
            int[] numbers = { 5, 6, 13, 31, 49, 50, 71 };
            // Each number is paired with its expected index into StartColors: for example, 13 uses
            // colour 0, 31 and 49 share colour 1, and 50 uses colour 2.
            int[] tiers = { 4, 3, 0, 1, 1, 2, 5 };

            Row[] bricks = RestoreRow(numbers);

            for (int j = 0; j < 7; j++)
            {
                Assert.Equal(numbers[j].ToString(), bricks[j].NumberText.text);
                Assert.Equal(Game.StartColors[tiers[j]], bricks[j].Obstacle.color);
            }
        }

        [Theory]
        [InlineData(Row.RowType.Square, "5", "12")]
        [InlineData(Row.RowType.TriUpRight, "5 ", "12")]
        [InlineData(Row.RowType.TriUpLeft, "  5", " 12")]
        public void A_triangle_brick_pads_its_number_on_the_side_it_faces(Row.RowType type, string one, string two)
        {
            // Numbers alternate 5 and 12, so slots 0 and 1 give a one-digit and a two-digit case.
            // TriUpRight pads after the number, TriUpLeft before it, and Square not at all.
            Row[] bricks = RestoreRow(new[] { 5, 12, 5, 12, 5, 12, 5 }, type);

            Assert.Equal(one, bricks[0].NumberText.text);
            Assert.Equal(two, bricks[1].NumberText.text);
        }

        private static Row[] NewRows(int count)
        {
            // New rows fill the first empty entries of InstantiatedRowPrefabs, so the first null
            // index marks where they start.
            int first = System.Array.FindIndex(Game.InstantiatedRowPrefabs, go => go == null);
            for (int i = 0; i < count; i++) Game.InstantiateAtInitialPosition();
            return Game.InstantiatedRowPrefabs.Skip(first).Take(count).Select(go => go.GetComponent<Row>()).ToArray();
        }

        [Fact]
        public void Items_take_only_gaps_each_row_s_middle_items_differ_and_the_first_item_needs_a_score_ahead_of_the_balls()
        {
            Play.NewGame();
            // A score of 30 is ahead of the 25 balls, while 25 is level with them.
            Game.currentScore = 30;
            Row[] ahead = NewRows(4);
            Game.currentScore = 25;
            Row[] level = NewRows(4);

            foreach (Row row in ahead.Concat(level))
            {
                int[] itemSlots = Enumerable.Range(0, 7).Where(i => row.TypeOfObjectInRow[i].TypeOfObject == 1).ToArray();
                foreach (int i in itemSlots)
                {
                    Break item = row.InstantiatedObjectsInRow[i].GetComponent<Break>();
                    Assert.Equal(i, item.myIndexInParent);
                    Assert.Equal(row.Positions[i].transform.position, item.transform.position);
                    Assert.Equal(1, row.IsObstacleActive[i]);
                }
                // Item indices strictly between the first and last entries of Items count as
                // middle items, and none may repeat within one row.
                int[] middle = itemSlots.Select(i => row.TypeOfObjectInRow[i].Object).Where(o => o > 0 && o < row.Items.Length - 1).ToArray();
                Assert.Equal(middle.Length, middle.Distinct().Count());
                // Every slot that holds no item holds a brick, so a row with two items has 7 - 2 =
                // 5 bricks.
                Assert.Equal(7 - itemSlots.Length, Enumerable.Range(0, 7).Count(i => row.InstantiatedObjectsInRow[i].GetComponent<Row>() != null));
            }
            // Item 0 must appear in some row made while the score is ahead; rows made level
            // contain neither item 0 nor the last item.
            Assert.Contains(ahead, row => row.TypeOfObjectInRow.Any(o => o.TypeOfObject == 1 && o.Object == 0));
            Assert.DoesNotContain(level, row => row.TypeOfObjectInRow.Any(o => o.TypeOfObject == 1 && (o.Object == 0 || o.Object == row.Items.Length - 1)));
        }
    }
}
