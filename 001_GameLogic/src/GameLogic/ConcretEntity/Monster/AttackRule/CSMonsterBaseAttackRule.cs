/*
 * Runs a monster's stage skills on a timer. ResetSkill rebuilds the skill list from the stage
 * config through CSSkillFactory. DoAttack, called repeatedly, advances each skill's time counter
 * by the monster's elapsed time and fires a skill when its counter is exactly zero. A counter
 * starts at minus the skill's delay and returns to zero after the skill finishes and its CD has
 * passed.
 */
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.ConcretEntity.Monster.Skill;
using GameLogic.Config;
using System.Collections.Generic;
namespace GameLogic.ConcretEntity.Monster.AttackRule
{
    class CSMonsterBaseAttackRule : CSBaseAttackRule
    {
        protected Fight.Attacker.CSBaseAttacker m_attacker;
        protected CSMonster m_Monster;
        
        protected List<CSBaseMonsterSkill> m_arrSkill = new List<CSBaseMonsterSkill>();

        public CSMonsterBaseAttackRule(Fight.Attacker.CSBaseAttacker attacker)
            : base(attacker)
        {
            m_attacker = attacker;
            // This is null when the attacker is not a CSMonster, but DoAttack reads m_Monster's
            // time check point, so the attacker must be a CSMonster.
            m_Monster = m_attacker as CSMonster;
        }

        public override void ResetSkill(CSMonsterCfg monsterCfg, int uStage)
        {
            m_arrSkill.Clear();
            string[] arrStage = monsterCfg.f_arrStage;
            // uStage indexes f_arrStage and must be in range; a null list leaves the monster with
            // no skills.
            List<CSMonsterStageCfg> lstSkillCfg = CSMonsterStageCfg.GetAllData(arrStage[uStage]);
            if (lstSkillCfg != null)
            {
                for (int i = 0; i < lstSkillCfg.Count; i++)
                {
                    CSBaseMonsterSkill skill = CSSkillFactory.CreateSkill(m_attacker, lstSkillCfg[i].f_sSkillName);
                    skill.InitSkill(uStage, lstSkillCfg[i].f_sSkillName, lstSkillCfg[i].f_uSkillCD, lstSkillCfg[i].f_uSkillDelayTime, 
                        lstSkillCfg[i].f_lstSkillRange, lstSkillCfg[i].f_uSkillReadyTime);
                    m_arrSkill.Add(skill);
                }
            }
        }

        public override void DoAttack(bool bIsDoStopMove = false)
        {
            for (int i = 0; i < m_arrSkill.Count; i++)
            {
                if (m_arrSkill[i] != null)
                {
                    // Restarts a skill only when it reports finished and more than its CD has
                    // passed since it last fired; with CD 5, a counter of 5.2 resets to 0 and the
                    // skill fires in this call.
                    if (m_arrSkill[i].CheckFinishSkill() && m_arrSkill[i].f_uTimeCount > m_arrSkill[i].f_uSkillCD )
                    {
                        m_arrSkill[i].f_uTimeCount = 0;
                    }
                    // While a counter is still inside its negative start delay, it snaps to zero
                    // if this call's elapsed time would carry it past zero. With -0.3 and an
                    // elapse of 0.5 it becomes 0 and the skill fires now instead of stepping over
                    // zero.
                    if (m_arrSkill[i].f_uTimeCount < 0 && m_arrSkill[i].f_uTimeCount + m_Monster.f_timeCheckPoint.GetElapse() > 0)
                    {
                        m_arrSkill[i].f_uTimeCount = 0;
                    }
                    // The exact-zero test works only because of the two snaps above.
                    if (m_arrSkill[i].f_uTimeCount == 0)
                    {
                        m_arrSkill[i].DoSkill();
                    }
                    // Elapsed time is added after firing, so the counter is above zero on the next
                    // call and the skill waits for the CD reset.
                    m_arrSkill[i].f_uTimeCount += m_Monster.f_timeCheckPoint.GetElapse();
                }
            }
        }
    }
}
