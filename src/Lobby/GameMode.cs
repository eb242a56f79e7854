namespace Games.Lobby
{
    /// <summary>
    /// The games the lobby starts. The member's name is the analytics event name and, in the
    /// statistics, the game's gameName.
    /// </summary>
    public enum GameMode
    {
        None,
        KnifeHit,
        HexaPuzzle,
        DontFollowMe,
        DunkFallBall,
        BlockBall,
        EndlessCarChase,
        BricksBreaker,
        RollTheBall
    }
}
