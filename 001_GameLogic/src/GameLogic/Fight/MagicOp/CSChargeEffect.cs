/*
 * Each effect trigger runs a new, independent CSChargeMOP charge.
 */
namespace GameLogic.Fight.MagicOp
{
    internal class CSChargeEffect : CSDoMOP
    {
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            new CSChargeMOP().Do(MagicEffectObject);
        }
    }
}
