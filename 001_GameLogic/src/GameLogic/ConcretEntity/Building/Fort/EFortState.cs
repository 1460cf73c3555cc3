namespace GameLogic.ConcretEntity.Building.Fort
{
    /// <summary>
    /// Fort state (CSFort.f_uFortState, 1 to 4 from the base upgrades). Only a fort in the plain
    /// state 1 walks out to fight at the move level.
    /// </summary>
    enum EFortState
    {
        Idle = 1,
    }
}
