namespace Games.Lobby
{
    /// <summary>
    /// The player's ranks, numbered from 0 up; the number indexes the inventory's level
    /// achievements. TALENTED is the highest.
    /// </summary>
    public enum ProfileLevel
    {
        BEGINNER,
        AMATEUR,
        SKILLED,
        TALENTED
    }
}
