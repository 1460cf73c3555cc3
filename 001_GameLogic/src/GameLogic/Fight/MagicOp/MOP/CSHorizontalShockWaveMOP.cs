/*
 * Fires a timed series of shock waves for one battler. Do reads the wave count from config. For
 * each wave it picks a random Z offset and places a targeting effect along the fort direction,
 * each one a configured spacing farther out. It fires the first wave at once, then registers
 * OnTick. OnTick fires one more wave per tick from the stored arrays and unregisters itself once
 * the counter reaches the count.
 */
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Fight.Magic;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.UI.Demo2Scene.Fort;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace GameLogic.Fight.MagicOp.MOP
{
    class CSHorizontalShockWaveMOP : CSFunctionMagicOp
    {
        private int m_uNum = 5;

        private CSBaseSufferer m_battler;
        private CSTick m_tick;
        private GameObject[] m_arrEffect;
        private int m_uCount = 0;
        private float[] m_arrEndPosZ;

        public override void Do(CSBaseSufferer battler)
        {
            m_uNum = CSSkillValueCfg.GetData("横向冲击波发射个数").num;
            m_battler = battler;
            m_uCount = 0;

            m_arrEndPosZ = new float[m_uNum];
            var stShockWaveMagicCfg = CSShockWaveMagicCfg.GetData("英雄横向冲击波");
            m_arrEffect = new GameObject[m_uNum];

            Vector3 vecDir = m_battler.f_ownTeam.f_fort.f_vecFortDir;
            for (int i = 0; i < m_uNum; ++i)
            {
                // Example: with range 10 and spacing 2, five waves are placed at 10, 12, 14, 16
                // and 18 along the fort direction.
                var fRange = stShockWaveMagicCfg.range + i * CSSkillValueCfg.GetData("横向冲击波间隔距离").num;
                // This is the integer overload of Random.Range, so the offset is a whole number
                // from -3 to 2. The same value is later handed to the wave.
                m_arrEndPosZ[i] = UnityEngine.Random.Range(-3, 3);
                m_arrEffect[i] = CSPrefabMgr.CreateGameObject("ZhunXin");
                Vector3 vPos = battler.f_position + vecDir * fRange;
                vPos = new Vector3(vPos.x, 0, vPos.z + m_arrEndPosZ[i]);
                m_arrEffect[i].transform.position =
                    CSBattleMgr.f_instance.GetFloorHeight(vPos);
            }

            OnTick();
            // If an earlier cast's tick is still registered, it is kept. It then carries on with
            // the counter and arrays just reset above.
            if (m_tick == null)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 50);
            }
        }

        void OnTick()
        {
            // With a count of 5, Do fires wave 0 and the ticks fire waves 1 to 4. The fifth tick
            // reaches this branch and stops the timer.
            if (m_uCount >= m_uNum)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
                return;
            }

            var stShockWaveMagicCfg = CSShockWaveMagicCfg.GetData("英雄横向冲击波");

            if (m_battler == null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
                return;
            }

            Vector3 vecDir = m_battler.f_ownTeam.f_fort.f_vecFortDir;

            // The created magic is not stored here. Everything it needs, including the wave index,
            // goes into its constructor.
            new CSHorizontalShockWaveMagic(m_battler.f_bIsPlayer, m_battler.f_position, vecDir, m_arrEndPosZ[m_uCount], m_arrEffect[m_uCount], m_battler.f_enemyTeam, stShockWaveMagicCfg, m_uCount);

            m_uCount++;
        }
    }
}
