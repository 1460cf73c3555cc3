/*
 * When m_bIsDoSkill is set, PlayAction spawns a particle effect at bh's position. It turns the
 * effect to bi's chest facing plus -100 degrees of yaw, lifts its first child to local height 0.6,
 * then runs the base PlayAction. Otherwise it only loops the Stand01 clip.
 */
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSDiggerIIAttackRule : CSBaseAttackRule
    {
        public CSDiggerIIAttackRule(CSBaseAttacker character)
            : base(character)
        {

        }

        protected override void PlayAction()
        {
            if (m_bIsDoSkill)
            {
                GameObject effectgo = CSEffectControler.CreateParticleEffect("Hero24_zidan2", bh.f_position, 1, 1, false);
                effectgo.transform.forward = bi.f_goChest.transform.forward;
                effectgo.transform.eulerAngles = effectgo.transform.eulerAngles + new Vector3(0, -100, 0);
                Vector3 pos = effectgo.transform.GetChild(0).localPosition;
                effectgo.transform.GetChild(0).localPosition = new Vector3(pos.x, 0.6f, pos.z);
                base.PlayAction();
            }
            else
            {
                bi.PlayAni(EActionState.eAS_Stand01, true);
            }
        }
    }
}
