namespace GameLogic.Config.MultiLevelMatEffect
{
    /// <summary>
    /// Levels start at 1; 0 is ForceInvalid, "not loaded yet".
    /// </summary>
    public enum EEffectComplexLevel
    {
        ForceInvalid = 0,
        eECL_Low = 1,  // 对于效果复杂度，高中低等级
        eECL_Middle = 2,
        eECL_High = 3,
    }

    /// <summary>
    /// Same 1 to 3 scale as EEffectComplexLevel, and 0 is likewise ForceInvalid.
    /// </summary>
    public enum EMaterialLevel
    {
        ForceInvalid = 0,
        eML_Low = 1, // 对于材质数据的复杂度，高中低等级
        eML_Middle = 2,
        eML_High = 3,
    }
}
