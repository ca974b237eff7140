namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Callback for a match update.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
