/*
 * Speeds up one team in battle: DoBuff scales every character's move speed and attack cooldown by
 * two battle config ratios, and also stores the ratios on the team. SetBuffInfo must run before
 * DoBuff, because it chooses the team.
 */
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Fight.Sufferer;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;

namespace GameLogic.Buff
{
    class CSSpeedBuff : CSBuff
    {
        private GameLogic.Scene.BattleScene.CSTeam m_team;

        /// <summary>
        /// Only decides which side the fight prompt is shown for; the team is chosen separately
        /// from the buff name.
        /// </summary>
        private bool m_bIsPlayer = false;

        protected override void SetBuffInfo(string sBuffName)
        {
            base.SetBuffInfo(sBuffName);
            // The buff name "加速" targets the player team; any other name targets the enemy team.
            if (sBuffName == "加速") {
                m_team = CSBattleMgr.f_instance.f_playerTeam;
            } else {
                m_team = CSBattleMgr.f_instance.f_enemyTeam;
            }
        }

        public CSSpeedBuff(bool bIsPlayer)
        {
            m_bIsPlayer = bIsPlayer;
        }

        public void SetSoldierSpeed()
        {
            CSDll2Unity.CreateFightPrompt(m_bIsPlayer, "加速", "");
            DoBuff();
        }

        protected override void DoBuff()
        {
            // Clears the team's flag so that the same team is not offered another speed buff.
            m_team.f_bCanAddSpeedBuff = false;
            List<CSBaseSufferer> floorSufferers = m_team.f_lstFloorMembers;
            List<CSBaseSufferer> skySufferers = m_team.f_lstSkyMembers;

            for (int i = 0; i < floorSufferers.Count; ++i) {
                // Members that are not CSCharacter are skipped.
                CSCharacter character = floorSufferers[i] as CSCharacter;
                if (character != null) {
                    character.SetMoveSpeedScale(GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动速度提升比例").f_fNum);
                    character.SetAttackCDScale(GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动攻击提升比例").f_fNum);
                }
            }
            for (int i = 0; i < skySufferers.Count; ++i) {
                CSCharacter character = skySufferers[i] as CSCharacter;
                if (character != null) {
                    character.SetMoveSpeedScale(GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动速度提升比例").f_fNum);
                    character.SetAttackCDScale(GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动攻击提升比例").f_fNum);
                }
            }
            // Stored on the team as well as applied to the current members.
            m_team.f_fAttackSpeedScale = GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动攻击提升比例").f_fNum;
            m_team.f_fMoveSpeedScale = GameLogic.Config.CSBattleValueCfg.GetData("百人斩移动速度提升比例").f_fNum;

            base.DoBuff();
        }

        /// <summary>
        /// The scales set by DoBuff stay in place when the buff ends.
        /// </summary>
        protected override void DoBuffEnd()
        {
        }
    }
}
