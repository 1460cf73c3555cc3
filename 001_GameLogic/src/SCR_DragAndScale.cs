/*
 * Pans and auto-zooms the battle camera, and turns short taps on the ground into hero move orders.
 * EasyTouch handlers are attached only on the battle-start event and removed on disable or level
 * preload. A drag moves the camera along X, and along Z when it is low, and Update continues with
 * an inertia glide after release. Long presses and drags notify the battle camera mover.
 * CameraAutoMove sets a target height, depth and pitch, SetScaleSpeed turns these into per-second
 * rates, and Update steps the camera until it would pass the target, then snaps to it.
 */
using UnityEngine;
using GameLogic.SuperMan;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Guide;

/// <summary>
/// 场景滚动、缩放
/// </summary>
public class SCR_DragAndScale : MonoBehaviour
{
    public static SCR_DragAndScale _instance;
    public float _fWinScaleSpeed;
    public float _fMobileScaleSpeed;

    public float _recentlyDisY;
    public float _recentlyDisZ;
    public float _recentlyDisAngleX;

    public float _farDisY;
    public float _farDisZ;
    public float _farDisAngleX;

    /// <summary>
    /// These are world-space clamps: X stays in [_fLeft, _fRight], and Z moved by dragging stays in
    /// [_fDown, _fUp].
    /// </summary>
    public float _fLeft = -10;
    public float _fRight = 10;
    public float _fUp = 4;
    public float _fDown = -8;

    /// <summary>
    /// Holds the sine of the camera pitch and is refreshed only by ResetPinchCamera; GetWorldPos
    /// divides by it to get the ground distance.
    /// </summary>
    private float m_fMathSinX;

    private float m_fScaleSpeed;
    private Vector3 m_vecScaleDir = Vector3.zero;
    private float m_fTargetY;
    private float m_fTargetZ;
    private float m_fTargetAngleX;
    private bool m_bIsPinchIn = false;
    private bool m_bIsPinchOut = false;
    private float m_fPreTargetY;
    private float m_fSpeedScale = 1.0f;

    private float m_fCenterDisY;
    private float m_fCenterDisZ;
    private float m_fCenterDisAngleX;

    /// <summary>
    /// Minimum drag angle in degrees, read from the battle config in Start; a drag steeper than
    /// this also moves the camera along Z.
    /// </summary>
    private float m_fLimitValue = 0.1f;

    private float m_fPosZScaleSpeed;
    private float m_fAngleXScaleSpeed;

    private bool m_bCanMove = true;

    private Camera mainCamera;
    private Transform m_transCamera;
    private float m_fDeltaPosZ;
    /// <summary>
    /// Resting Z of the camera; drag end snaps Z back to it, and it is updated at battle start and
    /// after each auto move.
    /// </summary>
    private float m_fCameraZ;
    private Vector3 vec3CameraPos;

    private bool m_bNewPivot;
    private bool m_bIsDragEnd;
    private float m_fDeltaSpeed;
    private float m_fDeltaPosX;
    private float m_fPosX;
    private float m_fPosZ;

    private Vector2 m_vec2PosNow;
    private Vector2 m_vec2PosPre;

    private bool m_bIsTouchStart;
    private bool m_bIsTouchEnd;
    private float m_fStartTimeCount = 0;

    private bool m_bIsAutoScale = false;

    private bool m_bIsBelongDrag;

    private float m_fTouchTime;

    private Vector3 m_vecFingerMoveStartPos;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Negative so that each Update step shrinks the glide offset toward zero.
        m_fDeltaSpeed = -0.1f;
        m_fDeltaPosX = 0;
        m_vecFingerMoveStartPos = Vector3.zero;

        m_fCameraZ = 0;

        m_bNewPivot = true;
        m_bIsDragEnd = false;

        mainCamera = Camera.main;
        m_transCamera = this.transform;

        m_fLimitValue = I_Unity2Dll.RetBattleValueCfgFloatNum("摄像机可上下拖动的临界值");

