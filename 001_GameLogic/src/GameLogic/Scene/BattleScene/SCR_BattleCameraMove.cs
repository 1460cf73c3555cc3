/*
 * Moves the battle camera sideways and sets its zoom every frame, based on where both armies and
 * both forts are and on the player's drag gestures. Update reads a state from CSCameraAnimatorRule
 * and acts on it: follow the player's front soldier, sweep for the horizontal shockwave skill, or
 * ease toward a frozen point; in drag state it does nothing until Timer switches back to following
 * after a configured delay. GetPlayerFront and GetEnemyFront run first on each started frame, and
 * GetPlayerFront chooses m_curCharacter, which the follow logic chases using formulas that make
 * the camera arrive at a chosen speed. Unless a skill is running, GetMaxGears then picks a zoom
 * gear from attack ranges, air units and the population in view, and sends it through
 * CSDll2Unity.CameraAutoMove. Init must run before the first Update, and the left and right
 * borders only get their values when CameraToLeftBorder finishes.
 */
using UnityEngine;
using System.Collections.Generic;

using GameEngine.TimeMgr;


using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Scene.BattleScene
{
    /// <summary>
    /// Singleton component on the camera object; f_instance is assigned in Init, not in Start, so
    /// it stays null until Init is called.
    /// </summary>
    internal class SCR_BattleCameraMove : MonoBehaviour
    {
        /// <summary>
        /// Run state of the followed soldier as last acted on. It is set to the opposite of the
        /// current state when the soldier changes or a drag ends, so the next stop branch computes
        /// its deceleration once.
        /// </summary>
        private bool m_bPreIsRun = true;
        /// <summary>
        /// Set by DoSkillHorizontalShockWave and cleared once the player fort is at or right of 15%
        /// of the screen width; after that the shockwave only pans right.
        /// </summary>
        private bool m_bIsMoveToFort = true;
        /// <summary>
        /// Player front x from GetPlayerFront, refreshed on each started frame; -100 only holds
        /// until the first refresh.
        /// </summary>
        private float m_fPlayerFrontPosX = -100;
        /// <summary>
        /// Seconds of real time that both Timer and AutoScaleTimer wait before handing control
        /// back; Start overwrites it from config.
        /// </summary>
        private float m_fTimerCount = 1;
        /// <summary>
        /// False from a drag end until AutoScaleTimer expires; while false, GetMaxGears forces gear
        /// 4 instead of choosing one.
        /// </summary>
        private bool m_bIsAutoScale = true;
        /// <summary>
        /// Also settable through f_bIsFinishDragScale. A drag end turns auto scale off, and Update
        /// runs the auto scale countdown, only when this is true.
        /// </summary>
        private bool m_bIsFinishDragScale = true;
        /// <summary>
        /// One-shot latch so that Update stamps m_fAutoScaleEndTime only on the first frame of the
        /// countdown; DragCamera and AutoScaleTimer re-arm it.
        /// </summary>
        private bool m_bIsSetAutoScale = true;
        /// <summary>
        /// Zoom speed multiplier used for freeze, for forced gear 4, and for the first automatic
        /// zoom after a drag toggle.
        /// </summary>
        private float m_fSpeedFactor = 1;

        /// <summary>
        /// Loads the hand-back delay, the drag speed factor and m_uDefaultGears from battle config;
        /// m_uDefaultGears is the zoom used when nobody is counted in view or no soldier is
        /// followed.
        /// </summary>
        void Start()
        {
            m_fTimerCount = CSBattleValueCfg.GetData("摄像机自动回归时间").f_fNum;
            m_fSpeedFactor = CSBattleValueCfg.GetData("拖动摄像机快速抬起的速度系数").f_fNum;
            m_uDefaultGears = CSBattleValueCfg.GetData("没有兵的时候摄像机默认档位").num;
        }
        /// <summary>
        /// Must be called before the first Update, which dereferences the camera transform, the
        /// time checkpoint and the speeds set here.
        /// </summary>
        public void Init()
        {
            m_instance = this; ;

            m_fMainCamera = this.gameObject;
            m_transMainCamera = m_fMainCamera.transform;
            // Starts in follow state and copies that state right away, so the first Update has a
            // valid state even before it reads the rule.
            CSCameraAnimatorRule.instance.PlayAniRule(ECameraAnimatorState.eCAS_FollowSolider);
            m_curCamerState = CSCameraAnimatorRule.instance.f_curAnimatorState;

            m_fMoveMaxSpeed = CSBattleValueCfg.GetData("摄像机移动最大速度").f_fNum;
            m_fMoveMinSpeed = CSBattleValueCfg.GetData("摄像机移动最小速度").f_fNum;
            // Both directional speeds start at the maximum, so a catch-up begins fast and the
            // computed acceleration slows it.
            m_fLeftSpeed = m_fMoveMaxSpeed;
            m_fRightSpeed = m_fMoveMaxSpeed;

            m_timeCheckPoint = new CSTimeCheckPoint();
            // Without a wall, the wall x falls back to 3 units in front of the fort: player fort x
            // + 3, enemy fort x - 3.
            m_fPlayerWallPosX = (CSBattleMgr.f_instance.f_playerTeam.f_wall == null) ? CSBattleMgr.f_instance.f_vec3PlayerFortPos.x + 3.0f : CSBattleMgr.f_instance.f_playerTeam.f_wall.f_position.x;
            m_fEnemyWallPosX = (CSBattleMgr.f_instance.f_enemyTeam.f_wall == null) ? CSBattleMgr.f_instance.f_vec3EnemyFortPos.x - 3.0f : CSBattleMgr.f_instance.f_enemyTeam.f_wall.f_position.x;
            // Half-width of the buffer band that UpdateCameraFollow opens around a stopped
            // soldier.
            m_fErrorRange = CSBattleValueCfg.GetData("摄像机移动缓冲模式区间一半的格子数").f_fNum;
        }
        /// <summary>
        /// Resets per-target movement: clears both move flags and sets both directional speeds back
        /// to maximum. Used when the followed soldier changes and when Timer returns to following.
        /// </summary>
        private void InitValue()
        {
            m_bIsToLeftMove = false;
            m_bIsToRightMove = false;
            m_fLeftSpeed = m_fMoveMaxSpeed;
            m_fRightSpeed = m_fMoveMaxSpeed;
        }
        /// <summary>
        /// World position of the camera object, while every movement in this class writes
        /// localPosition; the two agree only when the parent adds no offset.
        /// </summary>
        public Vector3 f_CameraPosition
        {
            get
            {
                return m_transMainCamera.position;
            }
        }
        //测试外观时不需要移动
        public bool _Log = false;
        /// <summary>
        /// When true, Update stops right after the automatic left-border pan, so no follow, zoom or
        /// timer logic runs.
        /// </summary>
        public bool _IsManual = false;
        /// <summary>
        /// The order of steps matters: the fronts are refreshed and m_fDeltTime is measured before
        /// the state switch, and zoom is chosen after movement. Before the battle starts or after
        /// it ends, only the left-border pan runs.
        /// </summary>
        void Update()
        {
            // The left-border pan runs even in manual mode and before the game-start check, using
            // the frame time measured on the last started frame.
            if (m_bIsAutoLeftBorder)
                CameraToLeftBorder();

            if (_IsManual == true)
                return;

            // Move flags are cleared on game over before the early return below, so stale
            // directions are not kept.
            if (CSBattleMgr.f_instance.f_bGameOver)
            {
                m_bIsToLeftMove = false;
                m_bIsToRightMove = false;
            }

            // From here on nothing runs until the battle starts, and nothing runs after game over,
            // including the zoom and both timers.
            if (CSBattleMgr.f_instance.f_bGameOver || CSBattleMgr.f_instance.f_bGameStart == false)
                return;

            // Refresh pans run only while no directional move is active and the camera is not
            // frozen. Each frame they step a fixed 3.6 * 0.013 = 0.0468 units, not scaled by frame
            // time, until the fort sits 15% of the screen width in from its edge.
            if ((m_bIsToLeftMove == false && m_bIsToRightMove == false) && m_bFreeze == false)
            {
                //刷新部队
                if (m_bRefreshRight)
                {
                    // Moving the camera right shifts the player fort left on screen, so this pan
                    // stops once the fort is at or left of 15% of the width.
                    Vector3 playerCastlePos = Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3PlayerFortPos);
                    if (playerCastlePos.x > Screen.width * 0.15f)
                    {
                        m_fMainCamera.transform.localPosition += Vector3.right * 3.6f * 0.013f;
                    }
                    else
                    {
                        m_bRefreshRight = false;
                    }
                }
                if (m_bRefreshLeft)
                {
                    // Mirror case: moving left shifts the enemy fort right on screen, until it
                    // reaches 85% of the width.
                    Vector3 enemyCastlePos = Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3EnemyFortPos);
                    if (enemyCastlePos.x < Screen.width - Screen.width * 0.15f)
                        m_fMainCamera.transform.localPosition += Vector3.left * 3.6f * 0.013f;
                    else
                    {
                        m_bRefreshLeft = false;
                    }
                }
            }

            // The fronts must be computed before the switch, because GetPlayerFront sets
            // m_curCharacter, which UpdateCameraFollow reads.
            m_fPlayerFrontPosX = GetPlayerFront();
            m_fEnemyFrontPosX = GetEnemyFront();

            // A last time of 0 from the checkpoint marks the first measurement, so a nominal 0.013
            // s is used in place of a time elapsed since zero. The checkpoint is reset right
            // after, so the next frame measures a single frame.
            m_fDeltTime = m_timeCheckPoint.GetLastTime() == 0f ? 0.013f : m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();

            {
                // While frozen, the state stays at the eCAS_Freeze value set by SetCarameFeeeze
                // instead of following the animator rule.
                if (!m_bFreeze)
                    m_curCamerState = CSCameraAnimatorRule.instance.f_curAnimatorState;

                // eCAS_Default has no case, so in that state the camera holds still; eCAS_Drag
                // also does nothing here.
                switch (m_curCamerState)
                {
                    case ECameraAnimatorState.eCAS_HorizontalShockWave:
                        UpdateCameraHorizontalShockWave();
                        break;

                    case ECameraAnimatorState.eCAS_FollowSolider:
                        UpdateCameraFollow();
                        break;
                    case ECameraAnimatorState.eCAS_Freeze:
                        UpdateCameraFreeze();
                        break;

                    case ECameraAnimatorState.eCAS_Drag:
                        {
                            break;
                        }
                }
            }

            // Set by DragEndCamera and HerizontalShockWaveStop; Timer clears it and switches back
            // to following after m_fTimerCount seconds.
            if (m_bIsTime == true)
            {
                Timer();
            }

            // Auto scale countdown: runs only when a drag end has turned auto scale off and drag
            // scaling is marked finished. Its first frame stamps the start time.
            if (m_bIsAutoScale == false && m_bIsFinishDragScale == true)
            {
                if (m_bIsSetAutoScale == true)
                {
                    m_fAutoScaleEndTime = Time.realtimeSinceStartup;
                    m_bIsSetAutoScale = false;
                }
                AutoScaleTimer();
            }

            // Zoom is not recomputed during the shockwave skill; CameraStartAutoMove turns
            // recomputation back on one second after the skill stops.
            if (m_bIsDoSkill == false)
                GetMaxGears();
        }

        /// <summary>
        /// Eases the camera's x toward m_vecFreezePos and keeps y and z. Speed grows by 50 per
        /// second squared going left and 20 going right, never drops below the minimum, and is the
        /// m_fCamerSpeed shared with the other movers.
        /// </summary>
        private void UpdateCameraFreeze()
        {
            if (m_bHaveFreeze)
                return;

            // Within 1 unit the x is snapped to the target, and m_bHaveFreeze stops further work
            // until SetCarameFeeeze re-arms it.
            if (Mathf.Abs(m_vecFreezePos.x - m_fMainCamera.transform.localPosition.x) < 1)
            {
                m_bHaveFreeze = true;
                m_fMainCamera.transform.localPosition = new Vector3(m_vecFreezePos.x, m_fMainCamera.transform.localPosition.y, m_fMainCamera.transform.localPosition.z);
                return;
            }

            if (m_vecFreezePos.x < m_fMainCamera.transform.localPosition.x)
            {
                m_fCamerSpeed += 50f * m_fDeltTime;
                m_fCamerSpeed = Mathf.Max(m_fMoveMinSpeed, m_fCamerSpeed);

                Vector3 curPos = m_fMainCamera.transform.localPosition + new Vector3(-1, 0, 0) * m_fCamerSpeed * m_fDeltTime;
                // A step that would pass the target is skipped for this frame rather than clamped
                // to it.
                if (m_vecFreezePos.x < curPos.x)
                {
                    m_fMainCamera.transform.localPosition = curPos;
                }
            }
            else
            {
                m_fCamerSpeed += 20f * m_fDeltTime;
                m_fCamerSpeed = Mathf.Max(m_fMoveMinSpeed, m_fCamerSpeed);

                Vector3 curPos = m_fMainCamera.transform.localPosition + new Vector3(1, 0, 0) * m_fCamerSpeed * m_fDeltTime;
                if (m_vecFreezePos.x > curPos.x)
                {
                    m_fMainCamera.transform.localPosition = curPos;
                }
            }
        }
        /// <summary>
        /// Logs a vector that has a NaN component, with a number tag that tells the call sites
        /// apart. It only reports the problem; callers still apply their move.
        /// </summary>
        private bool testNan(Vector3 vecTest, int testNum)
        {
            float x = vecTest.x;
            float y = vecTest.y;
            float z = vecTest.z;
            if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
            {
                Debug.Log(vecTest + "   testNum " + testNum);
                return true;
            }
            return false;
        }
        #region UpdateCharacter
        /// <summary>
        /// With no followed soldier, the camera glides left toward the player fort. With one, it
        /// aims at the soldier's x plus half its attack range: after a drag it catches up using
        /// acceleration toward a target speed, and otherwise it tracks at the soldier's own speed
        /// inside the left and right borders. Reaching a target or a border clears
        /// m_bIsReachMaxLimit, which lets GetMaxGears pick a new population gear.
        /// </summary>
        private void UpdateCameraFollow()
        {
            // No soldier: an acceleration of zero means none has been computed yet, so the speed
            // resets to maximum and an acceleration is chosen that reaches the minimum speed on
            // arrival at the left border.
            if (m_curCharacter == null)
            {
                if (m_fCamerAccelerationSpeed == 0)
                {
                    m_fCamerSpeed = m_fMoveMaxSpeed;
                    m_fCamerAccelerationSpeed = GetAccelerationToPlayerFort();
                }

                m_fCamerSpeed += m_fCamerAccelerationSpeed * m_fDeltTime;
                // The speed never drops below the minimum, so the glide keeps moving even after
                // the computed deceleration would stop it.
                m_fCamerSpeed = Mathf.Max(m_fMoveMinSpeed, m_fCamerSpeed);

                Vector3 curPos = m_fMainCamera.transform.localPosition;
                curPos += Vector3.left * m_fCamerSpeed * m_fDeltTime;

                // Moves left only while staying right of both the player fort and the left border;
                // otherwise it drifts right at the fort's own move speed while still left of the
                // fort.
                if (curPos.x > CSBattleMgr.f_instance.f_vec3PlayerFortPos.x && curPos.x > m_fLeftBorder)
                {
                    m_fMainCamera.transform.localPosition = curPos;
                    testNan(curPos, 1);
                }
                else
                {
                    Vector3 moveToCurPos = m_fMainCamera.transform.localPosition;
                    float fSpeedCount = CSBattleMgr.f_instance.f_playerTeam.f_fort.f_fMoveSpeed;
                    moveToCurPos += Vector3.right * fSpeedCount * m_fDeltTime;

                    if (moveToCurPos.x < CSBattleMgr.f_instance.f_vec3PlayerFortPos.x)
                    {
                        m_fMainCamera.transform.localPosition = moveToCurPos;
                        testNan(moveToCurPos, 2);
                    }
                }
            }
            else
            {
                // A soldier exists, so the no-soldier glide state is reset for its next use.
                m_fCamerAccelerationSpeed = 0;
                m_fCamerSpeed = m_fMoveMaxSpeed;
                // Example: a soldier at x 10 with attack range 4 gives a target of 12.
                float fPosX = m_curCharacter.f_position.x + m_curCharacter.attackRange / 2;

                // New soldier: speeds are reset, and m_bPreIsRun is set opposite to its run state
                // so the stop branch computes a fresh deceleration on first use.
                if (m_preCharacter != m_curCharacter)
                {
                    InitValue();
                    m_preCharacter = m_curCharacter;

                    m_bPreIsRun = !m_curCharacter.f_bIsRun;
                }

                // Catch-up mode, entered after a drag ends or when normal tracking finds a gap
                // above 5 units. It ends once the camera comes within 0.2 of the target, or when
                // the camera is already within that band or past a border.
                if (m_bIsDragEnd)
                {
                    // Stopped soldier: deceleration is computed once per stop, when the run state
                    // differs from the last one seen, so the camera slows to the minimum speed as
                    // it arrives.
                    if (m_curCharacter.f_bIsRun == false)
                    {
                        if (fPosX - m_fMainCamera.transform.localPosition.x > 0.2f && m_fMainCamera.transform.localPosition.x < m_fRightBorder)
                        {
                            if (m_bPreIsRun != m_curCharacter.f_bIsRun)
                            {
                                m_bPreIsRun = m_curCharacter.f_bIsRun;
                                Vector3 charPos = new Vector3(fPosX, m_curCharacter.f_position.y, m_curCharacter.f_position.z);
                                m_fMoveDeltaSpeed = GetAccelerationSoliderStop(charPos, m_fRightSpeed);
                            }

                            m_fRightSpeed += m_fMoveDeltaSpeed * m_fDeltTime;
                            m_fRightSpeed = Mathf.Max(m_fMoveMinSpeed, m_fRightSpeed);
                            Vector3 curPos = m_fMainCamera.transform.localPosition;
                            curPos += Vector3.right * m_fRightSpeed * m_fDeltTime;

                            // Arrival is tested on the next position, but the camera is not
                            // snapped; it stays put this frame and normal tracking takes over.
                            if (fPosX - curPos.x < 0.2f)
                            {
                                m_bIsReachMaxLimit = false;
                                m_bIsDragEnd = false;
                            }
                            else
                            {
                                bool bIsNan = testNan(Vector3.right * m_fRightSpeed * m_fDeltTime, 3);
                                if (bIsNan)
                                    Debug.Log(m_fRightSpeed + " " + m_fDeltTime);
                                m_fMainCamera.transform.localPosition += Vector3.right * m_fRightSpeed * m_fDeltTime;
                            }
                        }
                        else if (m_fMainCamera.transform.localPosition.x - fPosX > 0.2f && m_fMainCamera.transform.localPosition.x > m_fLeftBorder)
                        {
                            if (m_bPreIsRun != m_curCharacter.f_bIsRun)
                            {
                                m_bPreIsRun = m_curCharacter.f_bIsRun;
                                Vector3 charPos = new Vector3(fPosX, m_curCharacter.f_position.y, m_curCharacter.f_position.z);
                                m_fMoveDeltaSpeed = GetAccelerationSoliderStop(charPos, m_fLeftSpeed, false);
                            }

                            m_fLeftSpeed += m_fMoveDeltaSpeed * m_fDeltTime;
                            m_fLeftSpeed = Mathf.Max(m_fMoveMinSpeed, m_fLeftSpeed);
                            Vector3 curPos = m_fMainCamera.transform.localPosition;
                            curPos += Vector3.left * m_fLeftSpeed * m_fDeltTime;

                            if (curPos.x - fPosX < 0.2f)
                            {
                                m_bIsReachMaxLimit = false;
                                m_bIsDragEnd = false;
                            }
                            else
                            {
                                bool bIsNan = testNan(Vector3.left * m_fLeftSpeed * m_fDeltTime, 4);
                                if (bIsNan)
                                    Debug.Log(m_fLeftSpeed + " " + m_fDeltTime);
                                m_fMainCamera.transform.localPosition += Vector3.left * m_fLeftSpeed * m_fDeltTime;
                            }
                        }
                        else
                        {
                            m_bIsDragEnd = false;
                        }
                    }
                    else
                    {
                        // Running soldier: acceleration is recomputed every frame because the
                        // target keeps moving, and the speed never drops below the soldier's
                        // speed, so the gap keeps closing.
                        if (fPosX - m_fMainCamera.transform.localPosition.x > 0.2f && m_fMainCamera.transform.localPosition.x < m_fRightBorder)
                        {
                            Vector3 charPos = new Vector3(fPosX, m_curCharacter.f_position.y, m_curCharacter.f_position.z);
                            m_fMoveDeltaSpeed = GetAccelerationSoliderMove(m_curCharacter, charPos, m_fRightSpeed);
                            m_fRightSpeed += m_fMoveDeltaSpeed * m_fDeltTime;
                            m_fRightSpeed = Mathf.Max(m_curCharacter.f_fMoveSpeed, m_fRightSpeed);
                            Vector3 curPos = m_fMainCamera.transform.localPosition;
                            curPos += Vector3.right * m_fRightSpeed * m_fDeltTime;

                            if (fPosX - curPos.x < 0.2f)
                            {
                                m_bIsDragEnd = false;
                                m_bIsReachMaxLimit = false;
                            }
                            else
                            {
                                bool bIsNan = testNan(Vector3.right * m_fRightSpeed * m_fDeltTime, 5);
                                if (bIsNan)
                                    Debug.Log(m_fRightSpeed + " " + m_fDeltTime);
                                m_fMainCamera.transform.localPosition += Vector3.right * m_fRightSpeed * m_fDeltTime;
                            }
                        }
                        else if (m_fMainCamera.transform.localPosition.x - fPosX > 0.2f && m_fMainCamera.transform.localPosition.x > m_fLeftBorder)
                        {
                            Vector3 charPos = new Vector3(fPosX, m_curCharacter.f_position.y, m_curCharacter.f_position.z);
                            m_fMoveDeltaSpeed = GetAccelerationSoliderMove(m_curCharacter, charPos, m_fLeftSpeed, false);
                            m_fLeftSpeed += m_fMoveDeltaSpeed * m_fDeltTime;
                            m_fLeftSpeed = Mathf.Max(m_curCharacter.f_fMoveSpeed, m_fLeftSpeed);
                            Vector3 curPos = m_fMainCamera.transform.localPosition;
                            curPos += Vector3.left * m_fLeftSpeed * m_fDeltTime;

                            if (curPos.x - fPosX < 0.2f)
                            {
                                m_bIsDragEnd = false;
                                m_bIsReachMaxLimit = false;

                            }
                            else
                            {
                                bool bIsNan = testNan(Vector3.left * m_fLeftSpeed * m_fDeltTime, 6);
                                if (bIsNan)
                                    Debug.Log(m_fLeftSpeed + " " + m_fDeltTime);
                                m_fMainCamera.transform.localPosition += Vector3.left * m_fLeftSpeed * m_fDeltTime;
                            }
                        }
                        else
                        {
                            m_bIsDragEnd = false;
                        }

                    }
                }
                else
                {
                    // Normal tracking. When the soldier has stopped and the camera is within 0.2
                    // of the target, a buffer band of m_fErrorRange on each side of the soldier's
                    // own x (not the target x) is opened.
                    if (m_curCharacter.f_bIsRun == false && m_bIsBufferModel == false)
                    {
                        if (Mathf.Abs(fPosX - m_fMainCamera.transform.localPosition.x) < 0.2f)
                        {
                            m_fBufferModelLeft = m_curCharacter.f_position.x - m_fErrorRange;
                            m_fBufferModelRifht = m_curCharacter.f_position.x + m_fErrorRange;
                            m_bIsStartCheck = true;
                        }
                    }
                    // While checking, the camera holds still as long as IsBreakBufferModel reports
                    // both sides inside the band. Once either side has nobody in the band, buffer
                    // mode and checking end.
                    if (m_bIsStartCheck)
                    {
                        bool bIsFinish = IsBreakBufferModel();
                        if (bIsFinish)
                        {
                            m_bIsBufferModel = false;
                            m_bIsStartCheck = false;
                        }
                        else
                            m_bIsBufferModel = true;

                    }
                    if (m_bIsBufferModel)
                        return;

                    //左边界检测
                    if (m_fMainCamera.transform.localPosition.x < m_fLeftBorder)
                    {
                        // Camera left of the left border: step right at the soldier's speed,
                        // snapping to the border when the step would reach it.
                        Vector3 curPos = m_fMainCamera.transform.localPosition;
                        curPos += Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        if (curPos.x < m_fLeftBorder)
                        {
                            bool bIsNan = testNan(Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime, 7);
                            if (bIsNan)
                                Debug.Log(m_curCharacter.f_fMoveSpeed + " " + m_fDeltTime);
                            m_fMainCamera.transform.localPosition += Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        }
                        else
                        {
                            Vector3 camerCurPos = m_fMainCamera.transform.localPosition;
                            camerCurPos.x = m_fLeftBorder;
                            m_fMainCamera.transform.localPosition = camerCurPos;
                            m_bIsReachMaxLimit = false;
                            testNan(camerCurPos, 8);
                        }
                    }
                    //右边界检测
                    else if (fPosX > m_fLeftBorder && fPosX - m_fMainCamera.transform.localPosition.x > 0.2f && m_fMainCamera.transform.localPosition.x <= m_fRightBorder)
                    {
                        // The target is right of the camera by more than 0.2 and past the left
                        // border, and the camera is not beyond the right border: follow right at
                        // the soldier's speed, clamped at the right border.
                        Vector3 curPos = m_fMainCamera.transform.localPosition;
                        curPos += Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        if (curPos.x < m_fRightBorder)
                        {
                            bool bIsNan = testNan(Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime, 9);
                            if (bIsNan)
                                Debug.Log(m_curCharacter.f_fMoveSpeed + " " + m_fDeltTime);
                            m_fMainCamera.transform.localPosition += Vector3.right * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        }
                        else
                        {
                            Vector3 camerCurPos = m_fMainCamera.transform.localPosition;
                            camerCurPos.x = m_fRightBorder;
                            m_fMainCamera.transform.localPosition = camerCurPos;
                            m_bIsReachMaxLimit = false;
                        }
                    }
                    else if (m_fMainCamera.transform.localPosition.x > m_fRightBorder)
                    {
                        // Camera beyond the right border: step back left at the soldier's speed,
                        // clamped at the border.
                        Vector3 curPos = m_fMainCamera.transform.localPosition;
                        curPos += Vector3.left * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        if (curPos.x > m_fRightBorder)
                        {
                            bool bIsNan = testNan(Vector3.left * m_curCharacter.f_fMoveSpeed * m_fDeltTime, 11);
                            if (bIsNan)
                                Debug.Log(m_curCharacter.f_fMoveSpeed + " " + m_fDeltTime);
                            m_fMainCamera.transform.localPosition += Vector3.left * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                        }
                        else
                        {
                            Vector3 camerCurPos = m_fMainCamera.transform.localPosition;
                            camerCurPos.x = m_fRightBorder;
                            m_fMainCamera.transform.localPosition = camerCurPos;
                            m_bIsReachMaxLimit = false;
                        }
                    }
                    //正常的移动
                    else if (m_fMainCamera.transform.localPosition.x - fPosX > 0.2f && m_fMainCamera.transform.localPosition.x <= m_fRightBorder && m_fMainCamera.transform.localPosition.x - m_fLeftBorder >= 0.2f)
                    {
                        // Camera right of the target by more than 0.2 and inside both borders. If
                        // the soldier's run state changed and the gap is over 5 units, switch to
                        // catch-up mode for the next frame instead of creeping at the soldier's
                        // speed.
                        if (m_bPreIsRun != m_curCharacter.f_bIsRun)
                        {
                            if (m_fMainCamera.transform.localPosition.x - fPosX > 5)
                            {
                                m_bIsDragEnd = true;
                                return;
                            }
                        }
                        // Leftward tracking uses the soldier's speed directly, with no
                        // acceleration.
                        m_fMainCamera.transform.localPosition += Vector3.left * m_curCharacter.f_fMoveSpeed * m_fDeltTime;
                    }

                }
            }

        }

        /// <summary>
        /// Shockwave pan, idle once the post-skill timer has started. First it moves left while the
        /// player fort is left of 15% of the screen width; after that, for the rest of the skill,
        /// it pans right at 16 units per second while the enemy fort is right of 85%.
        /// </summary>
        private void UpdateCameraHorizontalShockWave()
        {
            if (m_bIsTime)
                return;

            Vector3 PlayerCastlePos = Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3PlayerFortPos);
            if (PlayerCastlePos.x < Screen.width * 0.15f && m_bIsMoveToFort == true)
            {
                // Computed only when the value is zero; DoSkillHorizontalShockWave presets it to
                // 2, so this 0.5 s fit applies only if something cleared it first.
                if (m_fCamerAccelerationSpeed == 0)
                {
                    m_fCamerAccelerationSpeed = GetAccelerationToPlayerFort(0.5f);
                }

                m_fCamerSpeed += m_fCamerAccelerationSpeed * m_fDeltTime;
                m_fCamerSpeed = Mathf.Max(m_fMoveMinSpeed, m_fCamerSpeed);
                m_fMainCamera.transform.localPosition += Vector3.left * m_fCamerSpeed * m_fDeltTime;
            }
            else
            {
                // Once cleared, the leftward phase cannot restart until the skill is triggered
                // again.
                m_bIsMoveToFort = false;
                Vector3 EnemyCastlePos = Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3EnemyFortPos);
                if (EnemyCastlePos.x > Screen.width - Screen.width * 0.15f)
                    m_fMainCamera.transform.localPosition += Vector3.right * 16f * m_fDeltTime;
            }
        }

        #endregion
        //滑动操作停止后 返回跟踪状态
        private void Timer()
        {
            // Uses real time, so a change of time scale does not stretch the delay.
            float fTime = Time.realtimeSinceStartup - m_fStartTime;
            if (fTime > m_fTimerCount)
            {
                m_bIsTime = false;
                InitValue();
                CSCameraAnimatorRule.instance.PlayAniRule(ECameraAnimatorState.eCAS_FollowSolider);
                m_timeCheckPoint.SetCheckPoint();
            }
        }

        /// <summary>
        /// Turns auto scale back on m_fTimerCount seconds after the countdown stamp, re-arms the
        /// stamp, and clears m_bIsFinishDragScale, so the countdown does not repeat until that flag
        /// is set again.
        /// </summary>
        private void AutoScaleTimer()
        {
            float fTime = Time.realtimeSinceStartup - m_fAutoScaleEndTime;
            if (fTime > m_fTimerCount)
            {
                m_bIsAutoScale = true;
                m_bIsSetAutoScale = true;
                m_bIsFinishDragScale = false;
            }
        }
        /// <summary>
        /// Constant acceleration that moves the camera, starting at maximum speed, over the
        /// distance to the left border in fTime. By default fTime is the distance divided by the
        /// average of the maximum and minimum speeds, which makes the speed end at the minimum.
        /// Example: distance 20, max 10, min 2 gives average 6, time 3.33 and acceleration (40 -
        /// 66.67) / 11.11 = -2.4, and 10 - 2.4 * 3.33 = 2. With fTime 0.5 instead: (40 - 10) / 0.25
        /// = 120.
        /// </summary>
        private float GetAccelerationToPlayerFort(float fTime = 0)
        {
            float fAcceleration = 0;
            float fDistance = Mathf.Abs(m_fLeftBorder - m_fMainCamera.transform.localPosition.x);
            float fAverSpeed = (m_fMoveMaxSpeed + m_fMoveMinSpeed) / 2;
            if (fTime == 0)
                fTime = fDistance / fAverSpeed;
            fAcceleration = (2 * fDistance - 2 * m_fMoveMaxSpeed * fTime) / (fTime * fTime);
            // A zero distance with the default time gives 0 / 0; that NaN is returned as 0, which
            // callers read as "not computed".
            if (float.IsNaN(fAcceleration))
                return 0;
            return fAcceleration;
        }

        /// <summary>
        /// Deceleration that brings fCurSpeed down to the minimum speed over the distance to the
        /// target, measured against the camera's world x. Example: distance 6, current speed 10,
        /// min 2 gives average 6, time 1 and acceleration (12 - 20) / 1 = -8. A zero distance makes
        /// a NaN, which is returned as 0.
        /// </summary>
        private float GetAccelerationSoliderStop(Vector3 vecCharacter, float fCurSpeed, bool bIsRight = true)
        {
            float fAcceleration = 0;
            float fDistance = Mathf.Abs(vecCharacter.x - m_fMainCamera.transform.position.x);
            float fAverSpeed = (fCurSpeed + m_fMoveMinSpeed) / 2;
            float fTime = fDistance / fAverSpeed;
            fAcceleration = (2 * fDistance - 2 * fCurSpeed * fTime) / (fTime * fTime);
            if (float.IsNaN(fAcceleration))
                return 0;
            return fAcceleration;
        }

        /// <summary>
        /// Acceleration for catching a moving soldier, chosen so the camera's speed equals the
        /// soldier's as the gap closes. Rightward, the time is the distance over the closing speed
        /// (average minus soldier speed), and fS adds the soldier's travel in that time. Example:
        /// distance 4, current 10, soldier 2 gives average 6, time 1, fS 6 and acceleration (12 -
        /// 20) / 1 = -8, ending at 2. Leftward, where the soldier comes toward the camera: time is
        /// 2D / (3u + v) and acceleration (u - v) / time; distance 6, u 2, v 10 give 0.75 and
        /// -10.67.
        /// </summary>
        private float GetAccelerationSoliderMove(CSCharacter character, Vector3 vecCharacter, float fCurSpeed, bool bIsRight = true)
        {
            float fAcceleration = 0;
            float fDistance = 0;
            float fTime = 0;
            float fS = 0;
            if (bIsRight)
            {
                fDistance = Mathf.Abs(vecCharacter.x - m_fMainCamera.transform.position.x);
                float fAverSpeed = (fCurSpeed + character.f_fMoveSpeed) / 2;
                fTime = fDistance / (fAverSpeed - character.f_fMoveSpeed);
                fS = fDistance + character.f_fMoveSpeed * fTime;
                fAcceleration = (2f * fS - 2f * fCurSpeed * fTime) / (fTime * fTime);
            }
            else
            {
                fDistance = Mathf.Abs(m_fMainCamera.transform.position.x - vecCharacter.x);
                fTime = 2f * fDistance / (3f * character.f_fMoveSpeed + fCurSpeed);
                fAcceleration = (character.f_fMoveSpeed - fCurSpeed) / fTime;
            }
            if (float.IsNaN(fAcceleration))
                return 0;
            return fAcceleration;
        }

        #region 滑动
        //////////////滑动探头/////////////////

        /// <summary>
        /// 开始拖动
        /// </summary>
        public void DragCamera()
        {
            // In drag state, Update's switch does nothing. Re-arming m_bIsSetAutoScale gives any
            // later countdown a fresh start stamp, and m_bIsDraging makes GetMaxGears force gear
            // 4.
            CSCameraAnimatorRule.instance.PlayAniRule(ECameraAnimatorState.eCAS_Drag);
            m_bIsSetAutoScale = true;
            m_bIsDraging = true;
        }
        /// <summary>
        /// 拖动结束
        /// </summary>
        public void DragEndCamera()
        {
            // Starts the hand-back timer and enters catch-up mode.
            m_fStartTime = Time.realtimeSinceStartup;
            m_bIsTime = true;
            m_bIsDragEnd = true;
            m_bIsDraging = false;
            // Auto scale is switched off only when drag scaling is marked finished, and that is
            // also what starts the auto scale countdown in Update.
            if (m_bIsFinishDragScale == true)
            {
                m_bIsAutoScale = false;
            }
            // Catch-up starts from maximum speed, and the no-soldier glide will recompute its
            // acceleration.
            m_fLeftSpeed = m_fMoveMaxSpeed;
            m_fRightSpeed = m_fMoveMaxSpeed;
            m_fCamerAccelerationSpeed = 0;
            m_fCamerSpeed = m_fMoveMaxSpeed;

            // Set opposite to the soldier's run state, so a stopped soldier gets a fresh
            // deceleration on the first catch-up frame.
            m_bPreIsRun = (m_curCharacter != null) ? !m_curCharacter.f_bIsRun : true;
        }
        public void DragClickFloor()
        {
            // In default state, as after the shockwave stops, a floor click restarts the hand-back
            // timer and so delays the return to following.
            if (m_curCamerState == ECameraAnimatorState.eCAS_Default)
                m_fStartTime = Time.realtimeSinceStartup;
        }
        #endregion

        #region 冲击波
        /// <summary>
        /// 横推
        /// </summary>
        public void DoSkillHorizontalShockWave()
        {
            // Starts the shockwave pan: speed at maximum, acceleration preset to 2, zoom to gear 4
            // at normal speed, and zoom recomputation paused.
            m_fCamerSpeed = m_fMoveMaxSpeed;
            m_fCamerAccelerationSpeed = 2f;
            CSCameraAnimatorRule.instance.PlayAniRule(ECameraAnimatorState.eCAS_HorizontalShockWave);
            m_bIsMoveToFort = true;
            // Invoke finds the method by its name string, so renaming HerizontalShockWaveStop
            // breaks this call without a compile error; it runs one second later.
            Invoke("HerizontalShockWaveStop", 1);
            m_bIsDoSkill = true;
            CameraAutoMove(4, 1f, true);
        }

        /// <summary>
        /// Ends the pan: the state goes to default (no movement), the hand-back timer starts, and
        /// m_fCamerSpeed is left at twice the maximum with its acceleration cleared. Zoom
        /// recomputation resumes one second later, again through a name-based Invoke.
        /// </summary>
        private void HerizontalShockWaveStop()
        {
            m_fStartTime = Time.realtimeSinceStartup;
            m_bIsTime = true;
            CSCameraAnimatorRule.instance.PlayAniRule(ECameraAnimatorState.eCAS_Default);
            m_fCamerSpeed = m_fMoveMaxSpeed * 2;
            m_fCamerAccelerationSpeed = 0;
            Invoke("CameraStartAutoMove", 1);
        }

        private void CameraStartAutoMove()
        {
            m_bIsDoSkill = false;
        }
        #endregion

        #region 镜头数据获取

        /// <summary>
        /// Finds the player's front soldier: the largest x among members not marked to be ignored
        /// by the camera and not marked as breaking the front. The first character whose model name
        /// is not a substring of the listed names resets the pick to itself, whatever its position
        /// or flags, and later characters then compete by x. Sets m_curCharacter (null during rest
        /// time) and returns the front x plus a rank offset, or the fort x when there is no pick.
        /// </summary>
        private float GetPlayerFront()
        {
            CSCharacter pCharacter = null;
            float fPosX = float.MinValue;
            if (CSBattleMgr.f_instance.f_playerTeam == null || CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers == null)
            {
                // Without a team or a floor list there is nothing to follow, so the fort counts as
                // the front.
                m_curCharacter = pCharacter;
                return CSBattleMgr.f_instance.f_vec3PlayerFortPos.x;
            }

            bool bIsInit = true;
            bool intFly = true;//首个对象是否是飞行

            List<List<CSBaseSufferer>> lstAllMembers = GetAllPlayerMembers();
            for (int j = 0; j < lstAllMembers.Count; j++)
            {
                for (int i = 0; i < lstAllMembers[j].Count; i++)
                {
                    CSCharacter character = lstAllMembers[j][i] as CSCharacter;
                    if (character != null)
                    {
                        string strFly = "小狗 仙人掌 人间大炮";
                        if (!strFly.Contains(character.f_sModelName))
                        {
                            intFly = false;
                        }
                        if (lstAllMembers[j][i].f_position.x > fPosX && !character.f_bCameraMoveIgnore && !character.f_bIsBreakFront)
                        {
                            fPosX = lstAllMembers[j][i].f_position.x;
                            pCharacter = character;
                        }
                        // This is true only for the first character whose name is not in the list,
                        // because intFly never turns back to true; that character replaces the
                        // current pick.
                        if (bIsInit != intFly)
                        {
                            fPosX = lstAllMembers[j][i].f_position.x;
                            pCharacter = character;
                        }
                        bIsInit = intFly;
                    }
                }
            }
            m_curCharacter = pCharacter;

            // During rest time the front is still computed and returned, but no soldier is
            // followed.
            if (CSBattleMgr.f_instance.f_bIsRestTime)
                m_curCharacter = null;

            if (pCharacter == null)
            {
                return CSBattleMgr.f_instance.f_vec3PlayerFortPos.x;
            }
            else
            {
                // Rank offset from soldier config: 1 for "中排", 2 for "后排", 0 otherwise. Example: a
                // "后排" front soldier at x 8 gives a front of 10.
                CSSoldierCfg info = CSSoldierCfg.GetData(pCharacter.f_sModelName);
                float fValue = 0;
                if (info.f_sType == "中排")
                {
                    fValue = 1f;
                }
                else if (info.f_sType == "后排")
                {
                    fValue = 2f;
                }

                m_playerCharacter = pCharacter;

                // Members marked as breaking the front that are now behind the front x plus the
                // offset, and are not being dragged, lose that mark, so they count again on later
                // frames.
                for (int j = 0; j < lstAllMembers.Count; j++)
                {
                    for (int i = 0; i < lstAllMembers[j].Count; i++)
                    {
                        CSCharacter oneCharacter = lstAllMembers[j][i] as CSCharacter;
                        if (oneCharacter != null)
                        {
                            if (oneCharacter.f_bIsBreakFront && oneCharacter.f_position.x < pCharacter.f_position.x + fValue && !oneCharacter.f_bDrag)
                            {
                                oneCharacter.f_bIsBreakFront = false;
                            }
                        }

                    }
                }
                return pCharacter.f_position.x + fValue;
            }
        }

        /// <summary>
        /// Mirror of GetPlayerFront for the enemy: the smallest x wins, camera-ignored characters
        /// still count while no name outside the list has been seen, and the offset is subtracted
        /// from the result. It records m_enemyCharacter and leaves m_curCharacter alone.
        /// </summary>
        private float GetEnemyFront()
        {
            CSCharacter pCharacter = null;
            float fPosX = float.MaxValue;
            // Returns the enemy fort x when there is no enemy team or floor list.
            if (CSBattleMgr.f_instance.f_enemyTeam == null || CSBattleMgr.f_instance.f_enemyTeam.f_lstFloorMembers == null)
                return CSBattleMgr.f_instance.f_vec3EnemyFortPos.x;

            bool bIsInit = true;
            bool intFly = true;//首个对象是否是飞行
            List<List<CSBaseSufferer>> lstAllMembers = GetAllEnemyMembers();
            for (int j = 0; j < lstAllMembers.Count; j++)
            {
                for (int i = 0; i < lstAllMembers[j].Count; i++)
                {
                    CSCharacter character = lstAllMembers[j][i] as CSCharacter;
                    if (character != null)
                    {
                        string strFly = "小狗 仙人掌 人间大炮";
                        if (!strFly.Contains(character.f_sModelName))
                        {
                            intFly = false;
                        }
                        if (lstAllMembers[j][i].f_position.x < fPosX)
                        {
                            if (!character.f_bCameraMoveIgnore || intFly)
                            {
                                if (!character.f_bIsBreakFront)
                                {
                                    fPosX = lstAllMembers[j][i].f_position.x;
                                    pCharacter = character;
                                }
                            }
                        }
                        if (bIsInit != intFly)
                        {
                            fPosX = lstAllMembers[j][i].f_position.x;
                            pCharacter = character;
                        }
                        bIsInit = intFly;
                    }
                }
            }

            if (pCharacter == null)
            {
                return CSBattleMgr.f_instance.f_vec3EnemyFortPos.x;
            }
            else
            {
                CSSoldierCfg info = CSSoldierCfg.GetData(pCharacter.f_sModelName);
                float fValue = 0;
                if (info.f_sType == "中排")
                {
                    fValue = 1f;
                }
                else if (info.f_sType == "后排")
                {
                    fValue = 2f;
                }
                m_enemyCharacter = pCharacter;

                for (int j = 0; j < lstAllMembers.Count; j++)
                {
                    for (int i = 0; i < lstAllMembers[j].Count; i++)
                    {
                        CSCharacter oneCharacter = lstAllMembers[j][i] as CSCharacter;
                        if (oneCharacter != null)
                        {
                            if (oneCharacter.f_bIsBreakFront && oneCharacter.f_position.x <= pCharacter.f_position.x + fValue && !oneCharacter.f_bDrag)
                            {
                                oneCharacter.f_bIsBreakFront = false;
                            }
                        }

                    }
                }

                // Enemies face the other way, so the offset moves the front left. Example: a "中排"
                // pick at x 30 gives 29.
                return pCharacter.f_position.x - fValue;
            }
        }
        #endregion

        #region 镜头缩放

        /// <summary>
        /// 获取视野内兵种所需的最大档位
        /// </summary>
        private void GetMaxGears()
        {
            // Looks up the UI root by tag on every call. pointWidth converts the screen width into
            // UI units using activeHeight over the screen height, and the screen x positions below
            // are compared against it.
            UIRoot uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
            float scalar = (float)uiRoot.activeHeight / Screen.height;
            float pointWidth = Screen.width * scalar;

            int uMaxGears = 0;
            // Outside a drag, with auto scale on, the gear is the largest range gear among the
            // characters counted in view, raised for air units and for population; otherwise the
            // else branch forces gear 4.
            if (m_bIsDraging == false && m_bIsAutoScale == true)
            {
                int uPopulationCout = 0;
                bool bIsFly = false;
                List<List<CSBaseSufferer>> lstAllMembers = GetAllMembers();
                for (int j = 0; j < lstAllMembers.Count; j++)
                {
                    for (int i = 0; i < lstAllMembers[j].Count; i++)
                    {
                        CSCharacter curCharacter = lstAllMembers[j][i] as CSCharacter;
                        if (curCharacter != null)
                        {
                            string strSoliderType = curCharacter.f_sSoliderType;
                            if (strSoliderType == "天空")
                                bIsFly = true;

                            string strRankType = CSSoldierCfg.GetData(curCharacter.f_sModelName).f_sType;
                            Vector3 characterPos = curCharacter.f_position;
                            float fCharacterAttackRange = curCharacter.attackRange;

                            Vector3 curScreenPos = Camera.main.WorldToScreenPoint(characterPos);
                            // A character counts when its screen x lies from 0 to pointWidth. "后排"
                            // and "中排" characters also count when the point one attack range to
                            // their right is in view.
                            if (curScreenPos.x >= 0 && curScreenPos.x <= pointWidth)
                            {

                                int uGears = GetCharacterGears(fCharacterAttackRange);
                                if (uGears > uMaxGears)
                                {
                                    uMaxGears = uGears;
                                }
                                // The population of each counted character adds to the total that
                                // feeds GetGearsByPopulation.
                                uPopulationCout += CSSoldierCfg.GetData(curCharacter.f_sModelName).population;
                            }
                            else if (curScreenPos.x < 0 || curScreenPos.x > pointWidth)
                            {
                                // 只考虑后排和中排的射程，考虑兵种范围在屏幕外，但射程范围在屏幕内的情况
                                if (strRankType == "后排" || strRankType == "中排")
                                {
                                    Vector3 newChaPos = new Vector3(curCharacter.f_position.x + curCharacter.attackRange, curCharacter.f_position.y, curCharacter.f_position.z);
                                    Vector3 rangeEndScreenPos = Camera.main.WorldToScreenPoint(newChaPos);
                                    if (rangeEndScreenPos.x >= 0 && rangeEndScreenPos.x <= pointWidth)
                                    {
                                        int uGears = GetCharacterGears(fCharacterAttackRange);
                                        if (uGears > uMaxGears)
                                        {
                                            uMaxGears = uGears;
                                        }
                                        uPopulationCout += CSSoldierCfg.GetData(curCharacter.f_sModelName).population;
                                    }
                                }
                            }
                        }
                    }

                }

                // Zero means no character was counted, so the default gear is used.
                if (uMaxGears != 0)
                {
                    if (bIsFly == true)
                    {
                        // Air units raise the gear to at least the configured sky-army gear.
                        int uSkyArmyGears = CSBattleValueCfg.GetData("有空军时的摄像机档位").num;
                        if (uSkyArmyGears > uMaxGears)
                            uMaxGears = uSkyArmyGears;
                    }

                    // Population gear with hysteresis. When not latched, a population gear above
                    // the range gear is adopted and stored in m_uGearsPopulation. While latched,
                    // the call returns with no zoom command as long as the population stays at or
                    // above that gear's minimum and no drag toggle is pending; falling below it
                    // steps the latch down one gear, never below 1, and unlatches.
                    int uGearsByPopulation = GetGearsByPopulation(uPopulationCout);
                    if (m_bIsReachMaxLimit == false)
                    {
                        if (uMaxGears < uGearsByPopulation)
                        {
                            uMaxGears = uGearsByPopulation;
                            m_uGearsPopulation = uGearsByPopulation;
                            m_bIsReachMaxLimit = true;
                        }
                    }
                    else
                    {
                        if (m_uGearsPopulation != 0)
                        {
                            int uCurMaxPopulation = CSPopulationGearsCfg.GetData(m_uGearsPopulation).f_uMinLimit;

                            if (uPopulationCout >= uCurMaxPopulation && m_bIsReachMaxLimit && m_bDragMovePre == m_bDragMoveNext)
                                return;

                            if (uPopulationCout < uCurMaxPopulation && m_bIsReachMaxLimit)
                            {
                                m_uGearsPopulation = (m_uGearsPopulation - 1) > 0 ? (m_uGearsPopulation - 1) : 1;
                                m_bIsReachMaxLimit = false;
                            }
                            else
                            {
                                // Reached when latched, the population is still high and a drag
                                // toggle is pending, so the current population gear is used for
                                // the zoom after the drag.
                                uMaxGears = uGearsByPopulation;
                            }
                        }
                    }

                    // When no soldier is followed, including during rest time, the default gear
                    // overrides everything else.
                    if (m_curCharacter == null)
                    {
                        uMaxGears = m_uDefaultGears;
                    }

                    if (m_bFreeze == false)
                    {
                        {
                            // The first zoom after a drag uses the configured speed factor; the
                            // toggle is then resynced, so later frames zoom at normal speed.
                            if (m_bDragMovePre != m_bDragMoveNext)
                            {
                                CameraAutoMove(uMaxGears, m_fSpeedFactor);
                                m_bDragMovePre = m_bDragMoveNext;
                            }
                            else
                            {
                                CameraAutoMove(uMaxGears, 1f);
                            }
                        }
                    }
                }
                else
                {
                    CameraAutoMove(m_uDefaultGears, 1f);
                }
            }
            else
            {
                // Flips the "next" flag once per drag, so the first automatic zoom afterwards sees
                // a difference; later frames of the same drag leave it flipped.
                if (m_bDragMovePre == m_bDragMoveNext)
                {
                    m_bDragMoveNext = !m_bDragMoveNext;
                }
                // Forces gear 4, not as an automatic move, during a drag or while auto scale is
                // off.
                CameraAutoMove(4, m_fSpeedFactor, false);
            }
        }

        /// <summary>
        /// Looks up the camera height, depth and pitch for a gear in the soldier gear config and
        /// passes them to CSDll2Unity together with the speed scale and the auto flag.
        /// </summary>
        private void CameraAutoMove(int uCurGears, float fSpeedScale, bool m_bIsAuto = true)
        {
            {
                float fPosY = CSSoldierGearsCfg.GetData(uCurGears).f_fPositionY;
                float fPosZ = CSSoldierGearsCfg.GetData(uCurGears).f_fPositionZ;
                float fRotationX = CSSoldierGearsCfg.GetData(uCurGears).f_fRotationX;
                CSDll2Unity.CameraAutoMove(fPosY, fPosZ, fRotationX, fSpeedScale, m_bIsAuto);
            }
        }

        /// <summary>
        /// Walks the gears from the highest down and returns one above the first gear whose maximum
        /// population is exceeded, capped at the highest gear. Example with 4 gears: a population
        /// above gear 2's maximum but not gear 3's gives 3; above gear 3's gives 4; above none
        /// gives 1.
        /// </summary>
        private int GetGearsByPopulation(int uPopulationCout)
        {
            int uGearsSum = CSPopulationGearsCfg.GetAllGears();
            for (int i = uGearsSum; i > 0; i--)
            {
                if (uPopulationCout > CSPopulationGearsCfg.GetData(i).f_uMaxLimit)
                {
                    if ((i + 1) >= uGearsSum)
                        return uGearsSum;
                    else
                        return i + 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Maps an attack range to gears 1 to 3 using configured upper bounds, each bound
        /// inclusive. A range above the third bound, or any negative range, gives 4. The config is
        /// read again on every call.
        /// </summary>
        private int GetCharacterGears(float fAttackRange)
        {
            float fAttackRange1 = CSBattleValueCfg.GetData("摄像机第一档射程范围").f_fNum;
            float fAttackRange2 = CSBattleValueCfg.GetData("摄像机第二档射程范围").f_fNum;
            float fAttackRange3 = CSBattleValueCfg.GetData("摄像机第三档射程范围").f_fNum;
            float fAttackRange4 = CSBattleValueCfg.GetData("摄像机第四档射程范围").f_fNum;
            if (fAttackRange >= 0 && fAttackRange <= fAttackRange1)
            {
                return 1;
            }
            else if (fAttackRange > fAttackRange1 && fAttackRange <= fAttackRange2)
            {
                return 2;
            }
            else if (fAttackRange > fAttackRange2 && fAttackRange <= fAttackRange3)
            {
                return 3;
            }
            return 4;
        }

        /// <summary>
        /// Enters freeze: stores the target, saves the current state for ResumCarameState, and
        /// zooms to gear 5 using the drag speed factor. While m_bFreeze is set, Update keeps the
        /// freeze state and skips the refresh pans and the zoom commands from GetMaxGears.
        /// </summary>
        public void SetCarameFeeeze(Vector3 vecFreeze)
        {
            m_bFreeze = true;
            m_bHaveFreeze = false;
            m_vecFreezePos = vecFreeze;
            m_preCamerState = m_curCamerState;
            m_curCamerState = ECameraAnimatorState.eCAS_Freeze;
            float fPosY = CSSoldierGearsCfg.GetData(5).f_fPositionY;
            float fPosZ = CSSoldierGearsCfg.GetData(5).f_fPositionZ;
            float fRotationX = CSSoldierGearsCfg.GetData(5).f_fRotationX;
            CSDll2Unity.CameraAutoMove(fPosY, fPosZ, fRotationX, m_fSpeedFactor);

        }
        /// <summary>
        /// Restores the state saved at freeze time; because m_bFreeze is now false, the next Update
        /// reads the state from the animator rule again.
        /// </summary>
        public void ResumCarameState()
        {
            m_bFreeze = false;
            m_curCamerState = m_preCamerState;
        }
        #endregion

        /// <summary>
        /// Setting this chooses the pan direction from the player fort's current screen x: at or
        /// right of 15% of the width pans right, otherwise left. Update then calls
        /// CameraToLeftBorder every frame while it is true.
        /// </summary>
        public bool f_bIsAutoLeftBorder
        {
            get { return m_bIsAutoLeftBorder; }
            set
            {
                if (Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3PlayerFortPos).x >= Screen.width * 0.15)
                {
                    m_bToLeftBorderFromRight = true;
                    m_bToLeftBorderFromLeft = false;
                }
                else
                {
                    m_bToLeftBorderFromRight = false;
                    m_bToLeftBorderFromLeft = true;
                }
                m_bIsAutoLeftBorder = value;
            }
        }

        /// <summary>
        /// Pans at 8 units per second until the fort crosses the 15% mark from the chosen side,
        /// then stops and fixes the borders. Until that happens both borders keep their default of
        /// 0.
        /// </summary>
        public void CameraToLeftBorder()
        {
            Vector3 PlayerCastlePos = Camera.main.WorldToScreenPoint(CSBattleMgr.f_instance.f_vec3PlayerFortPos);
            if (PlayerCastlePos.x > Screen.width * 0.15f && m_bToLeftBorderFromRight)
            {
                m_fMainCamera.transform.localPosition += Vector3.right * 8f * m_fDeltTime;
            }
            else if (PlayerCastlePos.x < Screen.width * 0.15f && m_bToLeftBorderFromLeft)
            {
                m_fMainCamera.transform.localPosition += Vector3.left * 8f * m_fDeltTime;
            }
            else
            {
                m_bIsAutoLeftBorder = false;
                // The left border is wherever the camera stopped, and the right border sits 5
                // units before the enemy fort.
                m_fLeftBorder = m_fMainCamera.transform.localPosition.x;
                m_fRightBorder = CSBattleMgr.f_instance.f_vec3EnemyFortPos.x - 5;
            }
        }

        //检测兵种是否突破缓冲模式
        public bool IsBreakBufferModel()
        {
            // Returns false only when at least one player character and at least one enemy
            // character are inside the buffer band, so the camera keeps holding while both sides
            // are there. Each break only leaves the inner loop; the outer loop goes on, but the
            // flag is already set.
            bool bIsPlayerBreak = false, bIsEnemyBreak = false;

            List<List<CSBaseSufferer>> plyaeMembers = GetAllPlayerMembers(),
                                       enemyMembers = GetAllEnemyMembers();
            for (int j = 0; j < plyaeMembers.Count; j++)
            {
                for (int i = 0; i < plyaeMembers[j].Count; i++)
                {
                    CSCharacter curCharacter = plyaeMembers[j][i] as CSCharacter;
                    if (curCharacter != null)
                    {
                        float fPosX = curCharacter.f_position.x;
                        if (fPosX >= m_fBufferModelLeft && fPosX <= m_fBufferModelRifht)
                        {
                            bIsPlayerBreak = true;
                            break;
                        }
                    }
                }
            }

            for (int j = 0; j < enemyMembers.Count; j++)
            {
                for (int i = 0; i < enemyMembers[j].Count; i++)
                {
                    CSCharacter curCharacter = enemyMembers[j][i] as CSCharacter;
                    if (curCharacter != null)
                    {
                        float fPosX = curCharacter.f_position.x;
                        if (fPosX >= m_fBufferModelLeft && fPosX <= m_fBufferModelRifht)
                        {
                            bIsEnemyBreak = true;
                            break;
                        }
                    }
                }
            }

            if (bIsPlayerBreak && bIsEnemyBreak)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the lists as player floor, player sky, enemy floor, enemy sky, in that order;
        /// GetMaxGears iterates them in this order.
        /// </summary>
        private List<List<CSBaseSufferer>> GetAllMembers()
        {
            List<List<CSBaseSufferer>> lstAllMembers = new List<List<CSBaseSufferer>>();
            List<CSBaseSufferer> lstPlayerFloorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers,
                                 lstPlayerSkyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers,
                                 lstEnemyFloorMembers = CSBattleMgr.f_instance.f_enemyTeam.f_lstFloorMembers,
                                 lstEnemySkyMembers = CSBattleMgr.f_instance.f_enemyTeam.f_lstSkyMembers;
            lstAllMembers.Add(lstPlayerFloorMembers);
            lstAllMembers.Add(lstPlayerSkyMembers);
            lstAllMembers.Add(lstEnemyFloorMembers);
            lstAllMembers.Add(lstEnemySkyMembers);
            return lstAllMembers;
        }

        private List<List<CSBaseSufferer>> GetAllPlayerMembers()
        {
            List<List<CSBaseSufferer>> lstPlayerMembers = new List<List<CSBaseSufferer>>();
            List<CSBaseSufferer> lstPlayerFloorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers,
                                 lstPlayerSkyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers;
            lstPlayerMembers.Add(lstPlayerFloorMembers);
            lstPlayerMembers.Add(lstPlayerSkyMembers);
            return lstPlayerMembers;
        }

        private List<List<CSBaseSufferer>> GetAllEnemyMembers()
        {
            List<List<CSBaseSufferer>> lstAllMembers = new List<List<CSBaseSufferer>>();
            List<CSBaseSufferer> lstEnemyFloorMembers = CSBattleMgr.f_instance.f_enemyTeam.f_lstFloorMembers,
                                 lstEnemySkyMembers = CSBattleMgr.f_instance.f_enemyTeam.f_lstSkyMembers;
            lstAllMembers.Add(lstEnemyFloorMembers);
            lstAllMembers.Add(lstEnemySkyMembers);
            return lstAllMembers;
        }

        /// <summary>
        /// Null until Init runs.
        /// </summary>
        public static SCR_BattleCameraMove f_instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// 是否正在拖动
        /// </summary> 
        public bool f_bIsDraging
        {
            get { return m_bIsDraging; }
            set
            {
                m_bIsDraging = value;
            }
        }

        /// <summary>
        /// Set from outside when drag scaling ends; DragEndCamera and Update's countdown both read
        /// it.
        /// </summary>
        public bool f_bIsFinishDragScale
        {
            get { return m_bIsFinishDragScale; }
            set
            {
                m_bIsFinishDragScale = value;
            }
        }

        /// <summary>
        /// Last front soldier picked for the player; it is kept even when the front later falls
        /// back to the fort.
        /// </summary>
        public CSCharacter f_playerCharacter
        {
            get
            {
                return m_playerCharacter;
            }
        }

        public CSCharacter f_enemyCharacter
        {
            get
            {
                return m_enemyCharacter;
            }
        }

        public float f_fPlayerFrontPosX
        {
            get
            {
                return m_fPlayerFrontPosX;
            }
        }

        public float f_fEnemyFrontPosX
        {
            get
            {
                return m_fEnemyFrontPosX;
            }
        }

        public float f_fPlayerWallPosX
        {
            get
            {
                return m_fPlayerWallPosX;
            }
        }

        public float f_fEnemyWallPosX
        {
            get
            {
                return m_fEnemyWallPosX;
            }
        }

        private static SCR_BattleCameraMove m_instance;

        /// <summary>
        /// The camera object this component sits on, set in Init.
        /// </summary>
        private GameObject m_fMainCamera;
        private Transform m_transMainCamera;




        /// <summary>
        /// Directional catch-up speeds, reset to maximum on a target change, on a drag end and by
        /// InitValue.
        /// </summary>
        private float m_fLeftSpeed;
        private float m_fRightSpeed;

        /// <summary>
        /// Speed shared by the no-soldier glide, the shockwave pan and the freeze easing.
        /// </summary>
        private float m_fCamerSpeed;

        /// <summary>
        /// True from a drag end or a shockwave stop until Timer hands control back to following;
        /// m_fStartTime is its real-time start.
        /// </summary>
        private bool m_bIsTime;
        private float m_fStartTime;
        /// <summary>
        /// Catch-up mode flag, set by a drag end and by a large gap during normal tracking.
        /// </summary>
        private bool m_bIsDragEnd;

        /// <summary>
        /// Acceleration last computed for catch-up.
        /// </summary>
        private float m_fMoveDeltaSpeed;
        private bool m_bIsToRightMove;
        private bool m_bIsToLeftMove;
        private float m_fMoveMaxSpeed;
        private float m_fMoveMinSpeed;

        private ECameraAnimatorState m_curCamerState;

        private CSCharacter m_preCharacter;
        private CSCharacter m_curCharacter;
        private CSCharacter m_playerCharacter;
        private CSCharacter m_enemyCharacter;

        private CSTimeCheckPoint m_timeCheckPoint;
        private Vector3 m_vecFreezePos;

        /// <summary>
        /// Zero means no acceleration has been computed yet for the fort glide or the shockwave
        /// pan.
        /// </summary>
        private float m_fCamerAccelerationSpeed;
        /// <summary>
        /// Frame time measured in Update and used by every mover.
        /// </summary>
        private float m_fDeltTime;

        #region 玩家和敌人的前排兵位置
        private float m_fEnemyFrontPosX;
        private float m_fPlayerWallPosX;
        private float m_fEnemyWallPosX;
        private bool m_bIsDoSkill;
        #endregion

        /// <summary>
        /// Refresh pan requests, cleared once their fort reaches the 15% mark.
        /// </summary>
        private bool m_bRefreshRight;
        private bool m_bRefreshLeft;
        private ECameraAnimatorState m_preCamerState;

        private bool m_bFreeze;

        private bool m_bHaveFreeze;

        /// <summary>
        /// Population gear latch used by GetMaxGears; follow movement clears it on reaching a
        /// target or border.
        /// </summary>
        private bool m_bIsReachMaxLimit;

        private bool m_bIsAutoLeftBorder;
        private bool m_bToLeftBorderFromRight;
        private bool m_bToLeftBorderFromLeft;
        /// <summary>
        /// Borders set by CameraToLeftBorder; follow tracking keeps the camera between them.
        /// </summary>
        private float m_fLeftBorder;
        private float m_fRightBorder;

        private float m_fErrorRange;
        private bool m_bIsBufferModel;
        private float m_fBufferModelLeft;
        private float m_fBufferModelRifht;
        private bool m_bIsStartCheck;

        /// <summary>
        /// Latched population gear; 0 until the first latch.
        /// </summary>
        private int m_uGearsPopulation;
        private int m_uDefaultGears;
        private bool m_bIsDraging;

        private float m_fAutoScaleEndTime;
        private bool m_bDragMovePre;//记录拖动手势前后的状态
        private bool m_bDragMoveNext;//记录拖动手势前后的状态
    }
}
