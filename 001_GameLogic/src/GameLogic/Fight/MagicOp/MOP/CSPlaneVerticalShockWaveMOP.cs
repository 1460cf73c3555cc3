using UnityEngine;
using GameLogic.Fight.Sufferer;
using GameLogic.Config;
using GameLogic.Fight.Magic;
using GameLogic.Fight.Attacker;
namespace GameLogic.Fight.MagicOp.MOP
{
    /// <summary>
    /// The plane's shock wave, sent with the first bomb of each run: a vertical wave in the plane's
    /// own lane (its x), on the ground from z = 15 along Vector3.back like the other vertical waves. It deals the
    /// plane's ATK while the plane lives, and no light-move pause is played.
    /// </summary>
    class CSPlaneVerticalShockWaveMOP : CSFunctionMagicOp
    {
        public override void Do(CSBaseSufferer battler)
        {
            if (battler == null || battler.f_bIsDie)
            {
                return;
            }
            CSShockWaveMagicCfg cfg = CSShockWaveMagicCfg.GetData("英雄纵向冲击波");
            Vector3 vecPos = new Vector3(battler.f_position.x, 0, 15);

            new CSShockWaveMagic(battler as CSBaseAttacker, vecPos, Vector3.back, battler.f_enemyTeam, cfg, true, false);
        }
    }
}
