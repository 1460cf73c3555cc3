/*
 * Runs the per-frame decision loop of an attacking character: it picks or keeps a target through
 * CSCheckTarget, faces it, and then attacks when in range or moves toward it. ReadyAttack and
 * ReadyMove are subclass hooks that gate these switches through m_bReadyAttack and m_bCanMove. On
 * top of that loop it keeps three crowd-control states: a timed stun driven by a battle tick, a
 * forced slide applied one step per update, and a knock-up that follows a parabola until the
 * character lands. m_timeCheckPoint measures the time between updates and feeds the slide, the
 * knock-up and the target priority countdown. Death and stun ticks are registered with CSBattleMgr
 * and cancelled in OnDie.
 */
using System;
using GameEngine.Tick;
using GameEngine.TimeMgr;
using GameLogic.AI.CheckTarget;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Engine.ActionLimit;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Map;
using GameLogic.Performance;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.SuperMan;
using UnityEngine;
using GameLogic;

namespace GameLogic.AI
{
    //攻击者的AI
    internal abstract class CSBaseAttackerAI : CSBaseAI
    {
        protected CSBaseAttacker m_attacker;    //攻击着
        public CSBaseSufferer m_target;         //目标
        public bool m_bCanSetDir = true;        //能否自动设置方向
        public CSTimeCheckPoint m_timeCheckPoint;    //用来计算每次update的间隔，对此进行某些处理
        protected bool m_bReadyAttack = true;               //是否可以直接攻击
        protected CSCharacter m_ownCharacter;             //英雄模型
        protected CSCharacter bc { get { return m_ownCharacter; } set { m_ownCharacter = value; } }
        protected bool bd { get { return m_bReadyAttack; } set { m_bReadyAttack = value; } }
        protected float be { get { return m_fCheckTargetTime; } set { m_fCheckTargetTime = value; } }
        protected bool m_bCanMove = true;       //给子类使用的可否移动标志
        
        protected bool m_bTransAttack;          //是否有动画变换方式，传送门用
        protected bool m_bTransMove;            //是否有动画变换方式，传送门用
        protected bool m_bIsCure;				//是否治疗
        protected bool m_bIsDiggerII;           //是否挖矿！英雄高度调整问题
        protected bool m_bAttacking;            //是否正在攻击（位移用到）
        protected float m_fCheckTargetTime;                      //优先攻击时间
        protected string m_sSoliderName;        //兵种

        protected bool m_bSuffererMove = false;     //目标是否位移
        protected bool m_bVertigo = false;     //眩晕

        private CSTick m_tickVertigo;            //眩晕倒计时
        private CSTick m_tickDeath;				//英雄肢解
        private CSUpdateController m_updateController;      //加入updateControl
        protected bool m_bIsOutWall = true;                     //出墙与否了
        private bool m_bIsInOut = false;	//是否出墙

        private bool m_bInAir = false;				//是否被击飞
        private bool m_bTyphoon = false;				//台风
        private bool m_bTyphoonDown = false;				//台风下落
        private float m_fSuffererMoveDis;				//目标位移距离
        private float m_fCurMoveDis;					//当前位移距离
        protected float m_fAddRange;				        //攻击范围改变过程的偏移量（解决出现某些单位多移动的问题）
        private Vector3 m_vecSuffererMoveDir;			//目标位移方向
        private Vector3 m_FlyDir;			            //击飞方向
        private float m_fSpeedX;							//击飞时X方向速度
        private float m_fSpeedZ;							//击飞时Z方向速度
        private float m_fTopX;							//击飞时抛物线顶点X坐标
        private float m_fTopY;							//击飞时抛物线顶点Y坐标
        private float m_fK;								//转换为抛物线标准方程沈阳中需要使用的K值（yo=k(x-m)*2+n）
        private float m_DeathTime;                      //碎尸延迟时间

        private bool m_bDown = false;					//是否处于下坠阶段
        private float m_fLastVertigoTime;               //上次眩晕的时间
        private float m_fVertigoTime;                   //眩晕持续时间

