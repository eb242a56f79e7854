namespace Games.BricksBreaker
{
  using UnityEngine;
  using System;

  [System.Serializable]
  public class Game
  {
    public int numberOfRows;
    public int savedCurrentScore;
    public int savedHighScore;
    public int savedNumberOfCoins;
    public int savedNumberOfBalls;
    /// <summary>
    /// SavedRow mirrors one row's per-slot arrays in Row, so each array index is a slot position; type
    /// codes are 0 obstacle, 1 item and -1 empty.
    /// </summary>
    [System.Serializable]
    public class SavedRow
    {
      public int[] ObstaclesTypeOfObject;  //Holds the type of object(Obstacle or item)
      public int[] ObstaclesObject;   //Holds the number of objects present in the selected type of object
      public int[] IsObstacleActive;
      public int[] ValueOfObstacle;   //Holds the current value of the obstacle
      public int currentYPositionNumber;
    }
  }
}
