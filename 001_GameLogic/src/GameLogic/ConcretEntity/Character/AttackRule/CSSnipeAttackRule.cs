/*
 * Picks the attack by target type. Targets whose soldier type matches the literal checked in
 * PlayAction get four bullets at scaled attack and the Attack01 action; all others play Skill01.
 */
using GameLogic.Fight.Attacker;
using GameLogic.Config;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    internal class CSSnipeAttackRule : CSBaseAttackRule
    {
        /// <summary>
        /// 对空伤害系数
        /// </summary>
        private float m_fSkyDamageScal = 0.25f;
        public CSSnipeAttackRule(CSBaseAttacker character)
            : base(character)
        {
            m_fSkyDamageScal = CSSkillValueCfg.GetData("蛋壳对空伤害比例").f_fNum;
        }

        protected override void PlayAction()
        {
            if (bh.f_target != null && bh.f_target.f_sSoliderType == "天空")
            {
                // The config value replaces the 0.25 default; with a scale of 0.25 and ATK 200,
                // the bullets are loaded with 50.
                float fATK = bi.ATK * m_fSkyDamageScal;
                bi.LoadBullet(4, " ", " ", " ", false, 1, 1, fATK, " ");
                bh.DoActionState(EActionState.eAS_Attack01, false);
            }
            else
            {
                bh.DoActionState(EActionState.eAS_Skill01, false);
            }
        }
    }
}
