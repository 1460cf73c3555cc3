/*
 * Drives a draggable battery widget that recharges over time, counts spare uses, and, when dragged
 * onto an arms button and released, adds arms to that button in timed steps. FixedUpdate charges
 * the slider and runs the cooldown. Presses, drags and releases on _goFill advance a state string,
 * m_sShowType, and Update runs the matching per-frame rotation or movement. A completed use runs
 * in this order: press while the fill is shown (rotate to 90), drag (snap to a button), release
 * (five AddArmsInvoke steps), move back, rotate to 0, then recharge from empty with a per-second
 * countdown label. Releasing away from every button returns the battery without spending a use.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Framework;

public class SCR_Battery : MonoBehaviour 
{
    public GameObject _goCardSlot;

    public GameObject _goArmsMgr;

    public GameObject _goFill;

    public UIRoot _UIRoot;

    public UILabel _UseLabel;

    public UISprite _foreGround;

    public UISprite _CD;

    public SCR_SetPopulationText _population;

    public SCR_FortLevelTechMgr _scrFortLevelTechMgr;

    public UILabel _countDownLabel;

    public UISprite _lightingSprite;

    public UISprite _populationConsume;

    public UILabel _populationLabel;

    public bool _bIsShowRate = true;

    public GameObject _promptLabel;

    /// <summary>
    /// Slider on this object; its value is the shown charge ratio from 0 to 1, and it is also
    /// drained step by step during a use.
    /// </summary>
    private UISlider m_uiSlider;

    private SCR_ArmsBtnMgr m_scrArmsBtnMgr;

    private SCR_PopulationMaskMgr m_scrPopulationMaskMgr;

    private List<SCR_ArmsBtn> m_lstArmsBtn;

    private Vector3 m_vecStartPos;

    private bool m_bIsFill = false;

    private bool m_bCanUse = false;

    /// <summary>
    /// Button index chosen on release; -1 when the release did not land on a button.
    /// </summary>
    private int m_uCardIndex = -1;

    /// <summary>
    /// Animation state read by Update; an empty string means no animation runs.
    /// </summary>
    private string m_sShowType;

    private int m_uCount = 0;

    /// <summary>
    /// Remaining upward distance for FinishChargeBatteryMove; set to 60 when the charge rotation
    /// ends.
    /// </summary>
    private float m_fUPMoveDis = 0;

    /// <summary>
    /// Set to the full charge only when RefreshPower completes a charge; it is the divisor used for
    /// m_fPrePower.
    /// </summary>
    private float m_fMaxPower = 0;

    /// <summary>
    /// Slider amount removed by each AddArmsInvoke call.
    /// </summary>
    private float m_fPrePower = 0;

    private float m_fMaxBatteryPower;

    private float m_fCurBatteryPower = 0;

    private int m_uCanUseNum = 0;

    private float m_fRecoverPower = 0;

    /// <summary>
    /// Cooldown left, lowered by 0.02 each FixedUpdate; m_fCDTip keeps its full value so the CD
    /// sprite can show the remaining ratio.
    /// </summary>
    private float m_fBatteryCD = 0;

    private bool m_bIsUsing = false;

    private float m_fCDTip = 0;

    /// <summary>
    /// True while FixedUpdate adds charge; RefreshPower clears it at full charge and the end of the
    /// return move sets it again.
    /// </summary>
    private bool m_bStartRecoverPower = false;

    /// <summary>
    /// Full recharge time from config, also lowered once a second by Countdown to drive the label.
    /// </summary>
    private float m_fRecoverPowerTime;

    /// <summary>
    /// When false, the next snap to 0 degrees skips I_Unity2Dll.ResetBattery.
    /// </summary>
    private bool m_bIsResetBattery = true;

    /// <summary>
    /// Last non-negative button index found while dragging; a -1 from CheckBtn never overwrites it.
    /// </summary>
    private int m_uOrderArmsIndex = -1;

    private int m_uCurArmsIndex = -1;

    public bool m_bUse = false;

    /// <summary>
    /// Holds the instance whose Start ran last.
    /// </summary>
    public static SCR_Battery m_csBattery;

    void Start()
    {
        m_csBattery = this;

        // Without this researched tech the widget hides itself and Init never runs, so no events
        // are subscribed and OnDestroy skips unsubscribing.
        if (_scrFortLevelTechMgr.f_dicStudiedTech == null
            || _scrFortLevelTechMgr.f_dicStudiedTech.ContainsKey("电池") == false)
        {
            this.gameObject.SetActive(false);
            return;
        }
        Init();
    }

    public void RefrshBattery()
    {
        if (_scrFortLevelTechMgr.f_dicStudiedTech == null
            || _scrFortLevelTechMgr.f_dicStudiedTech.ContainsKey("电池") == false)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);
        // Init runs only when recovery is idle, so an ongoing recharge is not reset; Init itself
        // restarts recovery.
        if (!m_bStartRecoverPower)
        {
            Init();
        }
    }

    /// <summary>
    /// Resets state and reloads all config values. Each call removes the event and drag handlers
    /// before adding them again, so repeated calls keep a single subscription.
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(true);
        m_sShowType = "";
        m_bIsFill = false;
        m_bCanUse = false;
        m_bIsUsing = false;
        m_bUse = false;
        // Recovery starts at once, and because m_fCurBatteryPower begins at the maximum, the first
        // FixedUpdate completes a charge: RefreshPower adds one use and zeroes the charge.
        m_bStartRecoverPower = true;

        m_scrArmsBtnMgr = _goArmsMgr.GetComponent<SCR_ArmsBtnMgr>();
        m_scrPopulationMaskMgr = _goArmsMgr.GetComponent<SCR_PopulationMaskMgr>();
        m_lstArmsBtn = m_scrArmsBtnMgr.f_lstArmsBtn;
        m_uiSlider = this.gameObject.GetComponent<UISlider>();
        m_uiSlider.value = 0;
        SCR_Dll2Unity.SetBatteryActiveEvent -= SetBatteryActive;
        SCR_Dll2Unity.SetBatteryActiveEvent += SetBatteryActive;

        UIEventListener.Get(_goFill).onDrag -= OnBtnDrag;
        UIEventListener.Get(_goFill).onPress -= OnBtnDragEnd;
        UIEventListener.Get(_goFill).onDrag += OnBtnDrag;
        UIEventListener.Get(_goFill).onPress += OnBtnDragEnd;

        m_vecStartPos = this.gameObject.transform.localPosition;

        m_uCanUseNum = I_Unity2Dll.RetBattleValueCfgNum("电池初始使用次数");
		m_fCurBatteryPower = I_Unity2Dll.RetBattleValueCfgFloatNum("电池最大电量"); 
		m_fMaxBatteryPower = I_Unity2Dll.RetBattleValueCfgFloatNum("电池最大电量"); 
        m_fRecoverPowerTime = I_Unity2Dll.RetBattleValueCfgFloatNum("电池补充时间"); 
		// Charge per second: a maximum of 100 with a time of 50 gives 2 per second, so a recharge
		// from empty takes 50 seconds.
		m_fRecoverPower = m_fMaxBatteryPower / m_fRecoverPowerTime;
		m_fBatteryCD = I_Unity2Dll.RetBattleValueCfgFloatNum("电池冷却时间"); 
        m_fCDTip = m_fBatteryCD;
		SetUseLabel (m_uCanUseNum);

        if (_bIsShowRate)
        {
            if (_populationConsume.GetComponent<SCR_ShowArmsPopulation>() == null)
            {
                _populationConsume.gameObject.AddComponent<SCR_ShowArmsPopulation>();
            }
            _populationLabel.text = I_Unity2Dll.RetBattleValueCfgNum("使用电池消耗人口").ToString();
        }
        
        // Alpha 0 hides the population-cost sprite while its object stays active.
        Color color = _populationConsume.GetComponent<UISprite>().color;
        color.a = 0;
        _populationConsume.GetComponent<UISprite>().color = color;
        // Width of the first button's child, used by CheckBtn as the width of every button; the
        // list must not be empty here.
        m_fArmsBox = m_lstArmsBtn[0].f_fgoSelfChildWidth;
    }

	private void SetUseLabel(int uUseNum)
	{
		_UseLabel.text = uUseNum.ToString ();
	}

    void FixedUpdate()
    {
        if (m_bStartRecoverPower)
        {
            // Inside FixedUpdate Time.deltaTime returns the fixed step, so the charge grows by
            // m_fRecoverPower per second.
            m_fCurBatteryPower += m_fRecoverPower * Time.deltaTime;
            RefreshPower(m_fCurBatteryPower, m_fMaxBatteryPower);
        }

        // A fixed decrement per physics step, independent of Time.deltaTime.
        m_fBatteryCD -= 0.02f;
        // The fill becomes pressable once the cooldown is below zero, a use is left, no use is in
        // progress and the game side allows it.
        if (m_fBatteryCD < 0 && m_uCanUseNum > 0 && !m_bIsUsing && I_Unity2Dll.CanUseBattery())
        {
            m_bIsFill = true;
            _goFill.SetActive(true);
            _promptLabel.SetActive(true);
        }
        // Any step where use is disallowed hides the fill and prompt, overriding the block above.
        if(!I_Unity2Dll.CanUseBattery())
        {
            m_bIsFill = false;
            _goFill.SetActive(false);
            _promptLabel.SetActive(false);
        }

        if (!I_Unity2Dll.CanUseBattery())
        {
            m_bIsFill = false;
            _goFill.SetActive(false);
            _promptLabel.SetActive(false);
        }

        // Ratio of remaining to full cooldown, falling from 1 toward 0 as the cooldown runs out.
        _CD.GetComponent<UISprite>().fillAmount = m_fBatteryCD / m_fCDTip;
    }

    void Update()
    {
		// Each state's method runs every frame until it sets the next state or clears the string.
		switch (m_sShowType) 
		{
			case "电池满电旋转":
				FinishChargeBatteryRotation ();
				break;
			case "电池满电移动":
				FinishChargeBatteryMove ();
				break;
			case "使用电池结束旋转":
				UseBatteryOverRotation ();
				break;
			case "使用电池结束移动":
				UseBatteryOverMove ();
				break;
			case "放弃使用电池":
				GiveupUseBattery ();
				break;
		}
    }

    private void FinishChargeBatteryRotation()
    {
        // Within half a degree of 90 the rotation snaps and dragging is enabled; the Lerp below
        // then has nothing left to move.
        if (Mathf.Abs(transform.localEulerAngles.z - 90) < 0.5f)
        {
            transform.localEulerAngles = new Vector3(0, 0, 90);
            m_fUPMoveDis = 60;
            m_bCanUse = true;
            // Both managers are told a battery is held; a release on a button sets them back to
            // false.
            m_scrArmsBtnMgr.f_bBattery = true;
            m_scrPopulationMaskMgr.f_bBattery = true;
            this._goCardSlot.SetActive(true);
            m_sShowType = "";
        }
        transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, 0, 90), 20 * Time.deltaTime);
    }

    private void FinishChargeBatteryMove()
    {
        // Moves up 200 units per second; with m_fUPMoveDis at 60 this lasts 0.3 seconds.
        transform.localPosition += Vector3.up *200 * Time.deltaTime;
        m_fUPMoveDis -= 200 * Time.deltaTime;
        if (m_fUPMoveDis <= 0)
        {
            m_scrArmsBtnMgr.f_bBattery = true;
            m_scrPopulationMaskMgr.f_bBattery = true;
            this._goCardSlot.SetActive(true);
            m_sShowType = "";
        }
    }

	private void UseBatteryOverMove()
	{
		// The gap is measured before this frame's Lerp, so the snap comes on the frame after the
		// gap has dropped below 0.1.
		Vector3 distance = m_vecStartPos - this.transform.localPosition;

		// Each frame covers 10 * deltaTime of the remaining gap, so the motion slows as it nears
		// m_vecStartPos.
		this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, m_vecStartPos, Time.deltaTime * 10);

		if (distance.magnitude < 0.1f) 
		{
			this.transform.localPosition = m_vecStartPos;
			m_sShowType = "使用电池结束旋转";
			// A finished use restarts the full cooldown and recharging, starting from the zero
			// charge that RefreshPower left.
			m_fBatteryCD = m_fCDTip;
			m_bIsUsing = false;

			m_bStartRecoverPower = true;
            m_fRecoverPowerTime = I_Unity2Dll.RetBattleValueCfgFloatNum("电池补充时间"); 

            _countDownLabel.gameObject.SetActive(true);
            _countDownLabel.text = GetCountDownTime((int)m_fRecoverPowerTime);
            // Countdown runs each second after a one-second delay until RefreshPower cancels it at
            // full charge.
            InvokeRepeating("Countdown",1,1);

            _lightingSprite.gameObject.SetActive(true);
		}
	}

    private void GiveupUseBattery()
    {
        Vector3 distance = m_vecStartPos - this.transform.localPosition;
        _goCardSlot.SetActive(false);

        this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, m_vecStartPos, Time.deltaTime * 10);

        if (distance.magnitude < 0.1f)
        {
            this.transform.localPosition = m_vecStartPos;
            m_sShowType = "使用电池结束旋转";
        }
        // These run every frame of the return: clearing m_bIsResetBattery makes the next rotation
        // skip ResetBattery, and m_bIsFill lets a new press start the sequence again.
        m_bIsResetBattery = false;
        m_bIsFill = true;
        
        m_bIsUsing = false;
        m_bCanUse = false;
    }

    /// <summary>
    /// Formats whole seconds as zero-padded mm:ss: 125 gives 02:05 and 0 gives 00:00.
    /// </summary>
    private string GetCountDownTime(int allsScond)
    {
        string strTime = "";
        if (allsScond != 0)
        {
            int min = allsScond / 60;
            int scond = allsScond % 60;
            if (min < 10)
            {
                strTime = strTime + "0" + min + ":";
            }
            else
            {
                strTime = strTime + min + ":";
            }
            if (scond < 10)
            {
                strTime = strTime + "0" + scond;
            }
            else
            {
                strTime = strTime + scond;
            }
        }
        else
        {
            strTime = "00:00";
        }
        return strTime;
    }

    private void Countdown()
    {
        // Only the label's remaining time changes here; the charge itself is tracked in
        // FixedUpdate.
        m_fRecoverPowerTime--;
        _countDownLabel.text = GetCountDownTime((int)m_fRecoverPowerTime);
    }

	private void UseBatteryOverRotation()
	{
		// Snaps to 0 degrees once within half a degree. A cancel clears m_bIsResetBattery, and
		// the snap sets it back to true.
		if (Mathf.Abs (transform.localEulerAngles.z - 0) < 0.5f) 
		{
			transform.localEulerAngles = new Vector3 (0, 0, 0);
			m_sShowType = "";
            if (m_bIsResetBattery)
            {
                I_Unity2Dll.ResetBattery();
            }
            m_bIsResetBattery = true;
		}
		transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles, new Vector3(0, 0, 0), 20 * Time.deltaTime);
	}

    /// <summary>
    /// The battery follows the drag only after the charge rotation has set m_bCanUse.
    /// </summary>
    private void OnBtnDrag(GameObject Object, Vector2 delta)
    {
        if (!m_bCanUse)
        {
            return;
        }

        _promptLabel.SetActive(false);

        // The mask is created on the first drag and reused after that; release hides it again.
        if (m_maskObj == null)
        {
            m_maskObj = I_Unity2Dll.CreateGameObject("UseBatteryMask");
        }
        m_maskObj.transform.localPosition = new Vector3(0,148, 0);
        m_maskObj.transform.localScale = Vector3.one;
        m_maskObj.SetActive(true);
        // Below local y 143 any downward motion is dropped, so the battery cannot be dragged lower
        // than that.
        delta.y = this.gameObject.transform.localPosition.y < 143 && delta.y <0 ? 0 : delta.y;

        // A horizontal drag toward an edge beyond x 50 or 1200 is ignored whole, including its
        // vertical part.
        if (this.gameObject.transform.localPosition.x < 50 && delta.x < 0)
        {
            return;
        }

        if (this.gameObject.transform.localPosition.x > 1200 && delta.x > 0)
        {
            return;
        }

        // Scaling by pixelSizeAdjustment turns the screen-pixel delta into UI units.
        this.gameObject.transform.localPosition += (Vector3)delta * _UIRoot.pixelSizeAdjustment;

        // CheckBtn also snaps the battery's x to a button centre while the battery is over one.
        m_uCurArmsIndex = CheckBtn();
        if (m_uOrderArmsIndex != m_uCurArmsIndex)
        {
            if (m_uCurArmsIndex != -1)
            {
                m_uOrderArmsIndex = m_uCurArmsIndex;
            }
        }
    }

    private GameObject m_maskObj;

    /// <summary>
    /// Handles both press and release on the fill: a press while the fill is ready starts the
    /// charge rotation; a release while usable either spends a use on the button under the battery
    /// or starts the give-up return.
    /// </summary>
    private void OnBtnDragEnd(GameObject Object, bool bPress)
    {
        if (!bPress)
        {
            if (!m_bCanUse)
            {
                return;
            }

            // The button child colliders, switched off at press, come back before the target is
            // checked.
            for (int i = 0; i < m_lstArmsBtn.Count; i++)
            {
                m_lstArmsBtn[i]._goSelfChild.GetComponent<BoxCollider>().enabled = true;
            }

            m_uCardIndex = CheckBtn();
            if (m_maskObj != null)
            {
                m_maskObj.SetActive(false);
            }
            // Released away from every button: the buttons' own colliders are switched off and the
            // give-up return starts.
            if (m_uCardIndex == -1)
            {
                for (int i = 0; i < m_lstArmsBtn.Count; i++)
                {
                    if (m_lstArmsBtn[i].GetComponent<BoxCollider>() != null)
                    {
                        m_lstArmsBtn[i].GetComponent<BoxCollider>().enabled = false;
                    }
                }
                m_sShowType = "放弃使用电池";
                return;
            }

            _goFill.SetActive(false);
			m_uCount = I_Unity2Dll.RetArmsAddCount (m_lstArmsBtn [m_uCardIndex].f_sSoldierName)*2;
            // m_uCount ends at 5 whatever the config returns; AddArmsInvoke uses it as its
            // remaining step count.
            m_uCount = 5;
            // This reduces to 1 / m_uCount, 0.2 for five steps, when m_fMaxPower is nonzero, so a
            // full slider of 1 drains to 0.
            m_fPrePower = m_fMaxPower / m_uCount / m_fMaxPower;
            m_scrArmsBtnMgr.f_bBattery = false;
            m_scrPopulationMaskMgr.f_bBattery = false;
            m_bCanUse = false;
            m_bUse = true;
			I_Unity2Dll.SetMaxPopulation(I_Unity2Dll.RetBattleValueCfgNum("使用电池消耗人口")); 
            m_uCanUseNum--;
            SetUseLabel(m_uCanUseNum);
			m_lstArmsBtn [m_uCardIndex]._goCardSlot.SetActive (true);
            m_scrArmsBtnMgr.SetArmsStateInvoke(m_uCardIndex);
            // The first step runs after 0.5 seconds, then one every 0.2 seconds, so five steps end
            // 1.3 seconds after release.
            InvokeRepeating("AddArmsInvoke",0.5f, 0.2f);
        }
        else
        {
            if (m_bIsFill)
            {
                m_sShowType = "电池满电旋转";
                m_bIsFill = false;
                // m_bIsUsing keeps FixedUpdate from showing the fill again until the return move
                // ends.
                m_bIsUsing = true;
                for (int i = 0; i < m_lstArmsBtn.Count; i++)
                {
                    // The button child colliders stay off for the whole drag until the release
                    // turns them back on.
                    m_lstArmsBtn[i]._goSelfChild.GetComponent<BoxCollider>().enabled = false;
                }
                m_uCurArmsIndex = -1;
            }
        }
        if (m_maskObj != null)
        {
            m_maskObj.SetActive(false);
        }
    }

    private void AddArmsInvoke()
    {
        m_uiSlider.value = m_uiSlider.value - m_fPrePower;
        m_scrArmsBtnMgr.BatteryAddArms(true, m_uCardIndex, false);

        // Post-decrement: with m_uCount at 5 the test sees 5, 4, 3, 2, 1, so the fifth call ends
        // the use and starts the return move.
        if (m_uCount-- <= 1 )
        {
            m_uiSlider.value = 0;
            m_sShowType = "使用电池结束移动";
            _goCardSlot.SetActive(false);
            m_lstArmsBtn[m_uCardIndex]._goCardSlot.SetActive(false);
            CancelInvoke("AddArmsInvoke");
        }
    }

    private void UseOverBattery()
    {

    }
    float m_fArmsBox;
    /// <summary>
    /// Returns the first button whose world x lies within half of m_fArmsBox of the battery's x
    /// while the battery's local y is at most 160, and snaps the battery's x to that button;
    /// returns -1 if none match. A button at x 2.0 with m_fArmsBox 0.4 accepts x from 1.8 to 2.2.
    /// </summary>
    private int CheckBtn()
    {
        for (int i = 0; i < m_lstArmsBtn.Count; i++)
        {
            float width = m_fArmsBox / 2;
            float x1 = m_lstArmsBtn[i].transform.position.x - width;
            float x2 = m_lstArmsBtn[i].transform.position.x + width;
            float curx = this.gameObject.transform.position.x;
            Debug.Log("width:" + width + ",x1:" + x1 + ",x2:" + x2 + ",curx:" + curx);
            if (curx >= x1 && curx <= x2 && this.gameObject.transform.localPosition.y <= 160)
            {
                this.gameObject.transform.position = new Vector3(m_lstArmsBtn[i].transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
                return i;
            }            
        }

        return -1;
    }

    private void RefreshPower(float curPower, float maxPower)
    {
        // At full charge one use is added, the stored charge restarts from 0 and recovery stops;
        // the slider still shows full because curPower is clamped before the ratio.
        if (curPower >= maxPower)
        {
            m_fMaxPower = maxPower;
            curPower = maxPower;
            m_fCurBatteryPower = 0;
            m_uCanUseNum++;
            SetUseLabel(m_uCanUseNum);
            m_bStartRecoverPower = false;

            _countDownLabel.gameObject.SetActive(false);
            _lightingSprite.gameObject.SetActive(false);
            CancelInvoke("Countdown");
        }
        m_uiSlider.value = curPower / maxPower;
    }

    private void SetBatteryActive(bool bIsActive)
    {
        this.gameObject.SetActive(bIsActive);
    }

    void OnDestroy()
    {
        // Matches the Start check, so handlers are removed only when Init could have added them.
        if (_scrFortLevelTechMgr.f_dicStudiedTech != null &&
            _scrFortLevelTechMgr.f_dicStudiedTech.ContainsKey("电池"))
        {
            UIEventListener.Get(this.gameObject).onDrag -= OnBtnDrag;
            SCR_Dll2Unity.SetBatteryActiveEvent -= SetBatteryActive;
        }
    }
}
