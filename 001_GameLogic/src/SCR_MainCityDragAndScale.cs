/*
 * Moves the main-city camera in response to EasyTouch gestures. A one-finger drag pans the camera
 * on x within _fLeft.._fRight, and also on z within _fMinZ.._fMaxZ when the drag is steep enough.
 * After the finger lifts, the pan keeps gliding and slows to a stop. A pinch moves the camera
 * along its tilted view direction, with its height held between _minStage and _maxStage. When the
 * pinch ends, Update keeps moving the camera in the same direction until its height crosses the
 * starting height (m_fCenterStage) or a bound. Start records the camera tilt and starting height
 * and registers the handlers, and OnDestroy removes them.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_MainCityDragAndScale : MonoBehaviour
{
    public float _fWinScaleSpeed;                            //PC上鼠标滚轮照相机拉近推远速度
    public float _fMobileScaleSpeed;                         //手机上滑动屏幕照相机拉近推远速度
    public float _fRoateSpeed = 1;                           //基地主城模型的旋转速度

    public float _fLeft = -10f;                              //照相机左侧允许移动的最大范围
    public float _fRight = 10f;                              //照相机右侧允许移动的最大范围

    public float _fMinZ = -77f;
    public float _fMaxZ = -24f;

    private float m_fLimitValue = 0.1f;

    public float _minStage;                                  //摄像机离模型的最近距离
    public float _maxStage;                                  //摄像机离模型的最远距离

    private float m_fAngleX;                                 //摄像机绕X轴的弧度
    private float m_fMathSinX;                               //正弦值
    private float m_fMathCosX;                               //余弦值

    private float m_fScaleSpeed;                             //照相机拉近推远的速度

    private Camera mainCamera;                               //主相机
    private Transform m_transCamera;                         //相机Transform组件
    private Transform m_transMainCity;                       //基地主城模型旋转的Transform组件

    private Vector3 vec3CameraPos;                           //当前照相机的Position属性

    private bool m_bNewPivot;                                //是否获得新的中心点
    private bool m_bIsDragEnd;                               //是否拖动结束
    private bool m_bIsToChange;                              //是否继续变化

    private float m_fDeltaSpeed;                             //相机惯性减速速度
    private float m_fDeltaPosX;                              //平面内移动前后两帧的X差值
    private float m_fDeltaPosZ;                              //平面内移动前后两帧的Z差值
    private float m_fPosX;                                   //当前照相机当前位置的X
    private float m_fPosZ;                                   //当前照相机当前位置的Z

    private Vector2 m_vec2PosNow;                            //当前屏幕的位置
    private Vector2 m_vec2PosPre;                            //前一帧屏幕的位置

    private string m_sPinchType;                             //当前拉近还是推远类型, "In"是拉近, "Out"是推远
    private string m_sGears;                                 //当前拉近到第几档了

    private float m_camerPosZ;                               //记录一下镜头的位置

    private float m_fCenterStage = 0f;
    public static bool _isCanDrag;                             // 是否能够拖拽镜头

    // Use this for initialization
    void Start()
    {
        // The value is negative so that Update can add it to a positive inertia delta and subtract
        // it from a negative one, moving either toward zero by 0.1 per frame.
        m_fDeltaSpeed = -0.1f;
        m_fDeltaPosX = 0f;
        m_fDeltaPosZ = 0f;
        m_camerPosZ = 0;

        m_bNewPivot = true;
        m_bIsDragEnd = false;
        m_bIsToChange = false;

        mainCamera = Camera.main;
        m_transCamera = transform;

        // This config value replaces the 0.1 default. It is the drag angle, in degrees, above
        // which a drag also moves the camera on z.
        m_fLimitValue = I_Unity2Dll.RetBattleValueCfgFloatNum("摄像机可上下拖动的临界值");

        m_fScaleSpeed = _fMobileScaleSpeed;

        // This must run before any gesture, because GetWorldPos and every pinch step use the
        // cached sine and cosine.
        ResetPinchCamera();

        OnBattleStart();

        _isCanDrag = true;
    }

    private void OnBattleStart()
    {
        RegisterEvent();

        m_camerPosZ = m_transCamera.position.z;
        // The starting height becomes the boundary between the two pinch gears used by On_PinchEnd
        // and Update.
        m_fCenterStage = m_transCamera.position.y;
    }

    /// <summary>
    /// 记录一下，IOS 设备拉近推远之后会影响拖拽镜头
    /// </summary>
    private void ResetPinchCamera()
    {
        // Only the pitch is used, so the view direction is taken as (0, -sin, cos), which assumes
        // the camera has no yaw. Example: at 30 degrees, sin is 0.5 and cos is about 0.866.
        m_fAngleX = transform.localEulerAngles.x * Mathf.PI / 180;
        m_fMathSinX = Mathf.Sin(m_fAngleX);
        m_fMathCosX = Mathf.Cos(m_fAngleX);
    }

    public void RegisterEvent()
    {
        // Public, so other code can subscribe the handlers again. OnDestroy removes each of these
        // handlers.
        EasyTouch.On_Drag += On_Drag;
        EasyTouch.On_DragEnd += On_DragEnd;
        EasyTouch.On_PinchIn += On_PinchIn;
        EasyTouch.On_PinchOut += On_PinchOut;
        EasyTouch.On_PinchEnd += On_PinchEnd;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDestroy()
    {
        EasyTouch.On_Drag -= On_Drag;
        EasyTouch.On_DragEnd -= On_DragEnd;
        EasyTouch.On_PinchIn -= On_PinchIn;
        EasyTouch.On_PinchOut -= On_PinchOut;
        EasyTouch.On_PinchEnd -= On_PinchEnd;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    // Update is called once per frame
    void Update()
    {
        // This is the post-drag glide. Example: a last delta of 0.35 becomes 0.25, and the camera
        // moves by that; next frame it becomes 0.15 and moves again; then it becomes 0.05, which
        // lies inside (-0.1, 0.1), so it is zeroed and the glide stops.
        if (true == m_bIsDragEnd)
        {
            m_fDeltaPosX = m_fDeltaPosX >= 0 ? m_fDeltaPosX + m_fDeltaSpeed : m_fDeltaPosX - m_fDeltaSpeed;
            if (m_fDeltaPosX < -m_fDeltaSpeed && m_fDeltaPosX > m_fDeltaSpeed)
            {
                m_fDeltaPosX = 0;
                m_bIsDragEnd = false;
                return;
            }
            else
            {
                vec3CameraPos = m_transCamera.position;
                m_fPosX = Mathf.Clamp(vec3CameraPos.x - m_fDeltaPosX, _fLeft, _fRight);
                m_transCamera.position = new Vector3(m_fPosX, vec3CameraPos.y, vec3CameraPos.z);
            }
        }

        // After a pinch ends, the camera keeps stepping by m_fScaleSpeed each frame while its
        // height stays strictly inside the current gear's range. Both pinch types use the same
        // range tests; only ToChange's direction differs.
        if (true == m_bIsToChange)
        {
            if (m_sPinchType == "In")
            {
                if (m_sGears == "1-2")
                {
                    if (m_transCamera.position.y > _minStage && m_transCamera.position.y < m_fCenterStage)
                    {
                        ToChange();
                    }
                    else
                    {
                        m_bIsToChange = false;                                      // Update二次改变镜头的中断
                    }
                }
                else if (m_sGears == "2-3")
                {
                    if (m_transCamera.position.y < _maxStage && m_transCamera.position.y > m_fCenterStage)
                    {
                        ToChange();
                    }
                    else
                    {
                        m_bIsToChange = false;                                      // Update二次改变镜头的中断
                    }
                }
            }
            else if (m_sPinchType == "Out")
            {
                if (m_sGears == "1-2")
                {
                    if (m_transCamera.position.y > _minStage && m_transCamera.position.y < m_fCenterStage)
                    {
                        ToChange();
                    }
                    else
                    {
                        m_bIsToChange = false;                                      // Update二次改变镜头的中断
                    }
                }
                else if (m_sGears == "2-3")
                {
                    if (m_transCamera.position.y < _maxStage && m_transCamera.position.y > m_fCenterStage)
                    {
                        ToChange();
                    }
                    else
                    {
                        m_bIsToChange = false;                                      // Update二次改变镜头的中断
                    }
                }
            }

            m_camerPosZ = m_transCamera.position.z;
        }
    }

    void ToChange()
    {
        // "In" moves the camera against its view direction, which raises it; "Out" moves it along
        // the view direction, which lowers it. At 30 degrees with a speed of 1, "In" adds 0.5 to y
        // and subtracts about 0.866 from z.
        if (m_sPinchType == "In")
        {
            Vector3 vec3LocalForward = new Vector3(0, -m_fMathSinX, m_fMathCosX);
            m_transCamera.position -= vec3LocalForward * m_fScaleSpeed;
        }
        else if (m_sPinchType == "Out")
        {
            Vector3 vec3LocalForward = new Vector3(0, -m_fMathSinX, m_fMathCosX);
            m_transCamera.position += vec3LocalForward * m_fScaleSpeed;
        }
    }

    /// <summary>
    /// 旋转中间模型的处理函数
    /// </summary>
    /// <param name="gesture"></param>
    void On_Roate(Gesture gesture)
    {
        if (!_isCanDrag)
        {
            return;
        }
        //The Gesture class contains all the informations about the context
        // 获取旋转的部分
        if (null == m_transMainCity)
        {
            if (null != GameLogic.Scene.CSSceneMgr.f_MainCity)
            {
                Transform transMainCity = GameLogic.Scene.CSSceneMgr.f_MainCity.transform;
                foreach (Transform transChild in transMainCity.GetComponentsInChildren<Transform>())
                {
                    if ("roate" == transChild.name)
                    {
                        m_transMainCity = transChild;
                        break;
                    }
                }
            }
        }

        if (gesture.touchCount == 1 && false == m_bIsToChange)         //Sure that one finger moved
        {
            m_vec2PosNow = gesture.position;
            // A zero previous position means there is no earlier sample, so the first event only
            // records the position.
            if (m_vec2PosPre != Vector2.zero)
            {
                if (m_vec2PosPre.x > m_vec2PosNow.x)
                {
                    if (null != m_transMainCity)
                    {
                        m_transMainCity.localEulerAngles += Vector3.up * _fRoateSpeed;
                    }
                }
                else if (m_vec2PosPre.x < m_vec2PosNow.x)
                {
                    if (null != m_transMainCity)
                    {
                        m_transMainCity.localEulerAngles -= Vector3.up * _fRoateSpeed;
                    }
                }
            }

            m_vec2PosPre = gesture.position;
        }
    }

    /// <summary>
    /// 拖拽主城的处理函数
    /// </summary>
    /// <param name="gesture"></param>
    void On_Drag(Gesture gesture)
    {
        // Building triggers are blocked for the whole drag, even when dragging is disabled;
        // On_DragEnd allows them again.
        SCR_ActivitiesMgr.f_instance.m_canTiggerBuilding = false;
        if (!_isCanDrag)
        {
            return;
        }
        //The Gesture class contains all the informations about the context
        if (gesture.touchCount == 1 && false == m_bIsToChange)         //Sure that one finger moved
        {
            m_vec2PosNow = gesture.position;
            if (m_vec2PosPre != Vector2.zero && m_vec2PosNow != m_vec2PosPre)
            {
                // Both touch points are projected into the world at the same cached depth, so
                // their x difference is the pan amount in world units.
                m_fDeltaPosX = GetWorldPos(m_vec2PosPre).x - GetWorldPos(m_vec2PosNow).x;
                vec3CameraPos = m_transCamera.position;

                // 横向拖动限制，不允许超出左右边沿
                m_fPosX = Mathf.Clamp(vec3CameraPos.x - m_fDeltaPosX, _fLeft, _fRight);
                float fPosZ = vec3CameraPos.z;

                m_fDeltaPosZ = GetWorldPos(m_vec2PosPre).z - GetWorldPos(m_vec2PosNow).z;

                // The drag's angle from horizontal, in degrees. A purely vertical drag divides by
                // a zero x delta, which gives Infinity as a float, so the angle is 90 degrees and
                // z moves. A zero delta on both axes gives NaN, which fails the test, so z does
                // not move.
                float fZAngle = Mathf.Atan(Mathf.Abs(m_fDeltaPosZ) / Mathf.Abs(m_fDeltaPosX)) * Mathf.Rad2Deg;
                if (fZAngle > m_fLimitValue)
                {
                    // 设计需求，只允许 Z 轴的小范围移动
                    fPosZ = Mathf.Clamp(vec3CameraPos.z - m_fDeltaPosZ, _fMinZ, _fMaxZ);
                }

                m_transCamera.position = new Vector3(m_fPosX, vec3CameraPos.y, fPosZ);
            }

            m_vec2PosPre = gesture.position;
        }
    }

    void On_DragEnd(Gesture gesture)
    {
        SCR_ActivitiesMgr.f_instance.m_canTiggerBuilding = true;
        // Starts the Update glide using the last m_fDeltaPosX.
        m_bIsDragEnd = true;
        // Zeroing marks "no previous sample" for both On_Drag and On_Roate.
        m_vec2PosPre = Vector2.zero;        //Initialize after Finger up
    }

    /// <summary>
    /// 计算拖拽的位置
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    Vector3 GetWorldPos(Vector2 screenPos)
    {
        // The depth is computed once and reused until On_PinchEnd sets m_bNewPivot, because a
        // pinch changes the camera height.
        if (m_bNewPivot)
        {
            // Slant distance from the camera to the ground along its view. Example: a height of 10
            // at a 30-degree pitch gives 20. A level camera (sin 0) would make this infinite.
            m_fPosZ = m_transCamera.position.y / m_fMathSinX;           // 首先获得中心点位置: 此点到照相机平面的垂直距离等于照相机的高度
            m_bNewPivot = false;
        }

        return mainCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, -m_fPosZ));
    }

    /// <summary>
    /// 两手指拉近的处理函数
    /// </summary>
    /// <param name="gesture"></param>
    void On_PinchIn(Gesture gesture)
    {
        m_sPinchType = "In";
        // Stops any glide still running from an earlier pinch, so the glide never fights the live
        // gesture.
        m_bIsToChange = false;

        // Uses the inherited camera property. An orthographic camera grows its size up to
        // m_fCenterStage, while a perspective camera rises until it reaches _maxStage, where y is
        // snapped to that bound.
        if (camera.orthographic)
        {
            if (camera.orthographicSize < m_fCenterStage)
            {
                camera.orthographicSize += m_fScaleSpeed;
            }
        }
        else
        {
            if (m_transCamera.position.y < _maxStage)
            {
                Vector3 vec3LocalForward = new Vector3(0, -m_fMathSinX, m_fMathCosX);
                m_transCamera.position -= vec3LocalForward * m_fScaleSpeed;
            }
            else
            {
                Vector3 v3CamePos = m_transCamera.position;
                v3CamePos.y = _maxStage;
                m_transCamera.position = v3CamePos;
                m_camerPosZ = m_transCamera.position.z;
            }
        }
    }

    void On_PinchOut(Gesture gesture)
    {
        m_sPinchType = "Out";
        m_bIsToChange = false;

        if (camera.orthographic)
        {
            // An orthographic camera's size is never reduced while it is 1 or less. A perspective
            // camera is lowered and snapped to _minStage at the bottom.
            if (camera.orthographicSize > 1)
            {
                camera.orthographicSize -= m_fScaleSpeed;
            }
        }
        else
        {
            if (m_transCamera.position.y > _minStage)
            {
                Vector3 vec3LocalForward = new Vector3(0, -m_fMathSinX, m_fMathCosX);
                m_transCamera.position += vec3LocalForward * m_fScaleSpeed;
            }
            else
            {
                Vector3 v3CamePos = m_transCamera.position;
                v3CamePos.y = _minStage;
                m_transCamera.position = v3CamePos;
                m_camerPosZ = m_transCamera.position.z;
            }
        }
    }

    void On_PinchEnd(Gesture gesture)
    {
        m_bNewPivot = true;                                             // 首先获得新的中心点
        m_bIsToChange = true;

        // Multi-touch stays off until the next touch-down turns it on again.
        Input.multiTouchEnabled = false;

        // 判定当前镜头拉近到了第几档
        if (m_transCamera.position.y >= _minStage && m_transCamera.position.y <= m_fCenterStage)
        {
            m_sGears = "1-2";
        }
        else if (m_transCamera.position.y <= _maxStage && m_transCamera.position.y >= m_fCenterStage)
        {
            m_sGears = "2-3";
        }
        else
        {
            m_bIsToChange = false;
        }
    }

    /// <summary>
    /// 按下屏幕的处理函数
    /// </summary>
    /// <param name="gesture"></param>
    void On_TouchDown(Gesture gesture)
    {
        // Multi-touch is enabled only while a finger is down, and On_TouchUp turns it off again.
        Input.multiTouchEnabled = true;
    }

    void On_TouchUp(Gesture gesture)
    {
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Subscribed in RegisterEvent, but does nothing.
    /// </summary>
    void On_TouchStart(Gesture gesture)
    {
    }
}
