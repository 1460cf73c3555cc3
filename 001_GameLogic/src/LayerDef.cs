/// <summary>
/// Unity layers the code sets by number. 13 is the layer the NGUI camera of the fight UI culls,
/// where the picture-in-picture sword-light particles go (SCR_PlayPIP sets the same 13).
/// </summary>
public enum LayerDef
{
    eLayer_RemoveFightUIShowEffect = 13,
}
