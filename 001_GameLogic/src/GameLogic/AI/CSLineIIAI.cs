/*
 * Runs a hero that must play a start clip before attacking, and over and back clips before moving
 * again, chaining battle ticks between the stages. When DoAttack sees the target change during an
 * attack, OnUpdate routes through ReadyMove; that chain ends in OnTickMove, which calls
 * ReadyAttack again. While either transition is pending, OnUpdate does nothing else. If the hero
 * has the skill, a repair effect object is created and a self-heal runs once HP is low and no
 * damage has arrived for m_fSufferTime seconds. OnDie and OnRest release or hide the line and
 * effect objects.
 */
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.InitData;

namespace GameLogic.AI
{
    class CSLineIIAI : CSBaseAttackerAI
    {
        CSCharacter m_character;

        CSTick m_tickMove;
        CSTick m_tickAttack;

        string m_sSkillName;

        public GameObject m_LineI;
        public GameObject m_LineII;
        public GameObject m_LineBD;
        public GameObject m_FHZ;

        bool m_bAttacked;

        float m_fAddHp;
        /// <summary>
        /// Time.time of the last HP drop; it starts at -999 so the no-damage window is already
        /// satisfied at start.
        /// </summary>
        float m_fLastSufferTime = -999;
        float m_fSufferTime = 5.0f;
        /// <summary>
        /// The repair limits and repair amount are percentages of max HP, and the constructor
        /// replaces these defaults from CSSkillValueCfg.
        /// </summary>
        float m_fRepaireMaxLimit = 100.0f;
        float m_fRepaireMinLimit;
        float m_fRepaireValue = 5.0f;
        /// <summary>
        /// HP seen on the previous update; a negative value means unset, and the first update fills
        /// it with max HP.
        /// </summary>
        float m_fLastHp = -999;

        bool m_bReadyMove;
        bool m_bReadyAttack;
        bool m_bRepair;
        bool m_bContinueAttacking;
        /// <summary>
        /// Set by DoAttack when the target changes mid-attack, so that OnUpdate plays the over and
        /// back transition before attacking again.
        /// </summary>
        bool m_bAttackerChangeTarget;
        /// <summary>
        /// Tells OnTickMove to go straight into ReadyAttack when a target change caused the move
        /// transition.
        /// </summary>
        bool m_bPlayAttack;

        public Transform m_Repair;

        /// <summary>
        /// Target of the current attack run; DoAttack compares against it to detect a switch.
        /// </summary>
        public CSBaseSufferer m_lastTarget;

        CSHeroFightSkillCfg m_SkillHp;

        public CSLineIIAI(CSBaseAttacker character)
            : base(character)
        {
            m_character = m_attacker as CSCharacter;
            m_sSkillName = m_character.f_sSkillName;
            m_SkillHp = CSHeroFightSkillCfg.GetData(m_sSkillName);
            m_bAttacked = false;
            // Only a hero that has this skill gets the repair object; otherwise m_Repair stays
            // null and the whole repair block in OnUpdate is skipped.
            if (CSHeroSkillData.CheckIsHaveSkill(m_sSkillName, m_character.f_bIsPlayer))
            {
                m_Repair = CSPrefabMgr.CreateGameObject("Hero30Repair").transform;
                m_Repair.gameObject.SetActive(false);
            }
            m_bCanMove = true;
            bd = false;
            m_fRepaireMaxLimit = CSSkillValueCfg.GetData("雷神维修回复上限").f_fNum;

            m_fRepaireMinLimit = CSSkillValueCfg.GetData("雷神维修触发百分比").f_fNum;

            m_fRepaireValue = CSSkillValueCfg.GetData("雷神维修恢复值").f_fNum;
        }

