/*
 * Runs a two-leg team teleport passive skill. Do records the battler and the detail config, and
 * DoSKill switches the super state off and spawns an effect at a point in front of the enemy fort.
 * It also puts a rising effect on every own-team character and registers a 500 tick, whose OnTick
 * hands every member of the three own-team lists to CSGankStopAIMOP toward that point. A 600 tick
 * later, OnEndTick removes the effect and, while m_bIncome is still true, repeats the sequence
 * toward a point ten units in front of the own fort and clears the flag. On the second end tick it
 * resumes AI and, unless another passive skill is releasing, restores the super state.
 */
using System.Collections.Generic;
using GameEngine.Tick;
using GameEngine.Pool;
using GameLogic.Common.Audio;
using GameLogic.Scene.BattleScene;
using GameLogic.Fight.Sufferer;
using UnityEngine;
using GameLogic.Config.PassiveSkill;
using GameLogic.ConcretEntity.Character;
using GameLogic.SuperMan;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Fight.MagicOp.MOP;


namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSPassiveGankPSOP:CSFunctionPassiveSkillOp
    {
        CSBaseSufferer m_battler;

        
        List<CSBaseSufferer> m_lstFloorMembers;
        List<CSBaseSufferer> m_lstSkyMembers;
        List<CSBaseSufferer> m_lstUnderMembers;
        GameObject          m_goEffect;

        CSTick m_tick;
        CSTick m_tickEnd;

        /// <summary>
        /// Destination handed to each CSGankStopAIMOP: the enemy-side point on the first leg, the
        /// own-fort point on the second.
        /// </summary>
        Vector3 m_vecFinalPos;            //目标位置


        /// <summary>
        /// True for the outbound leg; decides which branch OnEndTick takes and whether
        /// SetCharacterPos stops AI.
        /// </summary>
        bool m_bIncome;                                            //收兵标记
        CSHeroPassiveSkillDetailCfg m_detailCfg;
        bool m_bIsSkilling = false;
        public override void Do(CSBaseSufferer battler)
        {            
            // A dead battler does nothing; no state is changed and no ticks are registered.
            if (battler.f_bIsDie)
                return;

            m_bIncome = true;

            m_battler = battler;
            
            m_detailCfg = CSHeroPassiveSkillDetailCfg.GetData("英雄被动回城");
            DoSKill();
            
        }


        private void DoSKill()
        {
            // Super state is switched off with all flags false for the whole skill; OnEndTick
            // restores it with (true, true, false).
            CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);

            m_bIsSkilling = true;
            CSSuperMan.ms_Instance.f_bIsEndSkill = false;

            Vector3 finalPosition = m_battler.f_enemyTeam.f_vec3FortTopPos;

            // x comes from the camera's front position for the battler's side rather than the
            // fort; y and z are fixed offsets from the fort top.
            float fPosX = m_battler.f_bIsPlayer ? SCR_BattleCameraMove.f_instance.f_fPlayerFrontPosX : SCR_BattleCameraMove.f_instance.f_fEnemyFrontPosX;

            finalPosition.y = 3.5f;
            finalPosition.z += 3.0f;
            finalPosition.x = fPosX;

            m_vecFinalPos = finalPosition;

            m_lstFloorMembers = m_battler.f_ownTeam.f_lstFloorMembers;
            m_lstSkyMembers = m_battler.f_ownTeam.f_lstSkyMembers;
            m_lstUnderMembers = m_battler.f_ownTeam.f_lstUnderMembers;

            string sName = m_detailCfg.f_sPrafabName;

            CSAudioMgr.PlaySound("技能特效");

            m_goEffect = CSEffectControler.CreateParticleEffect(sName, finalPosition);

            SetEffect(m_lstFloorMembers);
            SetEffect(m_lstSkyMembers);
            SetEffect(m_lstUnderMembers);

            // OnTick unregisters itself, so each registration fires only once per leg.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 500);

			if(m_battler.f_bIsPlayer)
			{
            	// Only the player's side freezes the camera on the destination; OnEndTick resumes
            	// it.
            	SCR_BattleCameraMove.f_instance.SetCarameFeeeze(finalPosition);			
			}
			
        }


        public override void DoPress(string sHeroName)
        {
        }
        public override void DoPutup()
        {
        }


        void OnTick()
        {
            SetCharacterPos(m_battler, m_lstFloorMembers);            
            SetCharacterPos(m_battler, m_lstSkyMembers);
            SetCharacterPos(m_battler, m_lstUnderMembers);

            // The end tick is registered before the current tick is removed, chaining OnTick into
            // OnEndTick 600 later.
            m_tickEnd = CSBattleMgr.f_instance.RegisterTick(OnEndTick, 600);
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }

        

        void OnEndTick()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickEnd);

			SCR_BattleCameraMove.f_instance.ResumCarameState();

            CSPoolManager.Despawn(m_goEffect);

            // First pass: set up the return leg instead of finishing.
            if (m_bIncome)
            {
                Vector3 finalPosition = m_battler.f_ownTeam.f_vec3FortTopPos;

                finalPosition.y = 3.5f;
                finalPosition.z += 3.0f;

                // Example: own fort top x = 0 gives x = 10 for the player and x = -10 for the
                // enemy.
                if (m_battler.f_bIsPlayer)
                {
                    finalPosition.x += 10;
                }
                else
                {
                    finalPosition.x -= 10;
                }

                m_vecFinalPos = finalPosition;

                // Same config key as in Do, read again here rather than through m_detailCfg.
                string sName = CSHeroPassiveSkillDetailCfg.GetData("英雄被动回城").f_sPrafabName;


                m_goEffect = CSEffectControler.CreateParticleEffect(sName, finalPosition);             

                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 600);

				if(m_battler.f_bIsPlayer)
				{
					SCR_BattleCameraMove.f_instance.SetCarameFeeeze(finalPosition);					
				}
				
                // Cleared after the return tick is registered, so the coming OnTick and OnEndTick
                // run the return leg and then the finishing branch.
                m_bIncome = false;

            }
            else
            {
                ResetCharacterPos(m_battler, m_lstFloorMembers);                
                ResetCharacterPos(m_battler, m_lstSkyMembers);
                ResetCharacterPos(m_battler, m_lstUnderMembers);

                // When the player team has no super man, m_bIsSkilling stays true and the super
                // state is not restored here.
                if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null)
                {                  
                    m_bIsSkilling = false;
                    // If the manager reports a skill still releasing, the super state is left as
                    // it is.
                    bool bIsRelease = CSHeroPassiveSkillOpMgr.IsReleaseSkill();

                    if (bIsRelease == false)
                    {
                        CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);

                        CSSuperMan.ms_Instance.f_bIsEndSkill = true;

                        CSSuperMan.ms_Instance.Clear();
                    }
                }
            }
        }

        void SetCharacterPos(CSBaseSufferer battler, List<CSBaseSufferer> lstBaseSuffer)
        {
            for (int i = 0; i < lstBaseSuffer.Count; i++)
            {
                CSBaseSufferer suffer = lstBaseSuffer[i];
                CSCharacter cha = suffer as CSCharacter;
                if (cha != null)
                {
                    // AI is stopped only on the outbound leg; it stays stopped through the return
                    // leg until ResetCharacterPos.
                    if (m_bIncome)
                    {
                        cha.StopAI();
                    }
                    cha.DoActionState(EActionState.eAS_Stand01, false);
                    // Constructed only for its effect on the character; the instance is not kept.
                    new CSGankStopAIMOP(cha, battler, m_vecFinalPos, m_bIncome);


                }
            }
        }
        void ResetCharacterPos(CSBaseSufferer battler, List<CSBaseSufferer> lstBaseSuffer)
        {
            for (int i = 0; i < lstBaseSuffer.Count; i++)
            {
                CSBaseSufferer suffer = lstBaseSuffer[i];
                CSCharacter cha = suffer as CSCharacter;
                if (cha != null)
                {
                    if (!m_bIncome)
                    {
                        // The player team's super man is excluded from AI resumption; every other
                        // character in the lists is resumed.
                        if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter != cha)
                        {
                            cha.ResumeAI(true);
                        }
                    }			
                }
            }
        }

        void SetEffect(List<CSBaseSufferer> lstBaseSuffer)
        {
            for (int i = 0; i < lstBaseSuffer.Count; i++)
            {
                CSBaseSufferer suffer = lstBaseSuffer[i];
                CSCharacter cha = suffer as CSCharacter;
                if (cha != null)
                {
                    // Scale comes from the soldier scale config looked up by the character's model
                    // name.
                    CSEffectControler.CreateParticleEffect("HuiChengUp", cha.f_position, 5.0f, CSResSoldierScaleCfg.GetData(cha.f_sModelName).modelScale);		
                     

                }
            }
        }

        public override bool f_bIsSkilling
        {
            get
            {
                return m_bIsSkilling;
            }
            set
            {
                m_bIsSkilling = value;
            }
        }
    }
}
