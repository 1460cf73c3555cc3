/*
 * Spawns the "Boss纵向冲击波" shock wave from config at a point 6 units below the boss's x position, at
 * a fixed height of 0 and z of 15. The wave travels along Vector3.back toward the boss's enemy
 * team. If the battler is not a CSBaseAttacker, the `as` cast passes null.
 */
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.Fight.Magic;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSBossVerticalShockWaveMOP:CSFunctionMagicOp
    {
        private CSBaseSufferer m_battler=null;

        public override void Do(CSBaseSufferer battler)
        {
            m_battler = battler;
            CSShockWaveMagicCfg cfg = CSShockWaveMagicCfg.GetData("Boss纵向冲击波");
            Vector3 BossPos = battler.f_position;
            Vector3 VecPos = new Vector3(BossPos.x - 6, 0, 15);

            // The constructed shock wave is not kept.
            new CSShockWaveMagic(battler as Attacker.CSBaseAttacker, VecPos, Vector3.back, battler.f_enemyTeam, cfg, false, false);
        }
    }
}