        public override void OnUpdate()
        {
            if (m_character == null) return;
            // While m_bVertigo is set, any pending target change is dropped.
            if(m_bVertigo)
                m_bAttackerChangeTarget = false;
       

            m_bPlayAttack = false;
           
            if (m_bAttackerChangeTarget)
            {
                m_bCanMove = false;
                m_bPlayAttack = true;
                m_bContinueAttacking = false;
                ReadyMove(m_character);
                return;
            }
            // During a start or over/back transition the base update is skipped, so the hero
            // neither re-targets nor attacks mid-animation.
            if (m_bReadyAttack || m_bReadyMove) return;
            m_bAttacked = m_character.f_bIsAttacking;

            if (m_Repair != null)
            {
                float curhp = m_character.curHP;
                float maxhp = m_character.maxHP;
                // For example, 600 of 2000 HP gives 30.
                float percent = (curhp / maxhp) * 100;
                if (m_fLastHp < 0) { m_fLastHp = m_character.maxHP; }
                
                // Any HP drop since the last update restarts the no-damage window.
                if (m_fLastHp > m_character.curHP) { m_fLastSufferTime = Time.time; }
                
                // Repair turns on only at or below the trigger percentage. Once on, it stays on
                // until damage lands inside the m_fSufferTime window.
                if (m_bRepair || percent <= m_fRepaireMinLimit)
                {
                    if (Time.time - m_fLastSufferTime >= m_fSufferTime)
                    {
                        m_bRepair = true;
                    }
                    else { m_bRepair = false; }
                }

                if (m_bRepair && m_character.f_Property.m_fCurHP < m_character.f_Property.m_fMaxHP && percent < m_fRepaireMaxLimit && CSHeroSkillMgr.CheckPlaySkill(m_sSkillName, m_character, m_character.f_target))
                {   
                    // The heal per frame is computed once from max HP (e.g. 5% of 2000 = 100) and
                    // then reused; each frame's add is trimmed by the cap below.
                    if (m_fAddHp == 0) { m_fAddHp = (m_fRepaireValue * m_character.maxHP) / 100; }
                    float addHp = m_fAddHp;
                    float maxcanrepsfire = (m_fRepaireMaxLimit * maxhp) / 100;
                    // For example, with max HP 2000 and a 100 percent cap the ceiling is 2000, so
                    // at 1950 HP a heal of 100 is cut to 50.
                    if (addHp + curhp >= maxcanrepsfire) { addHp = maxcanrepsfire - curhp; }

                    m_character.f_Property.m_fCurHP = Mathf.Min(m_character.f_Property.m_fCurHP + addHp, m_character.f_Property.m_fMaxHP);
                    m_Repair.gameObject.SetActive(true);
                    m_character.SufferShowHpBar();
                    m_character.RefreshHP(m_character.curHP, m_character.maxHP);
                }
                else if (!m_bRepair || percent >= m_fRepaireMaxLimit)
                {
                    m_Repair.gameObject.SetActive(false);
                }
                if (m_Repair.gameObject.activeSelf)
                    m_Repair.position = m_character.f_position;
                
                m_fLastHp = m_character.curHP;
            }

            base.OnUpdate();
            // Records whether the base update left the hero attacking, so the next DoAttack can
            // tell a continuing attack from a fresh one.
            m_bContinueAttacking = m_bAttacking;
        }

        protected override void DoAttack()
        {
            // A target switch during an attack does not attack now; it flags the change so the
            // next OnUpdate plays the over and back clips and then ReadyAttack runs.
            if (m_bContinueAttacking && m_lastTarget != m_target)
            {
                m_bAttackerChangeTarget = true;
            }
            else
            {
                m_lastTarget = m_target;
                m_bContinueAttacking = true;

                base.DoAttack();
            }
        }

