using GameLogic.Fight.Sufferer;

namespace GameLogic.Fight.MagicOp
{
    /// <summary>
    /// A skill operation that CSMagicOpMgr runs by skill name for the battler that casts it.
    /// </summary>
    internal abstract class CSFunctionMagicOp
    {
        public virtual void Do(CSBaseSufferer battler)
        {
        }
    }
}
