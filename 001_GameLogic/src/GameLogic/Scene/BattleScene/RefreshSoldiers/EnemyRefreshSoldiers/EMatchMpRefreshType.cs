namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    /// <summary>
    /// Refresh type column (关卡类型) of MatchMpRefreshSoliderCfg: 1 is the plain refresh, 2 the
    /// planned waves.
    /// </summary>
    enum EMatchMpRefreshType
    {
        REFRESH_WAVE = 2,
    }
}
