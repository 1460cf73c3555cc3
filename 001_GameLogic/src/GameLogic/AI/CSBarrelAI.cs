/*
 * Drives a unit that, after any HP loss, holds a looping hurt pose instead of running the normal
 * attack logic. Its attack and move transitions play the close and open clips in the reverse order
 * from CSTranslateAI. On death it waits for the death clip, then shows a particle effect and
 * recruits one soldier of a fixed type at its position for the same side.
 */
using GameEngine.Tick;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.AI
{
    //电池兵
    class CSBarrelAI : CSTranslateAI
    {
        CSTick m_tickDie;
        /// <summary>
        /// Time the normal AI last resumed. Starting at 0 lets a hit after the first half second
        /// enter the hurt pose at once, and -999 marks the pose as active.
        /// </summary>
        float m_fLastStandeTime = 0;
        float m_fSufferTime = 1f;
        float m_fLastSufferTime = -999;
        float m_fLastHp = -999;
        float m_fStandeTime = 0.5f;
        string m_sDieEffextFx;

        public CSBarrelAI(CSBaseAttacker attacker)
        : base(attacker)
        {
            m_bReadyAttack = false;
            m_bCanMove = false;
            m_bTransAttack = true;
            m_bTransMove = true;
            m_sDieEffextFx = m_attacker.f_bIsPlayer ? "Hero33_die" : "Hero33_die_h";
        }

        public override void OnUpdate()
        {
            bool isSufferBarrel = true;
            if (m_fLastHp < 0)
            {
                // The first update takes max HP as the baseline, so damage taken before it already
                // counts as a hit.
                m_fLastHp = m_character.maxHP;
            }
            if (m_fLastHp > m_character.curHP)
            {
                m_fLastSufferTime = Time.time;
            }
            m_fLastHp = m_character.curHP;
            if (Time.time - m_fLastSufferTime >= m_fSufferTime)
            {
                isSufferBarrel = false;
            }
            // Defaults traced: HP drops at t=5, so the hurt clip loops and the base AI is skipped
            // until a full second passes without loss. At t=6 the AI resumes, and a hit before
            // t=6.5 leaves the AI running until that half second has passed.
            if (isSufferBarrel && (Time.time - m_fLastStandeTime) > m_fStandeTime)
            {
                m_character.PlayAni(EActionState.eAS_Skill01, true);
                m_character.DoStopMove();
                m_fLastStandeTime = -999;
            }
            else
            {
                if (m_fLastStandeTime < 0)
                {
                    m_fLastStandeTime = Time.time;
                }
                base.OnUpdate();
            }
        }

        /// <summary>
        /// The tick fires 100 ms before the close clip ends, and the null check keeps only one tick
        /// pending.
        /// </summary>
        protected override void ReadyAttack(CSCharacter character)
        {
            m_bCanMove = false;
            character.DoStopMove();
            m_character.PlayAnimation(EActionState.eAS_close, false);

            float animTime = character.GetClipLength(EActionState.eAS_close);
            if (m_tickAttack == null)
            {
                m_tickAttack = CSBattleMgr.f_instance.RegisterTick(OnTickAttack, (int)(animTime * 1000) - 100);
            }
        }

        protected override void ReadyMove(CSCharacter character)
        {
            m_bReadyAttack = false;
            character.DoStopMove();
            m_character.PlayAnimation(EActionState.eAS_open, false);

            float animTime = character.GetClipLength(EActionState.eAS_open);
            if (m_tickMove == null)
            {
                m_tickMove = CSBattleMgr.f_instance.RegisterTick(OnTickMove, (int)(animTime * 1000) - 100);
            }
        }


        public override void OnDie()
        {
            base.OnDie();
            // base.OnDie has already cancelled pending death and stun ticks. The clip length in
            // seconds becomes milliseconds for the tick.
            var dieAnimTime = (int)(m_character.GetClipLength(EActionState.eAS_Die01) * 1000);
            m_tickDie = CSBattleMgr.f_instance.RegisterTick(DieBobm, dieAnimTime);
        }

        void DieBobm()
        {
            // The effect scale is looked up by model name in the soldier scale config.
            float scale = CSResSoldierScaleCfg.GetData(m_character.GetModelName()).f_fHeroDieScale;
            CSEffectControler.CreateParticleEffect(m_sDieEffextFx, m_character.f_position, 1f, scale, false, null, default(Quaternion), false, false, true, true);
            CSBattleMgr.f_instance.RecruitSoldiers("尖叫鸡", 1, m_character.f_position, m_character.f_bIsPlayer, false, false, false, false, 0, 1f, false, false);
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDie);
        }
    }
}
