namespace GameLogic.Config.MultiLevelMatEffect
{
    /// <summary>
    /// Starts at 1, so the default value 0 matches no level.
    /// </summary>
    public enum EEffectComplexLevel
    {
        eECL_Low = 1,  // 对于效果复杂度，高中低等级
        eECL_Middle = 2,
        eECL_High = 3,
    }

    /// <summary>
    /// Same 1 to 3 scale as EEffectComplexLevel, and 0 is likewise undefined.
    /// </summary>
    public enum EMaterialLevel
    {
        eML_Low = 1, // 对于材质数据的复杂度，高中低等级
        eML_Middle = 2,
        eML_High = 3,
    }
}