        m_fScaleSpeed = _fMobileScaleSpeed;
    }

    void OnEnable()
    {
        SCR_Dll2Unity.OnPreLoadLevelEvent += OnPreLoadLevel;
        SCR_Dll2Unity.OnBattleStartEvent += OnBattleStart;
        SCR_Dll2Unity.ResetPinchCameraEvent += ResetPinchCamera;
        SCR_Dll2Unity.CameraAutoMoveEvent += CameraAutoMove;
    }

    void OnDisable()
    {
        SCR_Dll2Unity.OnPreLoadLevelEvent -= OnPreLoadLevel;
        SCR_Dll2Unity.OnBattleStartEvent -= OnBattleStart;
        SCR_Dll2Unity.ResetPinchCameraEvent -= ResetPinchCamera;
        SCR_Dll2Unity.CameraAutoMoveEvent -= CameraAutoMove;

        UnsubscribeEvent();
    }

    private void OnPreLoadLevel()
    {
        UnsubscribeEvent();
    }

    private void OnBattleStart()
    {
        // The event is shared, so a disabled component ignores it and leaves its touch handlers
        // off.
        if (enabled == true)
        {
            RegisterEvent();
            m_fCameraZ = m_transCamera.position.z;
            m_fCenterDisZ = m_transCamera.position.z;
            m_fCenterDisY = m_transCamera.position.y;
            m_fCenterDisAngleX = m_transCamera.localEulerAngles.x;
        }
    }

    private void ResetPinchCamera()
    {
        // Converts degrees to radians by hand and makes GetWorldPos recompute its depth on the
        // next call.
        m_fMathSinX = Mathf.Sin(transform.localEulerAngles.x * Mathf.PI / 180);
        m_bNewPivot = true;

        GlowEffect glow = GetComponent<GlowEffect>();
        if (glow != null)
            glow.enabled = false;
    }

    public void RegisterEvent()
    {
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    public void UnsubscribeEvent()
    {
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    /// <summary>
    /// The Guide pairs remove or re-add half of the handlers, so a tutorial can lock dragging and
    /// tapping separately; adding a handler that is already attached makes it run twice per event.
    /// </summary>
    public void GuideStopDrag()
    {
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
    }

    public void GuideOpenDrag()
    {
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
    }

    public void GuideStopTouch()
    {
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    public void GuideOpenTouch()
    {
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    private void CameraAutoMove(float fPositonY, float fPositionZ, float fRotationX, float fSpeedScale, bool bIsAutoScale = true)
    {
        // A request with the same target height as the previous one is ignored, even if the camera
        // has moved since.
        if (m_fPreTargetY == fPositonY)
        {
            return;
        }

        m_fScaleSpeed = _fMobileScaleSpeed;

        m_fSpeedScale = fSpeedScale;
        m_fPreTargetY = fPositonY;
        m_fTargetY = fPositonY;
        m_fTargetZ = fPositionZ;
        m_fTargetAngleX = fRotationX;
        m_bIsAutoScale = bIsAutoScale;
        // SetScaleSpeed clears both pinch flags, so the direction is chosen again below; if the
        // target equals the current height, neither flag is set and nothing animates.
        SetScaleSpeed();
        if (m_fTargetY > m_transCamera.position.y)
        {
            m_bIsPinchIn = true;
        }
        else if (m_fTargetY < m_transCamera.position.y)
        {
            m_bIsPinchOut = true;
        }
    }

    private void On_TouchUp(Gesture gesture = null)
    {
        // m_bIsTouchEnd means Update has already fired the long-press DragCamera, so the release
        // must pair it with DragEndCamera.
        if (m_bIsTouchEnd)
        {
            SCR_BattleScene.m_scrBattleCameraMove.DragEndCamera();
            m_bIsTouchEnd = false;
        }

        m_bIsTouchStart = false;
        m_fStartTimeCount = 0;

        // A touch that became a drag only restores the flag and gives no move order.
        if (!m_bCanMove)
        {
            m_bCanMove = true;
            return;
        }

        // Only releases within 0.5 s of the touch start count as taps.
        if (Time.realtimeSinceStartup - m_fTouchTime > 0.5f)
        {
            return;
        }

        if (!CSSuperMan.ms_Instance.f_bIsEndSkill)
            return;

        if (CSSuperMan.ms_Instance.f_bIsDebuff)
            return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        //如果该射线没有碰撞任何碰撞器
        if (UICamera.lastHit.collider == null)
        {
            RaycastHit hitInfo;

            CSBaseAttacker superMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
            if (superMan == null)
                return;
            CSBaseSufferer targetEnemy = null;
            CSCharacter hero = superMan as CSCharacter;
            //自动移动到目标武将
            if (targetEnemy != null && CSSuperMan.ms_Instance.SetSuperManMovePos(targetEnemy.f_position, false))
            {
                return;
            }
            //可以直接计算所有的物体
            if (Physics.Raycast(ray, out hitInfo, 1000, 1 << LayerMask.NameToLayer("dimian")))
            {
                if (hitInfo.collider.gameObject.CompareTag("Floor"))
                {
                    if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
                    {
                        if (CSCommunication._heroMoveGuide != null)
                            SCR_GuideMgr.DestroyGuideMark();
                    }
                    //更改自动攻击状态
                    if (CSSuperMan.ms_Instance != null)
                    {
                        CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);
                    }
                    Vector3 vecPos = hitInfo.point;
                    // Keeps the hero's own height, so only the X and Z of the ground hit are used.
                    vecPos = new Vector3(hitInfo.point.x, hero.f_position.y, hitInfo.point.z);
                    CSSuperMan.ms_Instance.SetSuperManMovePos(vecPos, true);
                    CSSuperMan.ms_Instance.f_bMove = true;
                    CSSuperMan.ms_Instance.f_bAttack = false;

                    if (CSSuperMan.ms_Instance.f_goJianTou != null)
                    {
                        CSSuperMan.ms_Instance.ShowMovePos(vecPos);
                        SCR_BattleCameraMove.f_instance.DragClickFloor();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a hit collider to an enemy soldier, wall or fort by its tag, and returns null for any
    /// other tag; for soldiers it reads the SCR_Character on the collider's parent.
    /// </summary>
    private CSBaseSufferer GetHitBaseSufferer(RaycastHit hitInfo)
    {
        CSBaseSufferer sufferer = null;
        //碰撞到士兵，城墙，城堡
        if (hitInfo.collider.gameObject.CompareTag("EnemySoldier"))
        {
            sufferer = hitInfo.collider.gameObject.transform.parent.GetComponent<SCR_Character>().m_character;
        }
        else if (hitInfo.collider.gameObject.CompareTag("EnemyWall"))
        {
            sufferer = CSBattleMgr.f_instance.f_enemyTeam.f_wall;
        }
        else if (hitInfo.collider.gameObject.CompareTag("EnemyFort"))
        {
            sufferer = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
        }

        return sufferer;
    }

    // Update is called once per frame
    void Update()
    {
        if (CSBattleMgr.f_instance.f_bGameOver)
        {
            return;
        }

        // Inertia glide after a drag: each frame the offset moves 0.1 toward zero and the camera
        // moves by it. For example, 0.35 moves the camera 0.25, then 0.15, then becomes 0.05,
        // which lies inside (-0.1, 0.1) and ends the glide. The glide runs only while m_bCanMove
        // is still false from the drag.
        if (m_bIsDragEnd && !m_bCanMove)
        {
            m_fDeltaPosX = m_fDeltaPosX >= 0 ? m_fDeltaPosX + m_fDeltaSpeed : m_fDeltaPosX - m_fDeltaSpeed;

            if (m_fDeltaPosX < -m_fDeltaSpeed && m_fDeltaPosX > m_fDeltaSpeed)
            {
                m_fDeltaPosX = 0;
                m_bIsDragEnd = false;
                return;
            }

            vec3CameraPos = m_transCamera.position;
            m_fPosX = Mathf.Clamp(vec3CameraPos.x - m_fDeltaPosX, _fLeft, _fRight);
            m_transCamera.position = new Vector3(m_fPosX, vec3CameraPos.y, vec3CameraPos.z);
        }

        if (m_bIsPinchIn || m_bIsPinchOut)
        {
            DoCameraAutoAnimation();
        }

        if (m_bIsTouchStart)
        {
            m_fStartTimeCount += Time.deltaTime;

            // A touch held for more than 0.5 s without release counts as a long press.
            if (m_fStartTimeCount > 0.5f)
            {
                m_bIsTouchStart = false;
                m_bIsTouchEnd = true;
                m_fStartTimeCount = 0;
                //镜头向上推
                SCR_BattleScene.m_scrBattleCameraMove.DragCamera();
            }
        }
    }

    private void On_Drag(Gesture gesture)
    {
        // A touch counts as a drag once the finger is more than 50 pixels from its start or has
        // been held longer than 0.5 s; before that, m_bCanMove stays true so the release can still
        // be a tap.
        if (Vector3.Distance(m_vecFingerMoveStartPos, Input.mousePosition) > 50 || Time.realtimeSinceStartup - m_fTouchTime > 0.5f)
        {
            m_bCanMove = false;
            m_bIsBelongDrag = true;
        }
        else
        {
            m_bCanMove = true;
            return;
        }

        if (gesture.touchCount == 1)
        {
            m_vec2PosNow = gesture.position;
            // A zero previous position marks the first frame of a drag (On_DragEnd resets it), so
            // on that frame only the position is recorded.
            if (m_vec2PosPre != Vector2.zero)
            {
                if (m_vec2PosNow != m_vec2PosPre)
                {
                    // Converting both points with GetWorldPos moves the camera by the finger's
                    // ground distance, in the opposite direction to the finger.
                    m_fDeltaPosX = GetWorldPos(m_vec2PosPre).x - GetWorldPos(m_vec2PosNow).x;
                    vec3CameraPos = m_transCamera.position;
                    m_fPosX = Mathf.Clamp(vec3CameraPos.x - m_fDeltaPosX, _fLeft, _fRight);

                    float fPosZ = vec3CameraPos.z;

                    // Z panning is allowed only below height 30, and only while no auto zoom is
                    // running.
                    if (vec3CameraPos.y < 30 && !m_bIsPinchIn && !m_bIsPinchOut)
                    {
                        m_fDeltaPosZ = GetWorldPos(m_vec2PosPre).z - GetWorldPos(m_vec2PosNow).z;
                        // This is the drag's angle from the X axis in degrees: equal X and Z moves
                        // give 45, and a pure Z move gives 90 because the division yields
                        // infinity. Only angles above m_fLimitValue move Z.
                        float fMathTan = Mathf.Atan(Mathf.Abs(m_fDeltaPosZ) / Mathf.Abs(m_fDeltaPosX)) * Mathf.Rad2Deg;

                        if (fMathTan > m_fLimitValue)
                        {
                            fPosZ = Mathf.Clamp(vec3CameraPos.z - m_fDeltaPosZ, _fDown, _fUp);
                        }
                    }

                    m_transCamera.position = new Vector3(m_fPosX, vec3CameraPos.y, fPosZ);
                }
            }

            m_vec2PosPre = gesture.position;

            SCR_BattleScene.m_scrBattleCameraMove.DragCamera();
        }
    }

    //表示了当拖动结束时
    private void On_DragEnd(Gesture gesture)
    {
        if (m_bIsBelongDrag)
        {
            // Only drags that passed the On_Drag threshold start the glide, and Z snaps back to
            // m_fCameraZ, so Z panning lasts only for the drag.
            m_bIsDragEnd = true;
            m_bIsBelongDrag = false;
            m_vec2PosPre = Vector2.zero;

            m_transCamera.position = new Vector3(m_transCamera.position.x, m_transCamera.position.y, m_fCameraZ);
            SCR_BattleScene.m_scrBattleCameraMove.DragEndCamera();
            m_bIsTouchStart = false;
        }
    }

    private Vector3 GetWorldPos(Vector2 screenPos)
    {
        // The depth is computed from the current height and sine and then reused until the next
        // pitch reset recomputes it.
        if (m_bNewPivot)
        {
            m_fPosZ = m_transCamera.position.y / m_fMathSinX;
            m_bNewPivot = false;
        }

        return mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, -m_fPosZ));
    }

    private void On_TouchStart(Gesture gesture)
    {
        m_fTouchTime = Time.realtimeSinceStartup;

        m_bIsTouchStart = true;
        m_vecFingerMoveStartPos = Input.mousePosition;

        CSBubble.DestoryBubble();
    }

    private void SetScaleSpeed()
    {
        m_bIsPinchIn = false;
        m_bIsPinchOut = false;

        // The stored speed may still be negative from the last move, so its magnitude is taken
        // first. time is the seconds needed to reach the target height: from 10 to 20 at speed 5
        // and scale 1 it is 2, so the Z and pitch rates are their remaining differences divided by
        // 2.
        m_fScaleSpeed = m_fScaleSpeed > 0 ? m_fScaleSpeed : -m_fScaleSpeed;
        float time = Mathf.Abs(m_fTargetY - m_transCamera.position.y) / (m_fScaleSpeed * m_fSpeedScale);

        // The camera is already at the target height, so all rates are zeroed and no pinch flag is
        // set.
        if (time == 0)
        {
            m_fScaleSpeed = 0;
            m_fAngleXScaleSpeed = 0;
            m_fPosZScaleSpeed = 0;
            return;
        }

        m_fScaleSpeed = m_fTargetY > m_transCamera.position.y ? m_fScaleSpeed : -m_fScaleSpeed;

        m_fAngleXScaleSpeed = (m_fTargetAngleX - m_transCamera.localEulerAngles.x) / time;
        m_fPosZScaleSpeed = (m_fTargetZ - m_transCamera.position.z) / time;
    }

    private void DoCameraAutoAnimation()
    {
        Vector3 pos = m_transCamera.position;
        // pos previews next frame's height and is never written back; if that step would pass the
        // target, the camera snaps to it instead.
        pos.y += m_fScaleSpeed * Time.deltaTime * m_fSpeedScale;
        float tempY = pos.y;

        if (m_bIsPinchIn)
        {
            if (m_fTargetY < tempY)
            {
                DoCameraAutoStop();
                return;
            }

            DoCameraAnimation();
            return;
        }

        if (m_bIsPinchOut)
        {
            if (m_fTargetY > tempY)
            {
                DoCameraAutoStop();
                return;
            }

            DoCameraAnimation();
        }
    }

    private void DoCameraAutoStop()
    {
        Vector3 pos = m_transCamera.position;
        pos.y = m_fTargetY;
        pos.z = m_fTargetZ;

        m_transCamera.position = pos;
        m_transCamera.localEulerAngles = Vector3.right * m_fTargetAngleX;

        // Updates the resting Z used at drag end, and refreshes the sine used by GetWorldPos.
        m_fCameraZ = m_transCamera.position.z;

        ResetPinchCamera();

        if (m_bIsPinchIn)
        {
            m_bIsPinchIn = false;
        }

        if (m_bIsPinchOut)
        {
            m_bIsPinchOut = false;
        }

        // Only moves requested with bIsAutoScale false report completion to the battle camera
        // mover.
        if (!m_bIsAutoScale)
        {
            SCR_BattleCameraMove.f_instance.f_bIsFinishDragScale = true;
        }
    }

    private void DoCameraAnimation()
    {
        Vector3 pos = m_transCamera.position;
        pos.y += (m_fScaleSpeed * Time.deltaTime * m_fSpeedScale);
        pos.z += (m_fPosZScaleSpeed * Time.deltaTime);

        m_transCamera.position = pos;

        // Pitch follows the precomputed rate, so it ends near the target when the height does, and
        // DoCameraAutoStop then sets it exactly.
        m_transCamera.localEulerAngles += (Vector3.right * m_fAngleXScaleSpeed * Time.deltaTime);
    }
}
