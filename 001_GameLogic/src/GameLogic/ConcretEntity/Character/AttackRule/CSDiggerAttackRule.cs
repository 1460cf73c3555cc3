/*
 * Runs a one-shot dig attack that ends with bi turned into a recruited soldier. Attack stops bi's
 * AI, drops it from the layer and observers, plays the dig clip and schedules OnTickDig shortly
 * before that clip ends. OnTickDig plays the rush clip, registers OnUpdate and fixes a flat
 * direction toward the enemy fort, or toward the boss when there is no fort. OnUpdate moves bi
 * each update until m_timer runs out, then recruits the soldier and kills bi, or only cleans up if
 * bi died first.
 */
using GameEngine.Pool;
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Monster;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.SuperMan;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSDiggerAttackRule : CSBaseAttackRule, IUpdateObserver
    {
        /// <summary>
        /// 延时
        /// </summary>
        private CSTick m_tick;
        /// <summary>
        /// 方向
        /// </summary>
        private Vector3 m_vDir;
        /// <summary>
        /// 时间累计
        /// </summary>
        private float m_timer = 2f;
        /// <summary>
        /// 敌方基地
        /// </summary>
        private CSFort m_enemyFort;
        /// <summary>
        /// boss
        /// </summary>
        private CSMonster m_boss;
        /// <summary>
        /// 地底奔跑特效
        /// </summary>
        private GameObject m_goRunEffect;
        /// <summary>
        /// 时间
        /// </summary>
        private CSTimeCheckPoint m_timeCheckPoint;

        /// <summary>
        /// 注册Update与否
        /// </summary>
        private bool m_bRegisterUpdate;

        public CSDiggerAttackRule(CSBaseAttacker character)
            : base(character)
        {
            // The fort and boss are captured once here; the fort takes priority in OnTickDig and
            // OnUpdate, so the boss is used only when the fort is null.
            m_enemyFort = bi.f_enemyTeam.f_fort;
            m_boss = bi.f_enemyTeam.f_Boss;
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        protected override void Attack()
        {
            bi.StopAI();
            bi.RemoveInLayer();
            bi.ClearObserver();
            if (CSSuperMan.ms_Instance != null)
            {
                // If the SuperMan's current target is bi, that target is dropped and its attack
                // flag cleared, since bi's AI and layer membership are being removed.
                if (CSBattleMgr.f_instance.f_playerTeam.f_SuperManTarget == bi)
                {
                    CSBattleMgr.f_instance.f_playerTeam.f_SuperManTarget = null;
                    CSSuperMan.ms_Instance.f_bAttack = false;
                }
            }
            CSEffectControler.CreateParticleEffect("Hero24Effect", bi.f_position, 2, 1, false);
            bi.PlayAnimation(EActionState.eAS_Dig, false);
            float anitime = bi.GetClipLength(EActionState.eAS_Dig);
            // The tick fires 100 before the dig clip ends: a clip length of 1.5 gives (int)1500 -
            // 100 = 1400.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTickDig, (int)(anitime * 1000) - 100);
        }

        public void OnUpdate()
        {
            // m_timer starts at 2 and drops by each elapse; it is never reset, and it is set to
            // float.MaxValue after the recruit so the recruit cannot fire twice.
            m_timer -= m_timeCheckPoint.GetElapse();
            if (!bi.f_bIsDie)
            {
                if (m_enemyFort != null)
                {
                    // Moves only while bi is more than 1 unit short of the fort's nearest x on its
                    // side. Moving right from x 3 toward a nearest x of 5 continues; at x 4.2, 5.2
                    // is not below 5, so movement stops.
                    if (m_vDir.x > 0 ? bi.f_position.x + 1.0f < m_enemyFort.GetNearestPos(m_enemyFort.f_position).x : bi.f_position.x - 1.0f > m_enemyFort.GetNearestPos(m_enemyFort.f_position).x)
                    {
                        bi.f_position += m_vDir * bi.f_fMoveSpeed * m_timeCheckPoint.GetElapse();
                    }
                }
                else if (m_boss != null)
                {
                    // Toward the boss only the x axis is tested, with a gap of 2: bi at x 7 keeps
                    // moving only while the boss is beyond x 9.
                    if (bi.f_position.x + 2.0f < m_boss.f_position.x)
                    {
                        bi.f_position += m_vDir * bi.f_fMoveSpeed * m_timeCheckPoint.GetElapse();
                    }
                }
                if (m_timer <= 0)
                {
                    // CSSuperMan.ms_Instance is checked for null here, as in Attack.
                    if (CSSuperMan.ms_Instance != null)
                    {
                        CSSuperMan.ms_Instance.SetSuperManState();
                    }
                    CSCharacter recCharacter = CSBattleMgr.f_instance.RecruitDiggerSoldiers("大仙人掌", 1, bi.f_position, bi.f_bIsPlayer);
                    CSEffectControler.CreateParticleEffect("24ABirth", bi.f_position, 2, 1, false);
                    if (CSSceneMgr.f_sCurFieldId == "battleShow")
                    {
                        CSBattleShowMgr.AddCharacter(recCharacter);
                    }
                    // f_bIsImmediately is set and OnUpdate unregistered before Death, so this
                    // observer gets no further updates for the dead bi.
                    bi.f_bIsImmediately = true;
                    if (m_bRegisterUpdate)
                    {
                        m_bRegisterUpdate = false;
                        CSUpdateMgr.UnRegisterUpdate(this);
                    }
                    bi.Death(Vector3.zero, bi.f_position, false, true, false, null);
                    m_timer = float.MaxValue;
                    CSPoolManager.Despawn(m_goRunEffect);
                }
                else if (m_goRunEffect != null)
                {
                    m_goRunEffect.transform.position = bi.f_position;
                }
            }
            else
            {
                // If bi died before the timer ran out, the run effect is despawned and OnUpdate
                // unregistered without any recruit.
                CSPoolManager.Despawn(m_goRunEffect);
                if (m_bRegisterUpdate)
                {
                    m_bRegisterUpdate = false;
                    CSUpdateMgr.UnRegisterUpdate(this);
                }
            }
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// 地底延时钻行后
        /// </summary>
        private void OnTickDig()
        {
            // The tick is one-shot: it is unregistered and cleared on entry, and the rest is
            // skipped if bi died during the dig clip.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
            if (!bi.f_bIsDie)
            {
                bi.PlayAnimation(EActionState.eAS_Rush, false);

                if (!m_bRegisterUpdate)
                {
                    m_bRegisterUpdate = true;
                    CSUpdateMgr.RegisterUpdate(this);
                }
                m_timeCheckPoint.SetCheckPoint();
                float fKuang = CSResSoldierScaleCfg.GetData(bi.f_sModelName).modelScale;
                m_goRunEffect = CSEffectControler.CreateParticleEffect("Hero24EffectRun", bi.f_position, -1, fKuang, false);
                if (m_enemyFort != null)
                {
                    m_vDir = (m_enemyFort.f_position - bi.f_position).normalized;
                }
                else if (m_boss != null)
                {
                    m_vDir = (m_boss.f_position - bi.f_position).normalized;
                }
                // Zeroing y keeps the underground run level.
                m_vDir.y = 0;
            }
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        protected override void PlayAction()
        {

        }
    }
}
