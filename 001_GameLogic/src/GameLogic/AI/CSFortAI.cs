/*
 * Drives a fort building's attacks and movement. Below the defence-open level the fort does
 * nothing, except for one model on one named field and models matching a name fragment on fields
 * matching an id fragment. During rest time, or when no target is found, an idle fort at or above
 * the move-open level stops and stands. A target within attack range plus both radii is attacked.
 * Otherwise an idle fort that may move walks toward it, and any other fort stands.
 */
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Fight.Attacker;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;


namespace GameLogic.AI
{
    class CSFortAI : CSBaseAttackerAI
    {
        CSFort m_fort;
        /// <summary>
        /// State copied from the fort once in the constructor; later changes on the fort are not
        /// seen here.
        /// </summary>
        int m_uFortState = 1;

        float m_fOpenDefenceLevel = 0;
        float m_fOpenMoveLevel = 0;

        public CSFortAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_fort = attacker as CSFort;
            Dictionary<string, string> dicUserFinalData = SCR_AccountDataMgr.f_dicUserFinalOwn;

            m_uFortState = m_fort.f_uFortState;
 
            m_fOpenDefenceLevel = CSBattleValueCfg.GetData("基地防御塔开启等级").num;
            m_fOpenMoveLevel = CSBattleValueCfg.GetData("基地出战开启等级").num;

        }

        public override void OnUpdate()
        {
            string sFieldID = CSSceneMgr.f_sCurFieldId;

            // The empty branch lets matching forts continue past the level check, while every
            // other low-level fort returns.
            if (m_fort.f_fFortLevel < m_fOpenDefenceLevel)
            {
                if (sFieldID == "FightThreeHeadsDragon")
                {
                    if (m_fort.f_sModelName != "三头蛇")
                    {
                        return;
                    }
                }
                else if (sFieldID.Contains("NewGamingType") && m_fort.f_sModelName.Contains("岩浆三头蛇基地"))
                {
                }
                else
                {
                    return;
                }
            }

            if (CSBattleMgr.f_instance.f_bIsRestTime)
            {
                if (m_uFortState == (int)EFortState.Idle && m_fort.f_fFortLevel >= m_fOpenMoveLevel)
                {
                    m_fort.DoStopMove();
                    m_fort.PlayAniByName("站立");
                }
                return;
            }
  
            CSCheckTarget.CheckAttackTarget(m_attacker, CheckTarget);

            if (m_target == null)
            {
                if (m_uFortState == (int)EFortState.Idle && m_fort.f_fFortLevel >= m_fOpenMoveLevel)
                {
                    m_fort.DoStopMove();
                    m_fort.PlayAniByName("站立");
                }

                return;
            }

            float fDistance = m_target.GetBattleDistance(m_attacker.f_position, 0f);

            // Example: attack range 5, target radius 1, fort radius 2 means the fort attacks when
            // closer than 8.
            if (fDistance < m_attacker.attackRange + m_target.f_fRadius + m_attacker.f_fRadius)
            {
                // Only idle forts are stopped before attacking.
                if (m_uFortState == (int)EFortState.Idle)
                {
                    m_fort.DoStopMove();
                }

                m_fort.Attack();

                return;
            }

            if (m_uFortState == (int)EFortState.Idle && m_fort.f_fFortLevel >= m_fOpenMoveLevel)
            {
                m_fort.SetMoveBattlerTarget(m_target);
                m_fort.DoResumeMove();
                m_fort.PlayAniByName("走");
            }
            else
            {
                m_fort.PlayAniByName("站立");
            }

        }

    }
}
