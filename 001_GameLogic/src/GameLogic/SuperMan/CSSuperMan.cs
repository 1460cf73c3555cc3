/*
 * Drives the player's hero by hand while the battle is not in auto mode. Each update it does one
 * of three things: walks the hero toward a chosen point, chases and strikes the team's assigned
 * target, or stands and strikes any target that comes within reach. ChangeSuperState switches
 * between this manual control and the hero's own AI, stopping or resuming the AI and registering
 * or unregistering this object for updates. SetSuperManMovePos picks the destination, cutting it
 * short before non-player neutral units or the enemy wall and clamping it at the enemy fort, and
 * ShowMovePos marks that point with an arrow. During the hero move guide, OnUpdate first hands
 * control to HeroMoveGuide, which leads the hero through two target areas.
 */
using GameLogic.Fight.Sufferer;
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameEngine.TimeMgr;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene.Update;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Guide;
using GameLogic.UI.Demo2Scene.Guide;
using GameEngine.Tick;
using GameLogic.UI;
using GameLogic.UI.RoadSignAndMiniMap;
using GameLogic.Framework;
using GameLogic.Common;

namespace GameLogic.SuperMan
{
    public class CSSuperMan : IUpdateObserver
    {
        /// <summary>
        /// Set by the constructor to the newest instance; ShowMovePos reaches the arrow through it.
        /// </summary>
        public static CSSuperMan ms_Instance;
        public static bool _bIsHeroOnBattle = false;
        private Vector3 m_MovePos;
        private GameObject m_goJianTou;
        private CSTimeCheckPoint m_timeCheckPoint;
        /// <summary>
        /// Target checked by the idle branch of OnUpdate, refreshed from the hero's f_target on
        /// each update.
        /// </summary>
        private CSBaseSufferer m_CheckAttackTarget;
        private CSCharacter m_SuperMan;
        /// <summary>
        /// Copy of the team's f_SuperManTarget, refreshed on every chase update.
        /// </summary>
        private CSBaseSufferer m_AttackTarget;