        public override void OnDie()
        {
            base.OnDie();
            // Ticks are unregistered first so that no pending start, back or move callback runs on
            // the dead hero.
            if (m_tickMove != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickMove);
                m_tickMove = null;
            }
            if (m_tickAttack != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickAttack);
                m_tickAttack = null;
            }
            m_bReadyMove = false;
            m_bReadyAttack = false;
            // Line renderers are reset to zero length before their objects go back to the pool.
            if (m_LineI != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_LineI.GetComponentInChildren<LineRenderer>());
                CSPoolManager.Despawn(m_LineI);
                m_LineI = null;
            }
            if (m_LineII != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_LineII.GetComponentInChildren<LineRenderer>());
                CSPoolManager.Despawn(m_LineII);
                m_LineII = null;
            }
            if (m_LineBD != null)
            {
                CSPoolManager.Despawn(m_LineBD);
                m_LineBD = null;
            }
            if (m_FHZ != null)
            {
                CSPoolManager.Despawn(m_FHZ);
                m_FHZ = null;
            }
            if (m_Repair != null)
            {
                CSPoolManager.Despawn(m_Repair.gameObject);
                m_Repair = null;
            }
        }

        public override void OnRest()
        {
            // Hides the line and effect objects for reuse, except m_LineBD, which is returned to
            // the pool and dropped.
            if (m_LineI != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_LineI.GetComponentInChildren<LineRenderer>());
                m_LineI.SetActive(false);
            }
            if (m_LineII != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_LineII.GetComponentInChildren<LineRenderer>());
                m_LineII.SetActive(false);
            }
            if (m_LineBD != null)
            {
                m_LineBD.SetActive(false);
                CSPoolManager.Despawn(m_LineBD);
                m_LineBD = null;
            }
            if (m_FHZ != null)
            {
                m_FHZ.SetActive(false);
            }
            if (m_Repair != null)
            {
                m_Repair.gameObject.SetActive(false);
            }
            base.OnRest();
        }
        protected override void ReadyAttack(CSCharacter character)
        {
            // m_bReadyAttack keeps the start clip from restarting; OnTickStart clears it and sets
            // bd once the clip has played.
            if (m_bReadyAttack) return;
            m_bReadyAttack = true;
            m_bCanMove = false;
            character.DoStopMove();
            // The clip length in seconds becomes a millisecond delay; for example, 0.5 s gives
            // 500.
            int delay = (int)(m_character.GetClipLength(EActionState.eAS_Start) * 1000);
            m_character.PlayAni(EActionState.eAS_Start, false);
            if (m_tickAttack == null) m_tickAttack = CSBattleMgr.f_instance.RegisterTick(OnTickStart, delay);
            m_bAttackerChangeTarget = false;
        }
        void OnTickStart()
        {
            m_bReadyAttack = false;
            bd = true;
            CSBattleMgr.f_instance.UnRegisterTick(m_tickAttack);
            m_tickAttack = null;
        }
        protected override void ReadyMove(CSCharacter character)
        {
            // Plays the over clip; OnTickBack then plays the back clip, and OnTickMove resumes
            // movement. bd is cleared at the start.
            if (m_bReadyMove) return;

            bd = false;
            m_bReadyMove = true;
            character.DoStopMove();
            int delay = (int)(m_character.GetClipLength(EActionState.eAS_Over) * 1000);
            m_character.PlayAni(EActionState.eAS_Over, false);
            m_tickMove = null;
            m_tickMove = CSBattleMgr.f_instance.RegisterTick(OnTickBack, delay);
        }

        void OnTickBack()
        {
            // Each stage unregisters its own tick and registers the next, so m_tickMove only ever
            // holds the stage that is currently pending.
            int delay = (int)(m_character.GetClipLength(EActionState.eAS_Back) * 1000);
            m_character.PlayAni(EActionState.eAS_Back, false);
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMove);
            m_tickMove = null;
            m_tickMove = CSBattleMgr.f_instance.RegisterTick(OnTickMove, delay);
        }

        void OnTickMove()
        {
            // Clearing m_bReadyMove lets OnUpdate proceed again; if a target change started the
            // chain, attacking restarts with the start clip.
            m_character.DoResumeMove();
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMove);
            m_tickMove = null;
            m_bCanMove = true;
            m_bReadyMove = false;

            if (m_bPlayAttack)
            {
                ReadyAttack(m_character);
            }
        }
    }
}
