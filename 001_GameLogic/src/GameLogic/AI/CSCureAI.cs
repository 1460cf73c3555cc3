/*
 * Healer AI on top of CSTranslateAI. Each update it keeps an injured target on its own side,
 * falling back to the enemy fort and then the enemy boss when none is found. With no target at
 * all, it plays the close clip and later resumes moving. ReadyAttack and ReadyMove play the open
 * and close clips and register OnTickAttack and OnTickMove ticks timed from those clip lengths.
 * m_bTargetIsNull keeps ReadyMove from restarting every frame while no target exists.
 */
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.AI.CheckTarget;

namespace GameLogic.AI
{
    class CSCureAI : CSTranslateAI
    {
        /// <summary>
        /// Set when ReadyMove runs without a target and cleared when ReadyAttack runs with one, so
        /// the close clip and move tick start once per targetless stretch.
        /// </summary>
        bool m_bTargetIsNull;

        public CSCureAI(CSBaseAttacker character) : base(character)
        {
            m_bIsCure = true;
            bd = false;
            m_bCanMove = false;
            m_character.SetLinePosition(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, null);
        }

        public override void OnUpdate()
        {
            // Search again when there is no target, the target is already at full HP, or it is on
            // the other side from the healer.
            if (m_target == null || m_target.f_Property.m_fCurHP >= m_target.f_Property.m_fMaxHP || (m_attacker != null && m_target.f_bIsPlayer != m_attacker.f_bIsPlayer))
            {
                CSCheckTarget.CheckAttackTarget(m_attacker, true, true, CheckTarget);
            }

            if (m_target == null)
            {
                // These fallbacks are enemies, so ReadyAttack only plays the stand pose for them
                // and registers no heal tick.
                m_target = m_attacker.f_enemyTeam.f_fort;
                CheckTarget(m_target);
            }

            if (m_target == null)
            {
                m_target = m_attacker.f_enemyTeam.f_Boss;
            }

            if (m_target == null && !m_bTargetIsNull)
            {
                ReadyMove(m_character);
            }

            if (m_target == null && m_bStand)
            {
                m_character.DoActionState(EActionState.eAS_Stand01);
            }

            if (m_target != null)
        {
                m_bStand = false;
            }

            base.OnUpdate();
        }

        public override void ResetTarget()
        {
            if (m_attacker == null) return;
            m_target = null;
            CSCheckTarget.CheckAttackTarget(m_attacker, true, true, CheckTarget);
        }

        protected override void ReadyAttack(CSCharacter character)
        {
            m_bCanMove = false;
            character.DoStopMove();
            if(m_target.f_bIsPlayer != character.f_bIsPlayer)
            {
                m_character.DoActionState(EActionState.eAS_Stand01);
                return;
            }

            m_character.PlayAnimation(EActionState.eAS_open, false);
            // The clip length in seconds becomes the tick delay in milliseconds, and the null
            // check keeps a second attack tick from stacking.
            float time = character.GetClipLength(EActionState.eAS_open);
            if (m_tickAttack == null)
            {
                m_tickAttack = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(OnTickAttack, (int)(time * 1000));
            }

            if (m_target != null) { m_bTargetIsNull = false; }
        }

        protected override void ReadyMove(CSCharacter character)
        {
            bd = false;
            character.DoStopMove();
            m_character.PlayAnimation(EActionState.eAS_close, false);
            float time = character.GetClipLength(EActionState.eAS_close);
            if (m_tickMove == null)
            {
                // The move tick fires 100 ms before the close clip ends; for example, a 0.8 s clip
                // gives a 700 ms tick.
                m_tickMove = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(OnTickMove, (int)(time * 1000) - 100);
            }

            if (m_target == null) { m_bTargetIsNull = true; }
        }
    }
}
