/*
 * Gives a unit a dash toward its target on top of the base AI's targeting and movement. When the
 * target is within the configured skill range, the unit is not attacking and the skill manager
 * allows the skill, SpeedUp scales move speed by a configured factor and shows a trail and an
 * impact effect. As soon as the unit is attacking, SpeedUpEnd applies the reciprocal scale and
 * hides the trail. On death it also collapses and pools any line effect the character holds and
 * releases a dragged sufferer.
 */
using GameEngine.Pool;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.AI
{
    class CSComeHereAI:CSBaseAttackerAI
    {
        CSCharacter m_character;
        /// <summary>
        /// Skill config whose range gates the dash, loaded from one fixed key rather than from the
        /// character's own skill name.
        /// </summary>
        CSHeroFightSkillCfg m_SkillOneoCfg;
        bool m_bSpeedUp;
        /// <summary>
        /// Dash speed factor; SpeedUp passes it and SpeedUpEnd passes its reciprocal (for 2, then
        /// 0.5).
        /// </summary>
        float m_fSpeed;

        public CSComeHereAI(CSBaseAttacker character):base(character)
        {
             m_character = m_attacker as CSCharacter;
             m_SkillOneoCfg = CSHeroFightSkillCfg.GetData("小狗1");

             m_character.f_goTrail.SetActive(false);

            m_fSpeed = CSSkillValueCfg.GetData("小狗冲刺速度").f_fNum;
        }

        public override void OnUpdate()
        {
            if (m_character == null)
                return;

            // Skill name is read before base.OnUpdate runs and is used for the skill check below.
            string sSkill = m_character.f_sSkillName;

            base.OnUpdate();

            if (!m_character.f_bIsDie)
            {
                // m_bSpeedUp keeps the dash from being triggered again until an attack has ended
                // it.
                if (!m_bSpeedUp && m_target != null)
                {
                    if (!m_character.f_bIsAttacking && Vector3.Distance(m_character.f_position, m_target.f_position) <= m_SkillOneoCfg.f_fSkillRange)
                    {
                        if (CSHeroSkillMgr.CheckPlaySkill(sSkill, m_character, m_target))
                        {
                            SpeedUp();
                        }
                    }
                }

                // Any attack ends the dash, including one started in this same update by
                // base.OnUpdate.
                if (m_bSpeedUp && m_character.f_bIsAttacking)
                {
                    SpeedUpEnd();
                }
            }

           
        }

        /// <summary>
        /// 冲刺
        /// </summary>
        void SpeedUp()
        {
            m_bSpeedUp = true;
            GameObject go = CSEffectControler.CreateParticleEffect("Hero15Chongji",
                m_character.f_position, 3, 1, true, m_character.GetChildren("Chest"), default(Quaternion), false, false, false);
            go.transform.rotation = Quaternion.Euler(m_character.f_vecDir);

            m_character.SetMoveSpeedScale(m_fSpeed);
            m_character.f_goTrail.SetActive(true);

        }

        void SpeedUpEnd()
        {
            m_bSpeedUp = false;
            m_character.SetMoveSpeedScale(1.0f / m_fSpeed);
            m_character.f_goTrail.SetActive(false);

        }

        public override void OnDie()
        {
            base.OnDie();

            // Both line renderers get zero endpoints before the line object goes back to the pool
            // and the reference is cleared.
            if(m_character.f_LineRender != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                if (m_character.f_LineRender.GetChild(0).FindChild("PRE_Hero27FX2") != null)
                {
                    m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetChild(0).FindChild("PRE_Hero27FX2").GetComponent<LineRenderer>());

                }


                CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                m_character.f_LineRender = null;
            }

            m_character.f_bDrag = false;
            if (m_character.f_DragSufferer != null)
            {
                // The dragged sufferer is set to this character's height, then gets its RVO
                // controller and drag flag back before the reference is dropped.
                m_character.f_DragSufferer.f_position = new Vector3(m_character.f_DragSufferer.f_position.x, m_character.f_position.y, m_character.f_DragSufferer.f_position.z);
                (m_character.f_DragSufferer as CSCharacter).SetRvoControllerActive(true);
                (m_character.f_DragSufferer as CSCharacter).f_bDrag = false;
                m_character.f_DragSufferer = null;
            }
            
        }


    }
}
