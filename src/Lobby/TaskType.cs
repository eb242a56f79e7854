namespace Games.Lobby
{
    /// <summary>
    /// What a rank's task checks: games played, a game's best score, or a game's levels completed.
    /// </summary>
    public enum TaskType
    {
        GamePlayed,
        HighScore,
        TotalLevelCompleted
    }
}
