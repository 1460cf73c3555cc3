/*
 * Drives a loading bar whose progress comes from a timed countdown rather than from measured work.
 * OnStart resets the bar, starts counting down a configured total and, after a random delay,
 * triggers the load through I_Unity2Dll.DoLoading. Update fills the bar toward 99% as the
 * countdown runs and then reports FinishShowLoading(false). Once the hold time has passed, it
 * reports true on each frame until the object is disabled. The static instance is set in Awake.
 */
using UnityEngine;
using System.Collections;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Config;

public class SCR_LoadingScene : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so f_instance returns the most recently awakened loading screen.
    /// </summary>
    static private SCR_LoadingScene ms_instance;

    /// <summary>
    /// Seconds of real time the bar stays at 99 before the finish is reported with true.
    /// </summary>
    private float m_fFinishShowTime = 3.0f;	// 加载完成显示时间

    public float m_ProgressHeadOffset = 0f;//进度头像偏移
    public GameObject _ProgressHead;//进度头像对象

    public UISprite _Foreground;//进度条前景
    public UISlider _SliderProcess;//进度条对象
    public UILabel _TextLabel;//数字标签
    public UISprite _spriteBg;  // 背景图
    public UILabel _TitleLabel;// 标题
    public UILabel _DesLabel; // 描述



    private float m_fTotalShowTime;	// 总显示时间

    private float m_fCurShowTime;	// 当前已经显示的时间

    private float m_fLastTime;	// 上一次显示时间
    private bool m_bStartLoading;
    private bool m_bFisishing;
    private float m_fFinishTime;

    void Awake()
    {
        ms_instance = this;
        m_bFisishing = false;
        m_fFinishShowTime = 3.0f;
        // Read once here; OnStart copies it into the countdown and Update uses it as the full
        // length.
        m_fTotalShowTime = CSMainLineValueCfg.GetData("loading时间长度").f_fNum;
    }

    void Start()
    {
        _SliderProcess.value = 0;
        if (_ProgressHead != null)
        {
            int progressBarWidth = _Foreground.width;//进度条宽度
            float progressValue = _SliderProcess.value;//当前进度
            // The bar is centred at x 0, so its left edge is -width/2 (integer division); with
            // width 400, value 0.5 and offset 0 the head sits at -200+200 = 0.
            float headPosX = -(progressBarWidth / 2) + m_ProgressHeadOffset + progressBarWidth * progressValue;//更新头像位置  
            float posY = _ProgressHead.transform.localPosition.y;//Y值位置   
            _ProgressHead.transform.localPosition = new Vector3(headPosX, posY);
        }
        //数字
        _TextLabel.text = "0";
    }

    public void OnStart()
    {
        _SliderProcess.value = 0;
        if (_ProgressHead != null)
        {
            int progressBarWidth = _Foreground.width;//进度条宽度
            float progressValue = _SliderProcess.value;//当前进度
            float headPosX = -(progressBarWidth / 2) + m_ProgressHeadOffset + progressBarWidth * progressValue;//更新头像位置  
            float posY = _ProgressHead.transform.localPosition.y;//Y值位置   
            _ProgressHead.transform.localPosition = new Vector3(headPosX, posY);
        }
        //数字
        _TextLabel.text = "0";

        m_fCurShowTime = m_fTotalShowTime;
        m_bFisishing = false;

        m_bStartLoading = true;
        // The countdown uses scaled Time.time, so it stops while timeScale is 0, whereas the hold
        // after finishing uses real time.
        m_fLastTime = Time.time;


        // The delay is between a seventh and a quarter of the total; with 7 seconds that is 1 to
        // 1.75 seconds.
        float fTime = UnityEngine.Random.Range(m_fCurShowTime / 7.0f, m_fCurShowTime / 4.0f);
        Invoke("StartLoad", fTime);
    }

    void StartLoad()
    {
        StartCoroutine(loading());
    }

    void Update()
    {
        if (!m_bStartLoading)
            return;
        if (m_bFisishing)
        {
            // Reports true on every frame after the hold, until OnDisable clears m_bStartLoading.
            if (Time.realtimeSinceStartup - m_fFinishTime >= m_fFinishShowTime)//加载完成显示时间
            {
                I_Unity2Dll.FinishShowLoading(true);
            }
            return;
        }
        // Subtracts the game time passed since the previous frame from the remaining time.
        m_fCurShowTime -= (Time.time - m_fLastTime);
        m_fLastTime = Time.time;
		if (m_fCurShowTime > 0.0f) 
        {
            // The 0.99 factor keeps the bar below full; with 10 seconds total and 4 left, 0.99 ×
            // 0.6 = 0.594, shown as 59.
            _SliderProcess.value = 0.99f * (1 - m_fCurShowTime / m_fTotalShowTime);
            _TextLabel.text = ((int)(_SliderProcess.value * 100)).ToString();
        }
        else 
        {
            _SliderProcess.value = 0.99f;
            _TextLabel.text = "99";
            m_bFisishing = true;
            // Recording real time here starts the hold period.
            m_fFinishTime = Time.realtimeSinceStartup;
            // false reports that the bar reached its end; true follows after the hold.
            I_Unity2Dll.FinishShowLoading(false);
        }
        SetProgressHeadPos();
    }

    void OnDisable()
    {
        // Stops Update from ticking; OnStart sets it again.
        m_bStartLoading = false;
    }

    void SetProgressHeadPos()
    {
        if (_ProgressHead != null)
        {
            int progressBarWidth = _Foreground.width;//进度条宽度
            float progressValue = _SliderProcess.value;//当前进度
            float headPosX = -(progressBarWidth / 2) + m_ProgressHeadOffset + progressBarWidth * progressValue;//更新头像位置  
            float posY = _ProgressHead.transform.localPosition.y;//Y值位置   
            _ProgressHead.transform.localPosition = new Vector3(headPosX, posY);
        }
    }

    // 初始化加载描述, 名字
    public void InitLoadingMsg( string sBgName, string sTitle, string sDes )
    {
        _TitleLabel.text = sTitle;
        _DesLabel.text = sDes;
    }

    IEnumerator loading()
    {
        // DoLoading runs on the coroutine's first step, and the coroutine ends after one more
        // frame.
        I_Unity2Dll.DoLoading();
        yield return null;
    }

    static public SCR_LoadingScene f_instance
    {
        get
        {
            return ms_instance;
        }
    }
}
