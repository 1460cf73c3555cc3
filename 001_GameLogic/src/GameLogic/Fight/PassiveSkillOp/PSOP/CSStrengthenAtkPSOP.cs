/*
 * Implements a passive that doubles a hero's attack for about ten seconds. Do returns early unless
 * the enemy team has members of the given type; otherwise it creates a CSStrengthenAtkPassiveSkill
 * and marks the op busy. That object applies the buff and attaches an effect to the model. It then
 * counts time on each update until it removes both and clears the busy flag through the op.
 */
using System;
using GameLogic.Config.PassiveSkill;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.TimeMgr;
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using UnityEngine;

namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSStrengthenAtkPSOP : CSFunctionPassiveSkillOp
    {
        private CSBaseSufferer m_battler;
        /// <summary>
        /// Busy flag; set by Do and cleared by the buff object when the buff expires.
        /// </summary>
        private bool m_bIsSkilling = false;
        public override void Do(CSBaseSufferer battler)
        {
            //没有地面士兵时不发动
            if (battler.f_enemyTeam.GetMemberCountByType("地面") == 0)
            {
                return;
            }

            m_battler = battler;

            // The object is not kept in a field; it runs through its own registration with the
            // update manager.
            CSStrengthenAtkPassiveSkill csStrengthenHPPassiveSkill = new CSStrengthenAtkPassiveSkill(m_battler, this);
            m_bIsSkilling = true;
        }

        public override void DoPress(string sHeroName)
        {
        }

        public override void DoPutup()
        {
        }

        public override bool f_bIsSkilling
        {
            set 
            { 
                m_bIsSkilling = value;
            }
            get 
            {
                return m_bIsSkilling;
            }
        }
    }

    class CSStrengthenAtkPassiveSkill : IUpdateObserver
    {
        private CSTimeCheckPoint m_timeCheckPoint;
        private float m_fTimes;
        /// <summary>
        /// Holds the attack from before doubling. Subtracting it at expiry undoes the doubling and
        /// keeps any other change made to ATK in the meantime. For example, 50 doubles to 100, and
        /// 100 minus 50 gives 50.
        /// </summary>
        private float m_fOldAtk;
        private CSBaseSufferer m_battler;
        private GameObject m_goFx;

        private CSFunctionPassiveSkillOp m_csPassiveSkillOp;

        public CSStrengthenAtkPassiveSkill(CSBaseSufferer battler, CSFunctionPassiveSkillOp passiveSkillOp)
        {
            m_battler = battler;
            m_csPassiveSkillOp = passiveSkillOp;

            CSCharacter character = battler as CSCharacter;
            // Only a CSCharacter gets the buff, timer, update registration and effect; for any
            // other battler the constructor does nothing.
            if (character != null)
            {
                m_fTimes = 0;
                m_fOldAtk = character.ATK;
                character.ATK = character.ATK * 2;
                CSUpdateMgr.RegisterUpdate(this);
                m_timeCheckPoint = new CSTimeCheckPoint();
                m_timeCheckPoint.SetCheckPoint();

                m_goFx = CSPrefabMgr.CreateGameObject("PressiveSkillFx");
                m_goFx.transform.parent = character.f_goRVOModel.transform;
                m_goFx.transform.localPosition = Vector3.zero;
                m_goFx.transform.localScale = Vector3.one;
            }
        }

        public void OnUpdate()
        {
            CSCharacter character = m_battler as CSCharacter;
            if (character != null && !character.f_bIsDie)
            {
                if (m_fTimes >= 10)
                {
                    m_fTimes = 0;
                    character.ATK -= m_fOldAtk;
                    if (m_goFx != null)
                    {
                        UnityEngine.Object.Destroy(m_goFx);
                    }
                    CSUpdateMgr.UnRegisterUpdate(this);
                    m_csPassiveSkillOp.f_bIsSkilling = false;
                    return;
                }
                m_fTimes += m_timeCheckPoint.GetElapse();
                m_timeCheckPoint.SetCheckPoint();
            }
            else if (character.f_bIsDie)
            {
                m_fTimes = 0;
                CSUpdateMgr.UnRegisterUpdate(this);
                if (m_goFx != null)
                {
                    UnityEngine.Object.Destroy(m_goFx);
                }
            }
        }
    }
}
