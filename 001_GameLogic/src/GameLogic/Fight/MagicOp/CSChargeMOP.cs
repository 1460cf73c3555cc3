/*
 * Charge attack: the caster moves straight to where its target stood, hurts the targets found on
 * arrival, then dies with an explosion effect. Do records the distance and attack clip length,
 * then registers OnTick with the battle manager. It also turns off the caster's normal update and
 * RVO control so that only the tick moves it. OnTick moves the caster each call and unregisters
 * itself on arrival, or when the caster is gone or dead.
 */
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSChargeMOP
    {
        private CSTick m_tick;
        private float m_fDistance;
        private CSCharacter m_character;
        protected float m_fAnilength;
        private Vector3 tarPos;
        private string m_sTargetType;
        private System.Collections.Generic.List<CSBaseSufferer> m_lstTargets;

        public void Do(GameObject MagicEffectObject)
        {
            this.m_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            CSCharacter f_character = this.m_character;
            // The attack clip length sets the charge duration; speed is distance divided by this
            // length.
            this.m_fAnilength = f_character.GetClipLength(EActionState.eAS_Attack01);
            if (f_character.f_target == null || f_character.f_target.f_bIsDie)
                return;
            this.m_sTargetType = this.m_character.f_sSoliderType;
            this.m_fDistance = Vector3.Distance(f_character.f_target.f_position, f_character.f_position);
            // The target position is captured once, so the charge does not follow a moving target.
            this.tarPos = f_character.f_target.f_position;
            this.m_tick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTick), 20);
            f_character.UnRegistUpdate(true);
            f_character.SetRvoControllerActive(false);
        }

        private void OnTick()
        {
            CSCharacter f_character = this.m_character;
            if (f_character == null || f_character.f_bIsDie)
            {
                CSBattleMgr.f_instance.UnRegisterTick(this.m_tick);
                this.m_tick = null;
                return;
            }
            // Step size is distance / clip length × 0.02. Example: 6 units with a 1.2 s clip gives
            // 0.1 per tick. The caster moves while farther than one step, otherwise the arrival
            // branch runs.
            if ((this.tarPos - f_character.f_position).magnitude > (((this.m_fDistance / this.m_fAnilength) * 0.02f)))
            {
                f_character.f_position += ((this.tarPos - f_character.f_position).normalized * (this.m_fDistance / this.m_fAnilength) * 0.02f);
            }
            else
            {
                if (this.m_lstTargets == null)
                    this.m_lstTargets = new System.Collections.Generic.List<CSBaseSufferer>();
                this.m_lstTargets.Clear();
                // The target check reports each hit target through SetTargets, which fills
                // m_lstTargets.
                CSCheckTarget.CheckNormalHurtTarget((CSBaseAttacker)this.m_character, new CSCheckTarget.OnChecktargetDelegate(this.SetTargets), true);
                for (int index = 0; index < this.m_lstTargets.Count; ++index)
                {
                    if (this.m_character == null)
                        return;
                    if (this.m_lstTargets[index] != null)
                    {
                        // Each hit direction points from the caster to the target's nearest point.
                        Vector3 dir = this.m_lstTargets[index].GetNearestPos(this.m_character.f_position) - this.m_character.f_position;
                        this.m_lstTargets[index].Hurt(this.m_character, dir.normalized, Vector3.zero, 0.0f, false, 0.0f, false, " ", " ", 1f);
                    }
                }
                CSBattleMgr.f_instance.UnRegisterTick(this.m_tick);
                this.m_tick = null;
                f_character.f_bIsImmediately = true;
                // The caster dies where it stopped, with f_bIsImmediately set just before Death is
                // called.
                f_character.Death(Vector3.zero, f_character.f_position, false, true, false, null);
                CSSoldierCfg.GetData(f_character.f_sModelName);
                // Explosion placed 0.3 units above the caster with a 3 s destroy time.
                CSEffectControler.CreateParticleEffect("wenzibaozhaEffect", f_character.f_position + 0.3f * Vector3.up, 3f, 1f, false, null, new Quaternion(), false, false, true, true);
            }
        }

        private void SetTargets(CSBaseSufferer target)
        {
            this.m_lstTargets.Add(target);
        }
    }
}
