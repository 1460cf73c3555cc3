using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    /// <summary>
    /// One operation of a magic effect chain. CSMagicEffect.Init registers one shared instance per
    /// MOP name, and SCR_MagicEffect calls Do on each operation of the chain with the effect's
    /// GameObject when the animation event fires.
    /// </summary>
    internal abstract class CSDoMOP
    {
        public virtual void Do(GameObject MagicEffectObject)
        {
        }
    }
}
