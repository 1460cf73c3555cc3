/*
 * Pulls the caster's own team through a black hole in two trips. Do places a black hole in front
 * of the enemy fort and marks each own character with an effect. A tick then moves every own
 * character toward that point and stops its AI, and a second tick starts the return. The return
 * places a new black hole beside the team's own fort and repeats the move with the phase flag
 * cleared. When that trip ends, every character's AI is resumed except the player team's SuperMan.
 * m_bIncome selects between the outward and return behaviour.
 */
using System.Collections.Generic;
using GameEngine.Tick;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameEngine.Pool;
using UnityEngine;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSGankMOP : CSFunctionMagicOp
    {
        private CSBaseSufferer m_battler;
        private List<CSBaseSufferer> m_lstFloorMembers;
        private List<CSBaseSufferer> m_lstSkyMembers;
        private List<CSBaseSufferer> m_lstUnderMembers;
        private GameObject m_goEffect;
        private CSTick m_tick;
        private CSTick m_tickEnd;
        private Vector3 m_vecFinalPos;
        //标记 魅惑技能释放时 是作用于   继续魅惑 还是解除魅惑
        private bool m_bIncome = false;
        public override void Do(CSBaseSufferer battler)
        {
            // A dead caster does nothing, so no ticks or effects are created.
            if (battler.f_bIsDie)
            {
                return;
            }

            m_bIncome = true;

            m_battler = battler;
            Vector3 vec3FortTopPos = battler.f_enemyTeam.f_vec3FortTopPos;

            // Takes the x position from the camera's front position for the caster's side.
            float dddd = battler.f_bIsPlayer ? SCR_BattleCameraMove.f_instance.f_fPlayerFrontPosX : SCR_BattleCameraMove.f_instance.f_fEnemyFrontPosX;
            vec3FortTopPos.y = 3.5f;
            // Example: an enemy fort top at (50, 7, 2) becomes (dddd, 3.5, 5).
            vec3FortTopPos.z = vec3FortTopPos.z + 3;
            vec3FortTopPos.x = dddd;
            m_vecFinalPos = vec3FortTopPos;

            // These are references to the team's lists, so members who join or leave before the
            // tick are reflected when it runs.
            m_lstFloorMembers = m_battler.f_ownTeam.f_lstFloorMembers;
            m_lstSkyMembers = m_battler.f_ownTeam.f_lstSkyMembers;
            m_lstUnderMembers = m_battler.f_ownTeam.f_lstUnderMembers;
            m_goEffect = CSEffectControler.CreateParticleEffect("BlackHole", vec3FortTopPos, 8, 1, false, null, new Quaternion());
            SetEffect(m_lstFloorMembers);
            SetEffect(m_lstSkyMembers);
            SetEffect(m_lstUnderMembers);

            // OnTick runs after 500 tick units and performs the first move.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 500);

            if (m_battler.f_bIsPlayer)
            {
                SCR_BattleCameraMove.f_instance.SetCarameFeeeze(vec3FortTopPos);
            }
        }

        private void OnTick()
        {
            SetCharacterPos(m_battler, m_lstFloorMembers);
            SetCharacterPos(m_battler, m_lstSkyMembers);
            SetCharacterPos(m_battler, m_lstUnderMembers);

            // The end tick is registered before this tick removes itself, so the chain continues
            // without a gap.
            m_tickEnd = CSBattleMgr.f_instance.RegisterTick(OnEndTick, 500);

            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }

        private void OnEndTick()
        {

            CSBattleMgr.f_instance.UnRegisterTick(m_tickEnd);
         

            SCR_BattleCameraMove.f_instance.ResumCarameState();

            CSPoolManager.Despawn(m_goEffect);


            // True only after the outward trip, so this branch sets up the return and the else
            // branch ends the skill.
            if (m_bIncome)
            {
                Vector3 vec3FortTopPos = m_battler.f_ownTeam.f_vec3FortTopPos;
                vec3FortTopPos.y = 3.5f;
                vec3FortTopPos.z = vec3FortTopPos.z + 3;
                if (m_battler.f_bIsPlayer)
                {
                   // Player casters return to own fort x + 10 and enemy casters to x − 10.
                   // Example: a fort at x 0 gives 10 or −10.
                   vec3FortTopPos.x= vec3FortTopPos.x + 10;
                }
                else
                {
                    vec3FortTopPos.x = vec3FortTopPos.x - 10;
                }
                m_vecFinalPos = vec3FortTopPos;
                m_goEffect = CSEffectControler.CreateParticleEffect("BlackHole", vec3FortTopPos, 8, 1, false, null, new Quaternion());

                // Reuses OnTick for the return trip. Because m_bIncome is cleared below before the
                // tick fires, that trip neither stops AI nor passes true to CSGankStopAIMOP.
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 500);

                if (m_battler.f_bIsPlayer)
                {
                    SCR_BattleCameraMove.f_instance.SetCarameFeeeze(vec3FortTopPos);
                }

                //魅惑状态跳得继续
                m_bIncome = false;
            }
            else
            {
                //解除魅惑状态下，角色重新位置
                ResetCharacterPos(m_battler, m_lstFloorMembers);
                ResetCharacterPos(m_battler, m_lstSkyMembers);
                ResetCharacterPos(m_battler, m_lstUnderMembers);
            }
        }

        private void SetCharacterPos(CSBaseSufferer battler, List<CSBaseSufferer> lstBaseSuffer)
        {
            for (int i = 0; i < lstBaseSuffer.Count; i++)
            {
                if (lstBaseSuffer[i] is CSCharacter)
                {
                    CSCharacter character = (CSCharacter) lstBaseSuffer[i];
                    // AI is stopped only on the outward trip. On the return trip the AI is already
                    // stopped.
                    if (m_bIncome)
                    {
                        character.StopAI();
                    }
                    character.DoActionState(EActionState.eAS_Stand01, false);
                    // Created for each character with the current target point and phase flag. The
                    // reference is not kept.
                    CSGankStopAIMOP blackHole = new CSGankStopAIMOP(character, battler, m_vecFinalPos, m_bIncome);
                }
            }
        }

        //恢复角色原来的AI
        private void ResetCharacterPos(CSBaseSufferer battler, List<CSBaseSufferer> lstBaseSuffer)
        {
            for(int i = 0; i < lstBaseSuffer.Count; i++)
            {
                if (lstBaseSuffer[i] is CSCharacter)
                {
                    CSCharacter character = (CSCharacter)lstBaseSuffer[i];
                    if (!m_bIncome)
                    {
                        // The skip is checked against the player team's SuperMan whichever side
                        // cast the skill.
                        Attacker.CSBaseAttacker superMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
                        if (superMan != null && superMan is CSCharacter && (CSCharacter)superMan == character)
                            continue;
                        character.ResumeAI(true);
                    }
                }
            }
        }

        //给每个部落成员特效
        private void SetEffect(List<CSBaseSufferer> lstBaseSuffer)
        {
            for (int i = 0; i < lstBaseSuffer.Count; i++)
            {
                if (lstBaseSuffer[i] is CSCharacter)
                {
                    CSCharacter character = (CSCharacter)lstBaseSuffer[i];
                    // The effect is scaled by each character's model scale from
                    // CSResSoldierScaleCfg, looked up by model name.
                    CSEffectControler.CreateParticleEffect("HuiChengUp", character.f_position, 5, CSResSoldierScaleCfg.GetData(character.f_sModelName).modelScale, false, null, new Quaternion());
                }
            }
        }
    }
}
