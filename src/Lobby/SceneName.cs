namespace Games.Lobby
{
    /// <summary>
    /// The scene each game starts from; the member's text is the scene's name in the build.
    /// </summary>
    public enum SceneName
    {
        HomeSceneKnifeHit,
        HomeHexaPuzzle,
        GameSceneDontFollowMe,
        HomeDunkFallBall,
        GameBlockBall,
        GameEndlessCarChase,
        PlayBricksBreaker,
        HomeRollTheBall
    }
}