        CSTick m_tickJianTou;
        Animation m_aniJianTou;
        /// <summary>
        /// Countdown before the idle branch forces a new target search. It is reset to 500 * 0.001f
        /// = 0.5 after each strike or search and reduced by GetElapse() on each idle update.
        /// </summary>
        float m_fCheckEnemyTime;
        bool m_bMove;
        bool m_bAttack;
        bool m_bIsDie;
        /// <summary>
        /// True while the hero's own AI drives it; ChangeSuperState is the only shown method that
        /// changes it.
        /// </summary>
        bool m_bIsAuto;
        bool m_bIsDebuff;
        /// <summary>
        /// Last m_bChange value passed to ChangeSuperState; the swap-button animation only replays
        /// when a new value differs from it.
        /// </summary>
        bool m_bChangePlay;
        /// <summary>
        /// One-shot tick that reopens touch input during the move guide; while it is non-null, the
        /// first-phase block of HeroMoveGuide is skipped.
        /// </summary>
        CSTick m_tickHeroGuide;
        bool m_bIsEndSkill = true;
        public CSSuperMan()
        {
            ms_Instance = this;
            m_timeCheckPoint = new CSTimeCheckPoint();
            // Arrow marker for the chosen move point, kept hidden until ShowMovePos; if creation
            // returns null, its animation is never looked up.
            m_goJianTou = CSEffectControler.CreateParticleEffect("HeroJianTou", Vector3.zero, 1, 1, false, null, default(Quaternion), false, false, true, false);
            if (m_goJianTou != null)
            {
                m_aniJianTou = m_goJianTou.GetComponentInChildren<Animation>();
                m_goJianTou.SetActive(false);
            }
            m_bMove = false;
            m_bAttack = false;
            m_AttackTarget = null;
            m_CheckAttackTarget = null;
            m_fCheckEnemyTime = 500 * 0.001f;
            // Registers for updates at once, so a new instance starts in manual control (m_bIsAuto
            // is false) before ChangeSuperState is ever called.
            CSUpdateMgr.RegisterUpdate(this);
        }
        //是否改变状态，
        //@is_Play是否改变成自动
        //@is_Change判断主将死的时候是通用还是自己，如果是自己主动的，那么主将就不交换，如果是死亡引起的，那么自动状态下，两个玩家的前后排英雄要调换位置
        public void ChangeSuperState(bool m_bIsPlay, bool m_bChange, bool skillOver = false)
        {
            // Asking for the mode already in force does nothing, not even the button animation
            // below.
            if (m_bIsAuto == m_bIsPlay)
                return;

            // A change of m_bChange replays the swap-button animation, with its argument inverted:
            // false plays it with true, true with false.
            if (m_bChangePlay != m_bChange)
            {
                m_bChangePlay = m_bChange;
                //主动状态下，主将死，在转换状态的时候，两个玩家的前后排英雄要调换位置
                if (!m_bChangePlay)
                {
                    SCR_HeroChangeFight.ms_instance.PlayHeroChangeBtnAni(true);
                }
                else
                {
                    SCR_HeroChangeFight.ms_instance.PlayHeroChangeBtnAni(false);
                }
            }

            m_bIsAuto = m_bIsPlay;
            if (m_bIsAuto)
            {
                // Entering auto: drops any pending walk or chase and the arrow, and stops OnUpdate
                // so it no longer moves the hero while its AI runs.
                Clear();
                //点击自动，停住蓄力英雄，不继续向前移动了
                CSUpdateMgr.UnRegisterUpdate(this);
                if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null)
                {
                    m_SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
                    m_SuperMan.ResumeAI(true);
                }
            }
            else
            {
                // Entering manual: the move point is set to where the hero stands, so no walk
                // starts until a new point is given, and the AI is stopped.
                if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null)
                {
                    m_SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
                    m_MovePos = m_SuperMan.f_position;
                    m_SuperMan.StopAI();
                }
                // Resetting the checkpoint before registering keeps the first GetElapse() in
                // OnUpdate from counting the time spent in auto mode.
                m_timeCheckPoint.SetCheckPoint();
                CSUpdateMgr.RegisterUpdate(this);
            }
        }

        /// <summary>
        /// Cancels a walk or chase, hides the arrow and drops its animation tick, but unlike
        /// UnRegisterUpdate it keeps updates running and keeps the arrow object.
        /// </summary>
        public void Clear()
        {
            m_bMove = false;
            m_bAttack = false;

            if (m_goJianTou != null)
                m_goJianTou.SetActive(false);

            if (m_tickJianTou != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickJianTou);
            }
            m_tickJianTou = null;
        }

        public bool f_bIsDebuff
        {
            get { return m_bIsDebuff; }
            set { m_bIsDebuff = value; }
        }
        public Vector3 f_MovePos
        {
            get { return m_MovePos; }
            set { m_MovePos = value; }
        }

        public bool f_bMove
        {
            get { return m_bMove; }
            set
            {
                // Setting true also clears the hero's f_target, while setting false leaves it
                // alone; m_SuperMan must already be set.
                m_bMove = value;
                if (m_bMove)
                {
                    m_SuperMan.f_target = null;
                }
            }
        }

        public bool f_bAttack
        {
            get { return m_bAttack; }
            set { m_bAttack = value; }
        }

        public bool f_bIsDie
        {
            get { return m_bIsDie; }
            set { m_bIsDie = value; }
        }

        public GameObject f_goJianTou
        {
            get { return m_goJianTou; }
            set { m_goJianTou = value; }
        }

        /// <summary>
        /// Detaches this controller: clears the team's hero reference, marks the hero dead,
        /// destroys the arrow and stops both the updates and the arrow tick.
        /// </summary>
        public void UnRegisterUpdate()
        {
            CSBattleMgr.f_instance.f_playerTeam.f_SuperMan = null;
            m_bIsDie = true;

            if (m_goJianTou != null)
                GameObject.Destroy(m_goJianTou);

            CSUpdateMgr.UnRegisterUpdate(this);

            if (m_tickJianTou != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickJianTou);
            }
            m_tickJianTou = null;
        }

        /// <summary>
        /// 主将的移动引导
        /// </summary>
        void HeroMoveGuide()
        {
            // Acts only once the hero is within 2 units of the current guide area. The first
            // arrival swaps in a new area beside the wall, and an arrival after
            // _isHeroMoveGuideOver1 is set ends the guide.
            if (CSCommunication._heroMoveGuide != null 
                && Vector3.Distance(m_SuperMan.f_position,CSCommunication._heroMoveGuide.transform.position) < 2)
            {
                GameObject.Destroy(CSCommunication._heroMoveGuide);
                this.Clear();

                // Touch input is blocked here; in the first phase, only OpenTouchEvent reopens it,
                // after the tick registered below.
                SCR_DragAndScale._instance.GuideStopTouch();
                //将第一次标志置为true 第二次就跳到第二步
                if (CSCommunication._isHeroMoveGuideOver1)
                {
                    //将主将移动引导的第二次标志位置为true
                    CSCommunication._isHeroMoveGuideOver2 = true;
                    // Second arrival: the finish flag set above also makes OnUpdate return early;
                    // this call stops updates and hands over to the skill-button guide.
                    CSUpdateMgr.UnRegisterUpdate(this);                    
                    SCR_DragAndScale._instance.GuideStopTouch();

                    SCR_PassiveSkillBtn._instance.ControlSkillBtn(true);

                    SCR_PassiveSkillBtn._instance.CreateWireFrame();

                    m_bMove = false;
                    m_SuperMan.ResetTarget();
                    m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);

                    if (m_goJianTou != null)
                        m_goJianTou.SetActive(false);
                    return;
                }

                //弹出框玩法
                if (m_tickHeroGuide == null)
                {
                    // First arrival, and only if no touch tick is pending: marks phase one done
                    // and places the next area 3 units right of the player's wall and 0.5 up.
                    CSCommunication._isHeroMoveGuideOver1 = true;
                    Vector3 pos = CSBattleMgr.f_instance.f_playerTeam.f_wall.f_position + Vector3.right * 3;
                    CSCommunication._heroMoveGuide = CSPrefabMgr.CreateGameObject("HeroGuideMoveArea");
                    CSCommunication._heroMoveGuide.transform.position = pos + Vector3.up * 0.5f;

                    Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
                    Camera UICamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();

                    // The area's world position goes to screen space with the main camera, back to
                    // world space with the GUI camera at z 0, then into the UI root's local space,
                    // which is what CSWireFrame is given here.
                    Vector3 posTipFrame = CSCommunication._heroMoveGuide.transform.position;
                    posTipFrame = mainCamera.WorldToScreenPoint(posTipFrame);
                    posTipFrame.z = 0;
                    posTipFrame = UICamera.ScreenToWorldPoint(posTipFrame);
                    posTipFrame = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(posTipFrame);


                    // Shows the prompt frame beside the new area; a tick of (int)(1 * 100) = 100
                    // then calls OpenTouchEvent to reopen touch.
                    CSWireFrame.CreateWireFrame(posTipFrame, 100, 100, CSWireFrame.TipPos.Right, "点击移动到这里", false, true, true, false);

                    //开启倒计时 重新注册英雄引导
                    m_tickHeroGuide = CSBattleMgr.f_instance.RegisterTick(OpenTouchEvent, (int)(1 * 100));
                }

                // Both phases leave the hero standing with its target reset and the arrow hidden;
                // the second phase does this itself before returning.
                m_bMove = false;
                m_SuperMan.ResetTarget();
                m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);

                if (m_goJianTou != null)
                    m_goJianTou.SetActive(false);
            }
        }

        public void OnUpdate()
        {
            // Nothing moves while the team has no hero, but the checkpoint at the end is still
            // reset, so the next elapse stays short.
            if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null)
            {
                m_SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
                if (m_bMove)
                {
                    // During the move guide, HeroMoveGuide runs first; once it has set
                    // _isHeroMoveGuideOver2, this update ends here, before the checkpoint reset.
                    if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
                    {
                        HeroMoveGuide();
                        if (CSCommunication._isHeroMoveGuideOver2)
                            return;
                    }

                    // Walks until within 0.5 units of m_MovePos. The direction is flattened to y =
                    // 0, and each step is speed times elapse; for example, speed 4 and elapse 0.02
                    // move 0.08 units.
                    if (Vector3.Distance(m_SuperMan.f_position, m_MovePos) > 0.5f)
                    {
                        Vector3 dir = m_MovePos - m_SuperMan.f_position;
                        dir.y = 0.0f;
                        m_SuperMan.f_quaRotation = Quaternion.LookRotation(dir.normalized);
                        m_SuperMan.f_position += m_SuperMan.f_fMoveSpeed * dir.normalized * m_timeCheckPoint.GetElapse();
                        m_SuperMan.PlayAni(EActionState.eAS_Run01, true);
                        SCR_MiniMapController._instance.UpdateSoldierSign(m_SuperMan._characterMapSign.transform, m_SuperMan.f_position);
                        m_SuperMan.f_bIsAttacking = false;
                        CSDll2Unity.UpdateSliderPos(m_SuperMan.f_uEntityId, m_SuperMan.f_goTitle.transform.position); //更新标题位置和技能条位置
                    }
                    else
                    {
                        // Arrived: stop walking, reset the target, stand and hide the arrow.
                        m_bMove = false;
                        m_SuperMan.ResetTarget();
                        m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);

                        if (m_goJianTou != null)
                            m_goJianTou.SetActive(false);
                    }
                }
                else if (m_bAttack)
                {
                    // Chase mode re-reads the target from the team on each update, so a change
                    // there redirects the hero at once; the target must not be null, since
                    // GetNearestPos is called on it.
                    CSBaseSufferer attacktarget = CSBattleMgr.f_instance.f_playerTeam.f_SuperManTarget;
                    m_AttackTarget = attacktarget;
                    m_SuperMan.f_target = m_AttackTarget;
                    Vector3 pos = m_AttackTarget.GetNearestPos(m_SuperMan.f_position);
                    // Distance to the target's nearest point on the ground plane; the facing only
                    // changes when that distance is not zero.
                    Vector3 distance = new Vector3(pos.x, 0, pos.z) - new Vector3(m_SuperMan.f_position.x, 0, m_SuperMan.f_position.z);
                    if (distance.normalized != Vector3.zero)
                        m_SuperMan.f_vecDir = distance.normalized;

                    // In reach when closer than attack range plus both radii; for example, range
                    // 2, target radius 1 and hero radius 0.5 strike under 3.5. The move point is
                    // pinned to the hero's spot and the search timer is reset.
                    if (distance.magnitude < (m_SuperMan.attackRange + m_AttackTarget.f_fRadius + m_SuperMan.f_fRadius))
                    {
                        m_SuperMan.Attack();
                        m_SuperMan.f_bIsAttacking = true;
                        m_MovePos = m_SuperMan.f_position;
                        m_fCheckEnemyTime = 500 * 0.001f;
                    }
                    else
                    {
                        // Out of reach: runs toward the target's centre, not its nearest point,
                        // again flattened to y = 0.
                        Vector3 attackPos = m_AttackTarget.f_position - m_SuperMan.f_position;
                        attackPos.y = 0;
                        if (attackPos.normalized != Vector3.zero)
                            m_SuperMan.f_vecDir = attackPos.normalized;
                        m_SuperMan.f_position += m_SuperMan.f_fMoveSpeed * attackPos.normalized * m_timeCheckPoint.GetElapse();
                        m_SuperMan.PlayAni(EActionState.eAS_Run01, true);
                        SCR_MiniMapController._instance.UpdateSoldierSign(m_SuperMan._characterMapSign.transform, m_SuperMan.f_position);
                        m_SuperMan.f_bIsAttacking = false;
                        CSDll2Unity.UpdateSliderPos(m_SuperMan.f_uEntityId, m_SuperMan.f_goTitle.transform.position); //更新标题位置和技能条位置
                    }
                }
                else
                {
                    // While the hero guide is open, the idle hero only stands and counts the timer
                    // down, without looking for targets. Standing is skipped once the move guide
                    // has finished and the crowd-attack guide has started.
                    if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
                    {
                        if (!CSCommunication._isHeroMoveGuideOver2 || !CSCommunication._isStartCrowdAttackGuide)
                        {
                            m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);
                        }

                        m_fCheckEnemyTime -= m_timeCheckPoint.GetElapse();

                        m_timeCheckPoint.SetCheckPoint();

                        return;
                    }
                    //蓄力状态下，搜索一下附近是否有敌人
                    m_CheckAttackTarget = m_SuperMan.f_target;
                    // A new target is requested when there is none, it is dead, or the timer has
                    // run out; ResetTarget's choice is read back from f_target. With an elapse of
                    // 0.1 per update, the 0.5 timer runs out after about five updates.
                    if (m_CheckAttackTarget == null || m_CheckAttackTarget.f_bIsDie || m_fCheckEnemyTime <= 0)
                    {
                        m_SuperMan.ResetTarget();
                        m_fCheckEnemyTime = 500 * 0.001f;
                        m_CheckAttackTarget = m_SuperMan.f_target;
                    }

                    if (m_CheckAttackTarget != null)
                    {
                        Vector3 pos = m_CheckAttackTarget.GetNearestPos(m_SuperMan.f_position);
                        // Unlike the chase branch, this distance keeps its y component.
                        Vector3 distance = new Vector3(pos.x, pos.y, pos.z) - new Vector3(m_SuperMan.f_position.x, m_SuperMan.f_position.y, m_SuperMan.f_position.z);
                        if (distance.normalized != Vector3.zero)
                            m_SuperMan.f_vecDir = distance.normalized;

                        // In reach the hero strikes without moving, otherwise it just stands; the
                        // idle hero never walks toward a target.
                        if (distance.magnitude < (m_SuperMan.attackRange + m_CheckAttackTarget.f_fRadius + m_SuperMan.f_fRadius))
                        {
                            m_SuperMan.Attack();
                            m_SuperMan.f_bIsAttacking = true;
                            m_fCheckEnemyTime = 500 * 0.001f;
                        }
                        else
                        {
                            m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);
                        }
                    }
                    m_fCheckEnemyTime -= m_timeCheckPoint.GetElapse();
                }
            }

            // Runs on every path that does not return early, so GetElapse() measures from the
            // previous update.
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// 每打完一关，设置主将的位置
        /// </summary>
        public void ResetGuideHeroPos()
        {
            // Places the hero 2 units right of the player's fort; m_SuperMan must already have
            // been set by an earlier update or call.
            m_SuperMan.f_position = CSBattleMgr.f_instance.f_playerTeam.f_fort.f_position + Vector3.right * 2;
        }

        void OpenTouchEvent()
        {
            // One-shot: unregisters its own tick and clears the handle, so HeroMoveGuide's
            // first-phase block can run again, then reopens touch.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickHeroGuide);
            m_tickHeroGuide = null;
            SCR_DragAndScale._instance.GuideOpenTouch();
        }

        public bool f_bIsAuto
        {
            get { return m_bIsAuto; }
        }

        /// <summary>
        /// 当跑动的时候，碰到boss，主将在使用完技能后要跑到最远的友军单位后面，
        /// 所以不能使用回调函数，要用类来字段记录更改状态，然后在OnUpdate中判断状态
        /// </summary>
        public bool f_bIsEndSkill
        {
            get { return m_bIsEndSkill; }
            set { m_bIsEndSkill = value; }
        }

        /// <summary>
        /// 关卡开始时，主将冲向敌人，再进入主将蓄力的状态
        /// </summary>
        public void SetSuperManState()
        {
            // Ends a chase and makes the hero stand, leaving m_bMove as it was; does nothing
            // before m_SuperMan is first set.
            if (m_SuperMan != null)
            {
                m_bAttack = false;
                m_SuperMan.f_bIsAttacking = false;
                m_SuperMan.PlayAni(EActionState.eAS_Stand01, true);
            }
        }

        /// <summary>
        /// 按下蓄力按钮
        /// </summary>
        public bool SetSuperManMovePos(Vector3 vecPos, bool bSetMovePos = true)
        {
            // The result stays true unless an obstacle shortens the path; the fort clamp below
            // does not change it.
            bool bIsPlayMove = true;
            // Returns false without touching m_MovePos when the team has no hero.
            m_SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan as CSCharacter;
            if (m_SuperMan == null)
                return false;

            //将士兵、中立目标、小怪塔、boss、墙构成一个列表，每次英雄移动的时候，根据英雄当前的后前位置与列表里的目标位置比较，如果有不为自身角色，则进进行计算
            List<CSBaseSufferer> allIter = new List<CSBaseSufferer>();
            int i;
            // Obstacles are all neutral units plus the enemy wall, if there is one; null entries
            // and player-owned entries are skipped below.
            for (i = 0; i < CSBattleMgr.f_instance.f_lstNeutrality.Count; i++)
            {
                allIter.Add(CSBattleMgr.f_instance.f_lstNeutrality[i]);
            }

            CSWall wall = CSBattleMgr.f_instance.f_enemyTeam.f_wall;
            if (wall != null)
                allIter.Add(wall);

            // minDis is never lowered, so every obstacle passes its distance test. Because vecPos
            // shrinks as each obstacle is applied, a later obstacle only counts if it lies short
            // of the point already chosen.
            float minDis = float.MaxValue;
            for (i = 0; i < allIter.Count; i++)
            {
                if (allIter[i] != null && allIter[i].f_bIsPlayer != true)
                {
                    //向前移动
                    if (vecPos.x > m_SuperMan.f_position.x && allIter[i].f_position.x > m_SuperMan.f_position.x && allIter[i].f_position.x < vecPos.x)
                    {
                        if (allIter[i].f_position.x - m_SuperMan.f_position.x < minDis)
                        {
                            // Forward example: hero at x 0, target at x 10 and a neutral at x 6
                            // with radius 1 give a stop at x 6 - 2 = 4, taking the neutral's y and
                            // z too. A wall at x 8 then no longer qualifies.
                            vecPos = allIter[i].f_position + Vector3.left * (allIter[i].f_fRadius + 1);
                            bIsPlayMove = false;
                        }
                    }
                    else if (vecPos.x < m_SuperMan.f_position.x && allIter[i].f_position.x < m_SuperMan.f_position.x && allIter[i].f_position.x > vecPos.x && m_SuperMan.f_position.x - allIter[i].f_position.x < minDis)
                    {
                        // Backward moves mirror this, stopping radius + 1 to the right of the
                        // obstacle.
                        vecPos = allIter[i].f_position + Vector3.right * (allIter[i].f_fRadius + 1);
                        bIsPlayMove = false;
                    }
                }
            }

            CSFort fort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
            // A point beyond the enemy fort's near edge (fort x minus its radius) is replaced by
            // that edge point.
            if (fort != null && vecPos.x > fort.f_position.x - fort.f_fRadius)
            {
                vecPos = fort.f_position + Vector3.left * fort.f_fRadius;
            }
            // With bSetMovePos false, the clipped point is only computed and reported, not stored.
            if (bSetMovePos)
                m_MovePos = vecPos;
            return bIsPlayMove;
        }

        public void ShowMovePos(Vector3 vecPos)
        {
            // Moves the arrow to the point and plays the jiantou clip; any pending arrow tick is
            // replaced, so each call restarts the 2500 delay.
            ms_Instance.f_goJianTou.transform.position = vecPos;
            ms_Instance.f_goJianTou.SetActive(true);
            m_aniJianTou.Play("jiantou");
            if (m_tickJianTou != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickJianTou);
            }

            m_tickJianTou = CSBattleMgr.f_instance.RegisterTick(OnTickShowMovePos, 2500);
        }

        void OnTickShowMovePos()
        {
            // Fires once: drops its own tick, then switches the arrow to the jiantou1 clip on
            // loop.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickJianTou);
            m_tickJianTou = null;
            m_aniJianTou["jiantou1"].wrapMode = WrapMode.Loop;
            m_aniJianTou.Play("jiantou1");
        }
    }
}
