/// <summary>
/// What a hero is picked for on the select-hero screen: the battle line-up or a buddy.
/// SCR_SelectHeroMgr starts on Hero (0).
/// </summary>
public enum EBattleType
{
    Hero = 0,
    Buddy = 1,
}
