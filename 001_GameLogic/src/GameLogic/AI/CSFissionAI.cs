/*
 * On death, splits an attacker into fission soldiers and launches them in arcs, one jump at a
 * time. DeathImplact asks the battle manager for three soldiers and wraps them in a
 * CSArcMoveMagic. It then schedules the first OnTick after the configured 裂变停留时间 delay. Each
 * OnTick stops the tick and the arc update once the last soldier has left its team's floor
 * members. Otherwise it fires a jump when the previous one has ended, and reschedules itself 500
 * later while more than one soldier exists.
 */
using System;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Config;
using GameLogic.Fight.Magic;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.Tick;

namespace GameLogic.AI
{
    /// <summary>
    /// 裂变AI
    /// </summary>
    class CSFissionAI : CSBaseAttackerAI
    {
        public CSFissionAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_character = attacker as CSCharacter;
            m_character.f_bIsImmediately = false;
            m_nTime = CSBattleValueCfg.GetData("裂变停留时间").num;
        }

        public override void DeathImplact(UnityEngine.Vector3 MoveDis)
        {
            m_lstFissionChar = CSBattleMgr.f_instance.RecruitFissionSoldiers(m_sSoliderName, 3, m_character.f_position, m_character.f_bIsPlayer, true);
            // When no soldiers spawned, no arc move or tick is created, which keeps OnTick from
            // ever indexing an empty list.
            if (m_lstFissionChar.Count == 0)
            {
                return;
            }
            m_arcMove = new CSArcMoveMagic(m_lstFissionChar, m_character);

            if (m_tick == null)
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, m_nTime);
        }

        private void OnTick()
        {
            m_nCount = m_lstFissionChar.Count - 1;

            if (!m_character.f_ownTeam.f_lstFloorMembers.Contains(m_lstFissionChar[m_nCount]))
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;

                CSUpdateMgr.UnRegisterUpdate(m_arcMove);
                return;
            }
            // Worked example: radius 0.5 and 3 soldiers give lenth 3, width -2 (m_nCount 2), vx 1
            // and a -4.
            float lenth = m_lstFissionChar[m_nCount].f_fRvoRadius * 2 * m_lstFissionChar.Count;
            float width = -m_lstFissionChar[m_nCount].f_fRvoRadius * 2 * m_nCount;

            float ty = 3;
            float vx = lenth / ty;
            float a = ((float)width * 2) / (vx * vx);

            if (m_nCount >= 0)
            {
                if (m_arcMove.IsEndJump())
                {
                    m_arcMove.DoJump(vx, ty, a);
                }
            }
            // Each tick replaces itself. m_nCount is recomputed from the unchanged list, so with
            // two or more soldiers the tick keeps returning every 500 until the floor-member check
            // above stops it.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
            if (m_nCount > 0)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 500);
            }
        }

        /// <summary>
        /// 裂变出的士兵
        /// </summary>
        private List<CSCharacter> m_lstFissionChar = new List<CSCharacter>();

        private CSCharacter m_character;

        int m_nCount;

        private CSTick m_tick;

        private int m_nTime;

        private CSArcMoveMagic m_arcMove;
    }
}
