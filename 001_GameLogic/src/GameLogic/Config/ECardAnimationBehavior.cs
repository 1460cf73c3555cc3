namespace GameLogic.Config
{
    /// <summary>
    /// Segments of the salvage race (DrawCardMoveCfg Speed1..Speed9) after which a project's
    /// arrival time is kept: a winner needs 7, 8 or 9 segments.
    /// </summary>
    public enum ECardAnimationBehavior
    {
        Seven = 7,
        Eight = 8,
        Nine = 9,
    }
}
