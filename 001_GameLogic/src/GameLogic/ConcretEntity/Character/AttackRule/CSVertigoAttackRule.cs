/*
 * Records which debuff an attack applies. On skill attacks, Attack sets the debuff to a fixed
 * name; otherwise it sets it back to CSConst.s_Dots. f_sDebuff lets other code read or override
 * the value until the next attack.
 */
using System;
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSVertigoAttackRule : CSBaseAttackRule
    {
        private string m_sDebuff = CSConst.s_Dots;

        public CSVertigoAttackRule(CSBaseAttacker character)
            : base(character)
        {

        }

        protected override void Attack()
        {
            if (m_bIsDoSkill)
            {
                m_sDebuff = "眩晕";
            }
            else
            {
                m_sDebuff = CSConst.s_Dots;
            }
        }

        public String f_sDebuff
        {
            set
            {
                m_sDebuff = value;
            }
            get
            {
                return m_sDebuff;
            }
        }
    }
}
