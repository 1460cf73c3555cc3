/*
 * Each update, refreshes this building's target through CSCheckTarget and makes the building
 * attack once that target is close enough. When f_suffererType equals the literal checked below,
 * it uses the house-target check with the building's f_uState; otherwise it uses the ordinary
 * attack check.
 */
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.AI.CheckTarget;
using UnityEngine;

namespace GameLogic.AI
{
    class CSBuildingAI : CSBaseAttackerAI
    {
        CSBuilding m_buliding;
        public CSBuildingAI(CSBaseAttacker attacker) : base(attacker)
        {
            m_buliding = attacker as CSBuilding;
        }

        public override void OnUpdate()
        {
            if (m_buliding.f_suffererType != "堡垒")
            {
                CSCheckTarget.CheckAttackTarget(m_attacker, CheckTarget);
            }
            else
            {
                CSCheckTarget.CheckHouseTarget(m_attacker, m_buliding.f_uState, CheckTarget);
            }

            if (m_target == null)
            {
                return;

            }

            float dis = m_target.GetBattleDistance(m_attacker.f_position, 0);
            // Attack needs the battle distance to be below the attack range plus both radii; for
            // example, range 5 with radii 1 and 2 attacks below 8.
            if (dis < m_attacker.attackRange + m_target.f_fRadius + m_attacker.f_fRadius)
            {
                m_buliding.Attack();
            }

        }
    }
}
