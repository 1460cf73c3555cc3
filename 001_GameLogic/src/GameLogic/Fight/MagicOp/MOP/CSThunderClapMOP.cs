/*
 * Keeps a static list of death positions shared by all instances. Do raises one skeleton soldier
 * at each recorded position and schedules a single tick, timed by the configured alive time. When
 * the tick fires it kills every soldier tracked from the latest cast.
 */
using System.Collections.Generic;
using GameEngine.Tick;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.Fight.MagicOp.MOP
{
    //落雷技能
    class CSThunderClapMOP:CSFunctionMagicOp
    {
        private static List<Vector3> ms_lstPos = new List<Vector3>();
        public static void RecordDiedPos(Vector3 pos)
        {
            ms_lstPos.Add(pos);
        }

        public static void RemoveDiePos(Vector3 pos)
        {
            // Removes only the first position with exactly equal components.
            ms_lstPos.Remove(pos);
        }
        private CSTick m_tick;

        public override void Do(Fight.Sufferer.CSBaseSufferer battler)
        {
            // Clearing drops soldiers from an earlier cast. If that cast's tick is still pending,
            // no new tick is registered, and the pending tick kills only this batch.
            m_lstCharacter.Clear();

            for (int i = 0; i < ms_lstPos.Count; i++)
            {
                CSCharacter character = CSBattleMgr.f_instance.RecruitSkeletonSoldiers("小狗", 1, ms_lstPos[i]);
                m_lstCharacter.Add(character);
            }
            int nAliveTime = CSSkillValueCfg.GetData("死亡复活骷髅兵存活时间").num;
            // Prevents a second tick from being registered while one is pending.
            if (m_tick == null)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, nAliveTime);
            }
        }

        private List<GameLogic.ConcretEntity.Character.CSCharacter> m_lstCharacter = new List<ConcretEntity.Character.CSCharacter>();

        
        private void OnTick()
        {
            for (int i = 0; i < m_lstCharacter.Count; i++)
            {
                m_lstCharacter[i].Death(Vector3.zero, m_lstCharacter[i].f_position, false, true, false, null);
            }
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }
    }
}
