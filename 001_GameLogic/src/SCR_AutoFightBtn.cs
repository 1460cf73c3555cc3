/*
 * Drives an NGUI auto-fight toggle button. A click flips the shared auto-fight state and animates
 * two bars that grow across the weapon button grid or shrink back. It tells the game DLL through
 * I_Unity2Dll when fighting stops, and when it starts only once the bars finish growing. Update
 * runs a per-frame state machine over boolean flags: bar1 then bar2 extend, while retraction runs
 * bar2 then bar1. A reset panel slides between y -140 and 140, and dragging the fisheye button
 * steps a build counter that maps to a fort level from CSFortLevelCfg. Start must run first, since
 * it caches every component the other methods use.
 */
using UnityEngine;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene;
public class SCR_AutoFightBtn : MonoBehaviour//自动战斗
{
    private UIGrid m_ArmsBtnWndgrid;                           //武器按钮UIGrid
    private SCR_ArmsBtnCDMgr m_scrArmsBtnCDMgr;                  //武器按钮CDMgr

    private UILabel m_lableAutoFight;
    private static SCR_AutoFightBtn ms_instance;
    /// <summary>
    /// Chooses which way the next reset-button click sends the panel: true moves it up, false moves
    /// it down; Update flips it when the panel reaches an end.
    /// </summary>
    private bool m_bResetbool = true;                                   //火山口提示层上下运动方向
    /// <summary>
    /// Current panel y; Update moves it by 1 per frame and keeps it within -140..140.
    /// </summary>
    private float speedY = -140f;                                       //火山口提示层上下运动坐标    
    private UISprite m_sprite1;
    private UISprite m_sprite2;
    private UnityEngine.Transform m_trans1;
    private UnityEngine.Transform m_trans2;
    private UnityEngine.Transform m_transParent;
    private UnityEngine.Animation m_animation;
    private static bool m_bAutoFightState;
    public GameObject _goAutoFightLabel;
    public GameObject _goAutoFightBar;
    public GameObject _goBar;
    public GameObject _goBar1;
    public GameObject _goBar2;
    public GameObject _goAnchorTarget;
    public GameObject _goCloseBtn;
    public GameObject _goAutofightResetScene;
    public GameObject _goAutofightResetBtn;
    public GameObject _goFisheyeBtn;
    public UILabel _goFisheyeLable;
	private bool m_bForwardBar1;
	private bool m_bForwardBar2;
    private bool m_bBackBar1;
    private bool m_bBackBar2;
    private bool m_bFightBtn;
    private bool m_bAutofightReset;
    private bool m_bAutofight;
    private bool m_bFisheyeDrag;
    private Vector3 m_vecTempPos;
    /// <summary>
    /// -1 means the weapon count has not been read yet; DoForward reads it while the value is 0 or
    /// less.
    /// </summary>
    private int m_uCardCount;
    /// <summary>
    /// Pixels the bars grow or shrink per frame, read from config in Start.
    /// </summary>
    private int m_uDelta;
    /// <summary>
    /// Seconds the tip label stays visible; passed to Invoke as a float.
    /// </summary>
    private int m_uTipTime;
	private int m_uIndex1;
	private int m_uIndex2;
    private float m_fPosY;
    private float m_fWidthBar2;
    private float m_fWidthBar1;
    /// <summary>
    /// Drag counter that maps to a fort level at 8 steps per level, so 48 gives level 6 and 49
    /// gives level 7.
    /// </summary>
    private float m_buildCount = 48.0f;
    private float m_buildlevel = 7.0f;
    /// <summary>
    /// 0 means no click has been accepted yet, so the first click is never debounced.
    /// </summary>
    private float m_fOldStartTime;
    private void Start()
    {
        m_uCardCount = -1;
        ms_bCanAutoFight = false;
        m_bAutoFightState = false;
        m_animation = GetComponent<UnityEngine.Animation>();
        m_transParent = gameObject.transform.parent;
        m_ArmsBtnWndgrid = _goAnchorTarget.GetComponent<UIGrid>();
        m_scrArmsBtnCDMgr = _goAnchorTarget.GetComponent<SCR_ArmsBtnCDMgr>();
        m_sprite1 = _goBar1.GetComponent<UISprite>();
        m_sprite2 = _goBar2.GetComponent<UISprite>();
        m_trans1 = _goBar1.transform;
        m_trans2 = _goBar2.transform;
        m_lableAutoFight = _goAutoFightLabel.GetComponent<UILabel>();
        _goCloseBtn.SetActive(false);
        _goAutofightResetBtn.SetActive(false);
        _goAutofightResetScene.SetActive(true);
        _goAutoFightLabel.SetActive(false);
        ms_instance = this;
        // Must run before the label text is set, because f_fFortTechLevel reads m_buildlevel.
        InitFishFortLevel();
        _goFisheyeLable.text = f_fFortTechLevel.ToString();
        m_uDelta = I_Unity2Dll.RetBattleValueCfgNum("自动战斗色带伸缩速度");
        m_uTipTime = I_Unity2Dll.RetBattleValueCfgNum("自动战斗提示文字显示时长");
        UIEventListener.Get(gameObject).onClick = ChangeBtnState;
        UIEventListener.Get(_goCloseBtn).onClick = CloseAutoFight;
        UIEventListener.Get(_goAutofightResetBtn).onClick = AutofightResetScene;
        UIEventListener.Get(_goFisheyeBtn).onDrag = onDragFisheye;
        // Static event; OnDestroy removes the handler.
        SCR_Dll2Unity.OnDieEvent += OnDie;
    }
    private void OnDie()//玩家死亡处理
    {
        ms_bCanAutoFight = false;
    }
    private void ChangeBtnState(GameObject go)//4、 改变按钮状态              
    {
        // Only Start and OnDie write ms_bCanAutoFight in this class, and both set it false; while
        // it is false, clicks are ignored.
        if (!ms_bCanAutoFight)
        {
            return;
        }
        if ((m_fOldStartTime != 0.0f) && (UnityEngine.Time.realtimeSinceStartup - m_fOldStartTime < 0.1f))//（操作点击事件1/10秒）防止影响技能释放、圈错
        {
            return;
        }
        m_fOldStartTime = UnityEngine.Time.realtimeSinceStartup;
        _goAutoFightLabel.SetActive(true);
        UISprite sprite = go.GetComponent<UISprite>();
        // Turning off notifies the DLL at once, but turning on defers ChangeAutoFightState(true)
        // until Update finishes the bar animation.
        if (m_bAutoFightState)
        {
            m_bAutoFightState = false;
            sprite.spriteName = "自动战斗_正常";
            I_Unity2Dll.ChangeAutoFightState(false);//通知dll设置自动战斗状态
            DoBack();
            m_lableAutoFight.text = I_StaticTextCfg.GetStaticText(10006);
        }
        else
        {
            m_bAutoFightState = true;
            sprite.spriteName = "托管_正常";
            _goBar.SetActive(true);
            DoForward();
            m_lableAutoFight.text = I_StaticTextCfg.GetStaticText(10004);
        }
        // Each accepted click schedules another hide; an earlier Invoke can hide the label sooner
        // than the latest click's delay.
        Invoke("HideLabel", m_uTipTime);
    }
    private void CloseAutoFight(GameObject go)
    {
        if (m_bAutoFightState)
        {
            m_bAutoFightState = false;
            I_Unity2Dll.ChangeAutoFightState(false);//通知dll设置自动战斗状态
            DoBack();
            m_lableAutoFight.text = I_StaticTextCfg.GetStaticText(10006);
        }
        _goCloseBtn.SetActive(false);
        _goAutofightResetBtn.SetActive(false);
        _goAutofightResetScene.SetActive(false);
    }
    private void AutofightResetScene(GameObject go)
    {
        // Only one of the two motion flags is left set; the flag not chosen is cleared, so Update
        // moves the panel one way.
        if (m_bResetbool)
        {
            m_bAutofightReset = true;
            m_bAutofight = false;
        }
        if (!m_bResetbool)
        {
            m_bAutofightReset = false;
            m_bAutofight = true;
        }
    }
    private void InitFishFortLevel()//按堡垒等级配置的条数，确定堡垒的初始等级
    {
        m_buildlevel = CSFortLevelCfg.f_lstAllFortLevel.Count;
    }
    private void onDragFisheye(GameObject obj, Vector2 delta)//拽,主界面雷达升级
    {
        // Splits the drag into steps of 6 units, rounded up: delta.y 13 gives steps at x = 0, 6,
        // 12, so 3 steps of 3 units each.
        for (float y = Mathf.Abs(delta.y), x = 0; x < y; x += 6)
        {
            // The position is checked on each step, so a long drag stops stepping once the button
            // passes 70 (or -70 going down).
            if ((delta.y > 0) && (_goFisheyeBtn.transform.localPosition.y <= 70))
            {
                m_bFisheyeDrag = false;
                if (SCR_FortLevelTechMgr.ms_instance != null)
                {
                    if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启经济"))
                    {
                        // Returns from the whole drag, not just this step, when the account holds
                        // the key.
                        return;
                    }
                    AddAutoUpgradeFortLevel();
                }
            }
            else if ((delta.y < 0) && (_goFisheyeBtn.transform.localPosition.y >= -70))
            {
                m_bFisheyeDrag = true;
                if (SCR_FortLevelTechMgr.ms_instance != null)
                {
                    if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启经济"))
                    {
                        return;
                    }
                    DelAutoUpgradeFortLevel(true);
                }
            }
        }
    }
    private void AddAutoUpgradeFortLevel()
    {
        if (!m_bFisheyeDrag)
        {
            m_buildCount++;
            _goFisheyeBtn.transform.localPosition += Vector3.up * 3.0f;
            // Recomputes the level from m_buildCount alone, replacing the value set in
            // InitFishFortLevel: count 49 gives floor(48/8 + 1) = 7.
            m_buildlevel = Mathf.Floor((m_buildCount - 1.0f) / 8.0f + 1);
            _goFisheyeLable.text = f_fFortTechLevel.ToString();
        }
    }
    private void DelAutoUpgradeFortLevel(bool bDelLoop)
    {
        if (m_bFisheyeDrag)
        {
            m_buildCount--;
            _goFisheyeBtn.transform.localPosition -= Vector3.up * 3.0f;
            // Same mapping as the add path: count 48 gives floor(47/8 + 1) = 6.
            m_buildlevel = Mathf.Floor((m_buildCount - 1.0f) / 8.0f + 1);
            _goFisheyeLable.text = f_fFortTechLevel.ToString();
        }
    }
    private void Update()
    {
        if (m_bForwardBar1)
        {
            m_uIndex1 ++;
            // Bar1's right edge is offset from _goBar by m_uDelta per frame; with m_uDelta 20 and
            // m_fWidthBar1 95, it reaches 100 on frame 5 and is snapped back to 95.
            m_sprite1.rightAnchor.SetHorizontal(_goBar.transform, m_uDelta * m_uIndex1);
            m_vecTempPos.x = m_trans1.localPosition.x + m_sprite1.width;
            m_vecTempPos.y = m_fPosY;
            // On reaching its width, bar1 stops and hands off to bar2 in the same frame.
            if (m_uDelta * m_uIndex1 >= m_fWidthBar1)
            {
                m_bForwardBar1 = false;
                m_sprite1.rightAnchor.SetHorizontal(_goBar.transform, m_fWidthBar1);
                m_vecTempPos.x = m_fWidthBar1;
                m_bForwardBar2 = true;
            }
        }
        if (m_bForwardBar2)
        {
            m_uIndex2 ++;
            // Bar2 is anchored to _goBar1, so its offset adds m_fWidthBar1 to its own growth.
            m_sprite2.rightAnchor.SetHorizontal(_goBar1.transform, m_uDelta * m_uIndex2 + m_fWidthBar1);
            m_vecTempPos.x = m_trans2.localPosition.x + m_sprite2.width;
            m_vecTempPos.y = m_fPosY;
            if (m_uDelta * m_uIndex2 >= m_fWidthBar2)
            {
                m_bForwardBar2 = false;
                m_sprite2.rightAnchor.SetHorizontal(_goBar1.transform, m_fWidthBar2 + m_fWidthBar1);
                m_vecTempPos.x = m_fWidthBar2 + m_fWidthBar1;
                _goAutoFightBar.SetActive(true);
                _goCloseBtn.SetActive(true);
                _goAutofightResetBtn.SetActive(true);
                _goAutofightResetScene.SetActive(true);

                // Auto fight only begins here, after both bars have fully extended.
                m_scrArmsBtnCDMgr.AutoFightBegin();
                I_Unity2Dll.ChangeAutoFightState(true);                                               //通知dll设置自动战斗状态
            }
        }
        if (m_bBackBar2)
        {
            // The index counts back from where growing left it, so shrinking takes as many frames
            // as growing did; if bar2 never started, its index drops to -1 and it hands off to
            // bar1 at once.
            m_uIndex2 --;
            m_sprite2.rightAnchor.SetHorizontal(_goBar1.transform, m_uDelta * m_uIndex2 + m_fWidthBar1);
            if (m_uDelta * m_uIndex2 <= 0)
            {
                m_bBackBar2 = false;
                m_sprite2.rightAnchor.SetHorizontal(_goBar1.transform, m_fWidthBar1);
                m_bBackBar1 = true;
                m_uIndex2 = 0;
            }
        }
        if (m_bBackBar1)
        {
            m_uIndex1 --;
            m_sprite1.rightAnchor.SetHorizontal(_goBar.transform, m_uDelta * m_uIndex1);
            if (m_uDelta * m_uIndex1 <= 0)
            {
                m_bBackBar1 = false;
                m_sprite1.rightAnchor.SetHorizontal(_goBar.transform, 0f);
                _goBar.SetActive(false);
                // Indexes are reset only here and in the bar2 branch, so the next DoForward starts
                // growing from zero.
                m_uIndex1 = 0;
            }
        }
        if (m_bFightBtn)
        {
            // Slides the tracked x back toward 0 by m_uDelta per frame, then plays the "Shake"
            // clip once.
            m_vecTempPos.x -= m_uDelta;
            m_vecTempPos.y = m_fPosY;
            if (m_vecTempPos.x <= 0)
            {
                m_bFightBtn = false;
                m_vecTempPos.x = 0f;
                m_animation.Play("Shake");
            }
        }
        if (m_bAutofightReset)
        {
            float y= speedY;
            _goAutofightResetScene.transform.localPosition = new Vector3(660f, y, 0f);
            speedY++;
            // At the top, the flag stays set and the panel is held at 140; m_bResetbool turns
            // false so the next click sends it down.
            if (speedY >= 140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, 140, 0);
                speedY = 140;
                m_bResetbool = false;
            }
            if (speedY <= -140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, -140, 0);
                speedY = -140;
            }
        }
        if (m_bAutofight)
        {
            float y = speedY;
            _goAutofightResetScene.transform.localPosition = new Vector3(660f, y, 0f);
            speedY--;
            if (speedY >= 140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, 140, 0);
                speedY = 140;
            }
            if (speedY <= -140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, -140, 0);
                speedY = -140;
                // At the bottom, m_bResetbool turns true so the next click sends it up.
                m_bResetbool = true;
            }
        }
    }
	private void DoForward()                                                            //自动战斗动画前进
	{	
		if (m_uCardCount <= 0)
		{
			// Read once and cached, so later changes to the weapon count do not change bar2's
			// width.
			m_uCardCount = _goAnchorTarget.GetComponent<SCR_ArmsBtnMgr>().f_ArmsCount;
		}
		m_bForwardBar1 = true;
        // Bar1 spans up to the grid's first cell, minus half a cell and a 10-unit gap: anchor x
        // 300 and cellWidth 80 give 250.
        m_fWidthBar1 = _goAnchorTarget.transform.localPosition.x - m_ArmsBtnWndgrid.cellWidth / 2f - 10f;
        // Bar2 covers every weapon cell plus 10: 4 cells of 80 give 330.
        m_fWidthBar2 = m_ArmsBtnWndgrid.cellWidth * m_uCardCount +10f;
        m_fPosY = m_trans2.localPosition.y;
	}

    private void DoBack()                                                               //自动战斗动画后退
    {
        _goAutoFightBar.SetActive(false);
        _goCloseBtn.SetActive(false);
        _goAutofightResetBtn.SetActive(false);
        _goAutofightResetScene.SetActive(false);
        // Clearing the forward flags stops a growth still in progress before shrinking starts from
        // the current indexes.
        m_bForwardBar1 = false;
        m_bForwardBar2 = false;
        m_bBackBar2 = true;
        m_bFightBtn = true;
    }
    private void HideLabel()
    {
        _goAutoFightLabel.SetActive(false);
    }
    public float f_fFortTechLevel
    {
        get
        {
            // Maps level 1 to index 0 and clamps it into the list: level 7 reads entry 6, and
            // level 0 or below reads entry 0.
            int buildlv = Mathf.Clamp((int)(m_buildlevel - 1f), 0, CSFortLevelCfg.f_lstAllFortLevel.Count - 1);
            return CSFortLevelCfg.f_lstAllFortLevel[buildlv];
        }
    }
    /// <summary>
    /// Static, so it is shared by all instances; setting it does not change the sprite, run the
    /// animation or notify the DLL.
    /// </summary>
    public static bool f_bAutoFightState
    {
        get
        {
            return m_bAutoFightState;
        }
        set
        {
            m_bAutoFightState = value;
        }
    }
    public static bool ms_bCanAutoFight;                       
	/// <summary>
	/// Set in Start; it holds the most recently started instance.
	/// </summary>
	public static SCR_AutoFightBtn f_instance                                                //自动战斗button
	{
		get
		{
			return ms_instance;
		}
	}
    private void OnDestroy()
    {
        // Removing the handler keeps the static event from calling into this object after it is
        // destroyed.
        SCR_Dll2Unity.OnDieEvent -= OnDie;
    }
}
