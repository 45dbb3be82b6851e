namespace ValviTix.Leaderboard
{
    /// <summary>
    /// The period a board covers; formatted by name into the leaderboard service's URLs.
    /// </summary>
    public enum PeriodKind
    {
        AllTime
    }

    /// <summary>
    /// What a simple board ranks by; formatted by name into the leaderboard service's URLs.
    /// </summary>
    public enum SimpleRankKind
    {
        Score
    }

    public enum RankKind
    {
        Score
    }

    /// <summary>
    /// Uninitialized is the default.
    /// </summary>
    public enum ManagerState
    {
        Uninitialized,
        Initializing,
        Idle,
        PullingOnlineData
    }
}
