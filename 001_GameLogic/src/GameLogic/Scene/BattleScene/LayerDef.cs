namespace GameLogic.Scene.BattleScene
{
    /// <summary>
    /// Layers that the code sets by number.
    /// </summary>
    enum LayerDef
    {
        /// <summary>
        /// Culled by the NGUI camera: the blade particles of the skill picture-in-picture go here,
        /// as SCR_PlayPIP does.
        /// </summary>
        eLayer_RemoveFightUIShowEffect = 13,
    }
}