        public CSBaseAttackerAI(CSBaseAttacker attacker)
        {
            // Assigned before GetVariables, which reads the attacker's AI parameter string.
            m_attacker = attacker;
            GetVariables();
            m_updateController = new CSUpdateController();

            m_timeCheckPoint = new CSTimeCheckPoint();

            // Without a battle manager the priority time keeps its default of 0, so
            // GetCanCheckTarget allows a new search on every update.
            if (CSBattleMgr.f_instance != null && CSActionLimits.fs_ActionLimits.f_CheckTargetLimit != null)
            {
                m_fCheckTargetTime = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
            }
            
            m_ownCharacter = attacker as CSCharacter;
            // Reset clears the crowd-control state and loads the delayed death time in
            // milliseconds.
            Reset();
        }

        public override void OnUpdate()
        {
            // Even when the update is skipped, the check point is reset, so the next measured
            // interval does not span the skipped frames.
            if (!m_updateController.CanUpdate() || m_ownCharacter == null || UnityEngine.Time.timeScale == 0)
            {
                m_timeCheckPoint.SetCheckPoint();
                return;
            }
            m_fAddRange = 0;
            m_bAttacking = false;

            // The knock-up advances here but does not end the update; the branches below still run
            // while airborne.
            if (m_bInAir)
                InAir();

            // A slide replaces the normal logic for this update. Otherwise the logic runs only
            // when not stunned, since m_bSuffererMove is already false in the else branch.
            if (m_bSuffererMove)
            {
                SuffererMove();
            }
            else if (m_bSuffererMove || !m_bVertigo)
            {
                // Until told it is out of the wall, the character only runs its wall movement.
                if (!m_bIsOutWall)
                {
                    m_ownCharacter.DoMoveWall();
                    m_ownCharacter.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                // Runs before target selection so the team is told the first time the character
                // leaves the wall.
                CheckMoveOut();
                bool canCheck = GetCanCheckTarget();
                if (canCheck && !m_bIsCure)
                {
                    m_ownCharacter.f_bIsAttacking = false;
                    CSCheckTarget.CheckAttackTarget(m_attacker, CheckTarget);

                    //------------增加优先时间---------//
                    if (m_target != null)
                    {
                        // A fresh target gets the full priority time, during which
                        // GetCanCheckTarget keeps it unless another rule fires.
                        m_fCheckTargetTime = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
                    }
                }

                // With no target, an attacker stops and stands, while a healer returns without
                // changing its pose.
                if (m_target == null && !m_bIsCure)
                {
                    m_ownCharacter.DoStopMove();
                    m_ownCharacter.DoActionState(EActionState.eAS_Stand01);
                    m_ownCharacter.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                if (m_target == null)
                {
                    m_ownCharacter.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                if (m_ownCharacter.IsPauseAttack && !m_bIsCure)
                {
                    m_ownCharacter.DoActionState(EActionState.eAS_Stand01);
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                // While a charge skill plays, the character keeps moving regardless of range.
                if (m_ownCharacter.playChargeSkill == true)
                {
                    DoMove();
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                Vector3 pos = m_target.GetNearestPos(m_ownCharacter.f_position);
                // Distance and facing use the horizontal offset to the target's nearest point,
                // ignoring height.
                Vector3 temp = new Vector3(pos.x, 0, pos.z) - new Vector3(m_ownCharacter.f_position.x, 0, m_ownCharacter.f_position.z);

                // The direction is reassigned only when the facing is more than about 26 degrees
                // off (dot below 0.9), so small offsets leave the facing unchanged.
                if (temp != Vector3.zero && m_bCanSetDir && Vector3.Dot(m_ownCharacter.f_transRVOModel.forward, temp.normalized) < 0.9f)
                {
                    m_ownCharacter.f_vecDir = temp.normalized;
                }

                // Hysteresis for long-range units: with attackRange 5 and radii of 0.5 each, an
                // idle unit starts attacking below 6 units, but one already attacking keeps going
                // until 7.
                if (m_ownCharacter.attackRange >= 4f && m_ownCharacter.f_bIsAttacking)
                {
                    m_fAddRange++;
                }

                if (temp.magnitude < m_ownCharacter.attackRange + m_target.f_fRadius + m_ownCharacter.f_fRadius + m_fAddRange)
                {
                    // Transforming units run ReadyAttack until its tick sets m_bReadyAttack.
                    // DoAttack sets its own check point before this early return.
                    if (m_bReadyAttack)
                    {
                        DoAttack();
                        return;
                    }
                    else
                    {
                        ReadyAttack(m_ownCharacter);
                        m_timeCheckPoint.SetCheckPoint();
                        return;
                    }
                }
                else
                {
                    // When movement is blocked, ReadyMove is called every frame until a subclass
                    // sets m_bCanMove.
                    if (m_bCanMove)
                    {
                        // Leaving range drops readiness, so the next approach must run ReadyAttack
                        // again.
                        if (m_bTransAttack)
                            m_bReadyAttack = false;

                        m_ownCharacter.f_bIsAttacking = false;
                        DoMove();
                    }
                    else
                        ReadyMove(m_ownCharacter);

                    if (!m_ownCharacter.f_bIsAttacking)
                    {
                        // The priority time counts down only while chasing; once it reaches 0,
                        // GetCanCheckTarget allows a new search.
                        m_fCheckTargetTime -= m_timeCheckPoint.GetElapse();

                    }
                }
            }
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// 判断能否重新获得目标
        /// </summary>
        private bool GetCanCheckTarget()
        {
            // Returns true and lets OnUpdate search again in any of these cases: no target, the
            // character's own target cleared, a dead target, a target of another type than the
            // compared string while in view, a target that is too close for one AI type, or an
            // expired priority time.
            if (m_target == null)
                return true;
            if (m_ownCharacter.f_target == null)
                return true;

            //检查目标是否已死亡
            if (m_target.f_bIsDie == true)
                return true;

            if (m_target.f_suffererType != "敌人" && m_ownCharacter.f_bInView == true)
                return true;

            //寻血模式
            CSCharacter character = m_target as CSCharacter;
            if (character != null)
            {
                // Edge-to-edge distance: centers 4 apart with radii of 0.5 each give 3, which is
                // not below 3, so the target is kept.
                float dis = Vector3.Distance(m_ownCharacter.f_position, character.f_position) - m_ownCharacter.f_fRadius - character.f_fRadius;
                if (m_ownCharacter.f_sAIType == "离我远点" && dis < 3f)
                    return true;
            }

            if (m_fCheckTargetTime <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否在180出墙
        /// </summary>
        protected void CheckMoveOut()
        {
            // One-shot: the first update outside the wall notifies the team's fort, or its boss
            // when there is no fort, and every later call returns at once.
            if (m_bIsInOut)
                return;
            if (m_ownCharacter.f_bInsideOfWall == false)
            {
                m_bIsInOut = true;
                if (m_attacker.f_ownTeam.f_fort != null)
                {
                    m_attacker.f_ownTeam.f_fort.OnCharacterMoveOut();
                }
                else if (m_attacker.f_ownTeam.f_Boss != null)
                {
                    m_attacker.f_ownTeam.f_Boss.HaveNewSoliders();
                }
            }
        }

        /// <summary>
        /// 锁定目标的回调函数
        /// </summary>
        /// <param name="target"></param>
        protected void CheckTarget(CSBaseSufferer target)
        {
            // Both fields are set because GetCanCheckTarget also checks the character's f_target.
            m_target = target;
            m_attacker.f_target = m_target;
        }

        /// <summary>
        /// 进行攻击
        /// </summary>
        protected virtual void DoAttack()
        {
            m_ownCharacter.f_bIsAttacking = true;
            // Attacking refreshes the priority time, so a target is kept as long as it is being
            // hit.
            m_fCheckTargetTime = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;

            // Cleared on the first attack and never set again in this class.
            if (m_bTransMove)
                m_bTransMove = false;

            m_bAttacking = true;
            m_ownCharacter.Attack();
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// 移动
        /// </summary>
        private void DoMove()
        {
            if (m_ownCharacter == null)
            {
                return;
            }

            if (m_target == null)
            {
                m_ownCharacter.DoStopMove();
                m_ownCharacter.DoActionState(EActionState.eAS_Stand01);
            }
            else
            {
                m_ownCharacter.SetMoveTarget();

                // For the AI type compared here, the character moves while playing the stand clip
                // instead of the run clip.
                if (m_ownCharacter.f_sAIType == "切换状态")
                    m_ownCharacter.PlayAnimation(EActionState.eAS_Stand01, false);
                else
                    m_ownCharacter.DoActionState(EActionState.eAS_Run01);

                m_ownCharacter.DoMove();
            }
        }

        private void GetVariables()
        {
            string need = m_attacker.f_sAITypeNeed;
            // A null or empty string leaves m_sSoliderName unset.
            if (need == null || need.Length <= 0)
            {
                return;
            }
            // The first character is dropped, and the rest is split on commas into key=value
            // pairs. For example, "Xa=1,b=2" yields "a=1" and "b=2". Empty pairs, such as one
            // after a trailing comma, are skipped, and the value for the key compared below
            // becomes the soldier name.
            need = need.Substring(1, need.Length - 1);
            string[] arrPairs = need.Split(new char[] { ',' });
            for (int i = 0; i < arrPairs.Length; i++)
            {
                if (arrPairs[i].Length != 0)
                {
                    string[] arrKeyValue = arrPairs[i].Split(new char[] { '=' });
                    if (arrKeyValue[0] == "兵种")
                    {
                        m_sSoliderName = arrKeyValue[1];
                    }
                }
            }
        }
        
        public virtual void ResetTarget()
        {
            if (m_attacker == null)
                return;

            // Clearing first means a search that does not call back leaves no target.
            m_target = null;

            CSCheckTarget.CheckAttackTarget(m_attacker, CheckTarget);
            (m_attacker as CSCharacter).f_bIsAttacking = false;
        }

        public void OnAddViewRange(CSBaseEntity member)
        {
            // A newly seen entity replaces a missing target, a dead target, or one of the building
            // type compared here. Healers never take it, and entities of the excluded AI type are
            // never taken.
            if (m_target == null || m_target.f_bIsDie || m_target.f_suffererType == "建筑")
            {
                CSBaseSufferer sufferer = member as CSBaseSufferer;
                if (sufferer != null && m_bIsCure == false &&  sufferer.f_sAIType != "仙人掌")
                    CheckTarget(sufferer);
            }
        }

        public virtual void DeathImplact(Vector3 MoveDis)
        {

        }

        #region 准备进入攻击与移动状态
        /// <summary>
        /// 准备工作
        /// </summary>
        public bool f_bIsOutWall
        {
            set { m_bIsOutWall = value; }
        }

        protected virtual void ReadyAttack(CSCharacter character)
        { }

        protected virtual void ReadyMove(CSCharacter character)
        { }
        #endregion

        public void SetDeathTick()
        {
            // m_DeathTime is already in milliseconds, because Reset multiplies the configured
            // seconds by 1000.
            m_tickDeath = CSBattleMgr.f_instance.RegisterTick(OnTickDeath, (int)m_DeathTime);
        }

        private void OnTickDeath()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDeath);
            m_tickDeath = null;
            // Death runs only if the character has not died another way in the meantime.
            if (!m_attacker.f_bIsDie)
                m_attacker.Death(Vector3.zero, Vector3.zero, false);
        }

        public virtual void OnDie()
        {
            // Pending ticks are cancelled so neither fires after death.
            if (m_tickDeath != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickDeath);
                m_tickDeath = null;
            }

            if (m_tickVertigo != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickVertigo);
                m_tickVertigo = null;
            }
        }

        public virtual void OnRest()
        {
        }

        #region 眩晕
        /// <summary>
        /// 眩晕时间控制
        /// </summary>
        /// <param name="fDebuff">眩晕时间</param>
        public void SetVertigo(float fDebuff = 2f)
        {
            // Airborne characters ignore stuns.
            if (m_bInAir)
                return;

            // This is the remaining stun time, and a new stun only replaces one with less time
            // left. Example: a 2 s stun at t=10 and a 1.5 s stun at t=11 leave 1 s, so the new
            // stun restarts the timer at 1.5 s.
            float curTime = m_fVertigoTime - (UnityEngine.Time.time - m_fLastVertigoTime);
            if (curTime >= fDebuff)
                return;

            // During a typhoon no new stun is applied and the running stun tick is kept.
            if (m_bTyphoon || m_bTyphoonDown)
                return;

            // The old tick is removed so that only the newest stun ends the state.
            if (m_tickVertigo != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickVertigo);
                m_tickVertigo = null;
            }

            m_fVertigoTime = fDebuff;
            m_fLastVertigoTime = UnityEngine.Time.time;

            m_ownCharacter.f_bIsAttacking = false;

            //眩晕持续时间，在此时间内英雄无法行动，只能播放站立动作，不能移动，待机或攻击
            m_tickVertigo = CSBattleMgr.f_instance.RegisterTick(OnTickVertigo, (int)(fDebuff * 1000));
            m_bVertigo = true;
            m_ownCharacter.DoStopMove();
            m_ownCharacter.PlayAni(EActionState.eAS_Stand01, false);

            // An existing stun effect is reactivated instead of a new one being created.
            if (m_ownCharacter.f_goJiYun != null)
            {
                m_ownCharacter.f_goJiYun.gameObject.SetActive(true);
                return;
            }
            float scale = CSResSoldierScaleCfg.GetData(m_ownCharacter.f_sModelName).f_fXuanYunScale;
            m_ownCharacter.f_goJiYun = CSEffectControler.CreateParticleEffect("JiYun", Vector3.zero, fDebuff, scale, false, null, default(Quaternion), false, false, true, false).transform;            //创建昏迷特效
            m_ownCharacter.f_goJiYun.parent = m_ownCharacter.f_transRVOModel;
            // Parented to the model and placed at the title object's position, so it follows the
            // character.
            m_ownCharacter.f_goJiYun.position = m_ownCharacter.f_goTitle.transform.position;
        }

        /// <summary>
        /// 眩晕时间到
        /// </summary>
        private void OnTickVertigo()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickVertigo);
            m_tickVertigo = null;
            m_bVertigo = false;

            m_ownCharacter.DoResumeMove();

            if (m_ownCharacter.f_goJiYun != null)
                m_ownCharacter.f_goJiYun.gameObject.SetActive(false);

            // If this character is the player team's living super man, its debuff flag is cleared.
            // In manual mode its state is also switched back through ChangeSuperState.
            CSCharacter character = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
            if (character != null && !CSSuperMan.ms_Instance.f_bIsDie && character == m_ownCharacter)
            {
                CSSuperMan.ms_Instance.f_bIsDebuff = false;
                if (CSSuperMan.ms_Instance.f_bIsAuto == false)
                {
                    CSSuperMan.ms_Instance.ChangeSuperState(false, false);
                }
            }
        }
        #endregion

        #region 位移控制
        /// <summary>
        /// 目标位移
        /// </summary>
        /// <param name="fMoveDis">位移距离 fDebuff</param>
        /// <param name="vecMoveDir">位移方向</param>
        public void MakeSuffererMove(float fMoveDis, Vector3 vecMoveDir)
        {
            // A slide is refused while airborne, when its first step is blocked, or during a
            // typhoon. Otherwise RVO control stays off until SuffererMove ends the slide.
            if (m_bInAir)
                return;

            if (!SuffererCanMove(vecMoveDir))
                return;

            if (m_bTyphoon || m_bTyphoonDown)
                return;

            m_ownCharacter.SetRvoControllerActive(false);
            m_fCurMoveDis = 0f;
            m_fSuffererMoveDis = fMoveDis;
            m_vecSuffererMoveDir = vecMoveDir;
            m_bSuffererMove = true;
        }

        //目标位移
        protected void SuffererMove()
        {
            if (SuffererCanMove(m_vecSuffererMoveDir) && m_fCurMoveDis < m_fSuffererMoveDis)
            {
                // vecMoveDir acts as a velocity scaled by 5. With an interval of 0.02 s and a
                // direction of length 3, each update moves 0.3 units, so a distance of 1.5 takes 5
                // updates. Intervals over 0.1 s use Time.fixedDeltaTime instead.
                var deltaTime = m_timeCheckPoint.GetElapse() > 0.1f ? Time.fixedDeltaTime : m_timeCheckPoint.GetElapse() * 5f;
                m_ownCharacter.f_position += m_vecSuffererMoveDir * deltaTime;
                m_fCurMoveDis += (m_vecSuffererMoveDir * deltaTime).magnitude;
            }
            else
            {
                // The slide ends when blocked or when the distance is covered, which restores RVO
                // control and clears the slide state.
                m_ownCharacter.SetRvoControllerActive(true);
                m_fCurMoveDis = 0f;
                m_fSuffererMoveDis = 0f;
                m_vecSuffererMoveDir = Vector3.zero;
                m_bSuffererMove = false;
            }
        }

        //目标是否可以位移（边界问题、区域问题）
        private bool SuffererCanMove(Vector3 vecMoveDir)
        {
            // The z bound test uses the same scaled step as SuffererMove, while the wall and
            // neutral tests below add the unscaled vecMoveDir.x.
            var deltaTime = m_timeCheckPoint.GetElapse() > 0.1f ? Time.fixedDeltaTime : m_timeCheckPoint.GetElapse() * 5f;
            if (m_ownCharacter.f_position.z + vecMoveDir.z * deltaTime < CSTopRefreshSoldiers._GroundWidthMin || m_ownCharacter.f_position.z + vecMoveDir.z * deltaTime > CSTopRefreshSoldiers._GroundWidthMax)
            {
                return false;
            }

            var wall = m_ownCharacter.f_enemyTeam.f_wall;
            // Player-side characters may not cross the enemy wall's near face at x minus radius;
            // the other side is limited at x plus radius.
            if (m_ownCharacter.f_bIsPlayer && wall != null && m_ownCharacter.f_position.x + vecMoveDir.x > wall.f_position.x - wall.f_fRadius)
                return false;

            if (!m_ownCharacter.f_bIsPlayer && wall != null && m_ownCharacter.f_position.x + vecMoveDir.x < wall.f_position.x + wall.f_fRadius)
                return false;

            var lstNeutrality = CSBattleMgr.f_instance.f_lstNeutrality;
            // When the list is not empty it is indexed up to 3. The player side checks entries 0
            // and 2 and the other side entries 1 and 3, each against the entry's x minus radius in
            // the direction of motion.
            if (lstNeutrality.Count > 0)
            {
                if (m_ownCharacter.f_bIsPlayer)
                {
                    if (lstNeutrality[0] != null && vecMoveDir.x > 0f && m_ownCharacter.f_position.x + vecMoveDir.x > lstNeutrality[0].f_position.x - lstNeutrality[0].f_fRadius)
                        return false;
                    if (lstNeutrality[0] != null && vecMoveDir.x < 0f && m_ownCharacter.f_position.x + vecMoveDir.x < lstNeutrality[0].f_position.x - lstNeutrality[0].f_fRadius)
                        return false;
                    if (lstNeutrality[2] != null && vecMoveDir.x > 0f && m_ownCharacter.f_position.x + vecMoveDir.x > lstNeutrality[2].f_position.x - lstNeutrality[2].f_fRadius)
                        return false;
                    if (lstNeutrality[2] != null && vecMoveDir.x < 0f && m_ownCharacter.f_position.x + vecMoveDir.x < lstNeutrality[2].f_position.x - lstNeutrality[2].f_fRadius)
                        return false;
                }
                else
                {
                    if (lstNeutrality[1] != null && vecMoveDir.x > 0f && m_ownCharacter.f_position.x + vecMoveDir.x > lstNeutrality[1].f_position.x - lstNeutrality[1].f_fRadius)
                        return false;
                    if (lstNeutrality[1] != null && vecMoveDir.x < 0f && m_ownCharacter.f_position.x + vecMoveDir.x < lstNeutrality[1].f_position.x - lstNeutrality[1].f_fRadius)
                        return false;
                    if (lstNeutrality[3] != null && vecMoveDir.x > 0f && m_ownCharacter.f_position.x + vecMoveDir.x > lstNeutrality[3].f_position.x - lstNeutrality[3].f_fRadius)
                        return false;
                    if (lstNeutrality[3] != null && vecMoveDir.x < 0f && m_ownCharacter.f_position.x + vecMoveDir.x < lstNeutrality[3].f_position.x - lstNeutrality[3].f_fRadius)
                        return false;
                }
            }

            // Regardless of direction, player-side characters stop at entry 1's left face and the
            // other side at entry 2's right face, matching the limits in SetFlyEndPos.
            if (m_ownCharacter.f_bIsPlayer && lstNeutrality.Count > 0 && lstNeutrality[1] != null && m_ownCharacter.f_position.x + vecMoveDir.x > lstNeutrality[1].f_position.x - lstNeutrality[1].f_fRadius)
                return false;

            if (!m_ownCharacter.f_bIsPlayer && lstNeutrality.Count > 0 && lstNeutrality[2] != null && m_ownCharacter.f_position.x + vecMoveDir.x < lstNeutrality[2].f_position.x + lstNeutrality[2].f_fRadius)
                return false;

            return true;
        }

        /// <summary>
        ///     击飞效果 
        /// 以vecStart为起点，vecEnd为终点抛出物体，效果类似投掷物投掷，最高点取起止点的中点位置
        /// </summary>
        /// <param name="attacker">攻击者</param>
        /// <param name="vecStart">起点 （起点与终点均为Vector3.zero时内部自行计算）</param>
        /// <param name="vecEnd">终点（起点与终点均为Vector3.zero时内部自行计算）</param>
        public void MakeInAir(CSCharacter attacker, Vector3 vecStart,Vector3 vecEnd)
        {
            // Slide and stun are cleared before the typhoon check, so they are dropped even when
            // the knock-up is refused. The stun tick stays registered, and OnTickVertigo still
            // runs when it fires.
            if (m_bSuffererMove)
            {
                m_fCurMoveDis = 0f;
                m_fSuffererMoveDis = 0f;
                m_vecSuffererMoveDir = Vector3.zero;
                m_bSuffererMove = false;
            }

            if (m_bVertigo)
                m_bVertigo = false;

            if (m_bTyphoon || m_bTyphoonDown)
                return;

            m_bInAir = true;
            m_bDown = false;

            m_ownCharacter.SetRvoControllerActive(false);
            // Resetting the check point makes the first InAir step measure from the launch.
            m_timeCheckPoint.SetCheckPoint();

            SetParabolic(attacker, vecStart, vecEnd);
        }

        //设置击飞目标物体的抛物线
        private void SetParabolic(CSCharacter attacker, Vector3 vecStart,Vector3 vecEnd)
        {
            Vector3 start, end;
            // When both points are zero, the character is thrown 5 units away from the attacker
            // and SetFlyEndPos clamps the end. SetFlyEndPos reads m_FlyDir, so the direction must
            // be set first.
            if (vecStart == Vector3.zero && vecEnd == Vector3.zero)
            {
                m_FlyDir = (m_ownCharacter.f_position - attacker.f_position).normalized;
                // The height is zeroed after normalizing, so a launch with a vertical component
                // gives a horizontal direction shorter than 1.
                m_FlyDir.y = 0;
                start = m_ownCharacter.f_position;
                end = SetFlyEndPos();
            }
            else
            {
                m_FlyDir = (vecEnd - vecStart).normalized;
                m_FlyDir.y = 0;
                start = vecStart;
                end = vecEnd;
            }

            // Horizontal speed is five times the character's move speed, split along the flying
            // direction.
            m_fSpeedX = m_ownCharacter.f_fMoveSpeed * m_FlyDir.x * 5f;
            m_fSpeedZ = m_ownCharacter.f_fMoveSpeed * m_FlyDir.z * 5f;

            // The top lies at the midpoint of start and end, measured along the flying direction.
            m_fTopX = Vector3.Dot(start + end, m_FlyDir) / 2;
            m_fTopY = 2;	//为了美观，高度设置统一

            // The curve is y = k(s - topX)^2 + topY, where s is the position measured along the
            // flying direction, with the top fixed at height 2. For example, start s 0 at height 0
            // and end s of 4 give topX 2 and k -0.5.
            m_fK = (start.y - m_fTopY) / Mathf.Pow(Vector3.Dot(start, m_FlyDir) - m_fTopX, 2);
        }

        //设置击飞落点
        private Vector3 SetFlyEndPos()
        {
            // Each clamp below keeps the end 1 unit clear of the ground edge, the enemy wall face,
            // or the neutral entry face.
            Vector3 vecEnd = m_ownCharacter.f_position + m_FlyDir * 5f;
            //边界问题
            if (vecEnd.z < CSTopRefreshSoldiers._GroundWidthMin)
                vecEnd = new Vector3(vecEnd.x, vecEnd.y, CSTopRefreshSoldiers._GroundWidthMin + 1);
            if (vecEnd.z > CSTopRefreshSoldiers._GroundWidthMax)
                vecEnd = new Vector3(vecEnd.x, vecEnd.y, CSTopRefreshSoldiers._GroundWidthMax - 1);

            var wall = m_ownCharacter.f_enemyTeam.f_wall;
            if (m_ownCharacter.f_bIsPlayer && wall != null && vecEnd.x > wall.f_position.x - wall.f_fRadius)
                vecEnd = new Vector3(wall.f_position.x - wall.f_fRadius - 1, vecEnd.y, vecEnd.z);

            if (!m_ownCharacter.f_bIsPlayer && wall != null && vecEnd.x < wall.f_position.x + wall.f_fRadius)
                vecEnd = new Vector3(wall.f_position.x + wall.f_fRadius + 1, vecEnd.y, vecEnd.z);

            var lstNeutrality = CSBattleMgr.f_instance.f_lstNeutrality;
            if (m_ownCharacter.f_bIsPlayer && lstNeutrality.Count > 0 && lstNeutrality[1] != null && vecEnd.x > lstNeutrality[1].f_position.x - lstNeutrality[1].f_fRadius)
                vecEnd = new Vector3(lstNeutrality[1].f_position.x - lstNeutrality[1].f_fRadius - 1, vecEnd.y, vecEnd.z);

            if (!m_ownCharacter.f_bIsPlayer && lstNeutrality.Count > 0 && lstNeutrality[2] != null && vecEnd.x < lstNeutrality[2].f_position.x + lstNeutrality[2].f_fRadius)
                vecEnd = new Vector3(lstNeutrality[2].f_position.x + lstNeutrality[2].f_fRadius + 1, vecEnd.y, vecEnd.z);

            return vecEnd;
        }

        //击飞对象移动更新
        private void InAir()
        {
            // Horizontal motion is linear in the elapsed time; only the height comes from the
            // curve.
            float x = m_ownCharacter.f_position.x + m_fSpeedX * m_timeCheckPoint.GetElapse();
            float z = m_ownCharacter.f_position.z + m_fSpeedZ * m_timeCheckPoint.GetElapse();
            // Height depends on the position measured along the flying direction.
            float y = m_fK * Mathf.Pow(x * m_FlyDir.x + z * m_FlyDir.z - m_fTopX, 2) + m_fTopY;

            Vector3 pos = new Vector3(x, y, z);
            m_ownCharacter.f_position = pos;
            m_ownCharacter.SetDir(m_ownCharacter.f_vecDir + Vector3.up*10);

            // Landing is accepted only after the character has risen above topY minus 1 (height
            // 1), so starting at ground height does not end the flight at once.
            if (m_ownCharacter.f_position.y > m_fTopY - 1)
                m_bDown = true;

            float height = CSBattleMgr.f_instance.GetFloorHeight(m_ownCharacter.f_position).y;
            // Landing within 0.05 of the floor sets the flying direction as the facing and
            // re-enables RVO control.
            if (m_ownCharacter.f_position.y <= height + 0.05f && m_bDown)
            {
                m_bInAir = false;
                m_ownCharacter.f_vecDir = m_FlyDir;
                m_ownCharacter.SetRvoControllerActive(true);
            }
        }
        #endregion

        private void Reset()
        {
            m_fSuffererMoveDis = 0f;
            m_fCurMoveDis = 0f;
            m_bInAir = false;
            m_bTyphoon = false;
            m_bTyphoonDown = false;
            m_bSuffererMove = false;
            m_bVertigo = false;
            m_FlyDir = Vector3.zero;
            m_fSpeedX = 0;
            m_fSpeedZ = 0;
            m_fTopX = 0;
            m_fTopY = 0;
            m_fK = 0;
            m_bDown = false;
            // The configured time in seconds is stored in milliseconds for SetDeathTick.
            m_DeathTime = CSBattleValueCfg.GetData("电池兵死亡时间").f_fNum * 1000;
        }

        public bool f_bVertigo
        { get { return m_bVertigo; } }
    }
}
