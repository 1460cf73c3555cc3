/*
 * Configures CSTranslateAI to start with bd off and movement disabled, with m_bTransAttack and
 * m_bTransMove both on.
 */
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.AI
{
    class CSFatGunnerAI : CSTranslateAI
    {
        public CSFatGunnerAI(CSBaseAttacker attacker) : base(attacker)
        {
            bd = false;
            m_bCanMove = false;

            m_bTransAttack = true;
            m_bTransMove = true;
        }
    }
}
