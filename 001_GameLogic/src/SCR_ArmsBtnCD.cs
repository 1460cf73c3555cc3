/*
 * Shows the cooldown overlay for one soldier button. It holds the per-button timing state that
 * SCR_ArmsBtnCDMgr reads and drains each frame. Start takes the soldier name and index from the
 * linked SCR_ArmsBtn, loads the cooldown length, and hides the overlay until a cooldown begins. A
 * click during cooldown shows a "cooling" bubble, and in auto-arms mode it also adds or removes
 * this button in the auto order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic;
using GameLogic.UI.Demo2Scene.Guide;

public class SCR_ArmsBtnCD : MonoBehaviour 
{
	public SCR_ArmsBtn _scrArmsBtn;

	public GameObject _Building;

	SCR_ArmsBtnMgr m_scrArmsBtnMgr;

	private UISprite m_CDsprite;		//冷却图

	/// <summary>
	/// Drawing dimensions as (x, y, z, w), so w − y is the drawn height.
	/// </summary>
	private Vector4 m_vecBtnDimensions;			//士兵图的顶点坐标
	/// <summary>
	/// Half the drawn height, for example y = −20 and w = 20 gives 20.
	/// </summary>
	private float m_fHeight;				//冷却气泡的高度

	/// <summary>
	/// Divides the drain rate in the manager, so values below 1 shorten the cooldown.
	/// </summary>
	private float m_fCDFactor;			//CD倍乘

	private string m_sCDName;				//CD的名字
	private int m_uIndex;
	/// <summary>
	/// Baseline cooldown length that RestSetArmCD(false) restores after a reset to zero.
	/// </summary>
	private int m_uPreCDTime = 0;

	/// <summary>
	/// The default of 5 is always replaced in Start.
	/// </summary>
	private int m_uCDTime = 5;

	bool m_bCDIsShow = false;

	bool m_bIsHaveBatteryCD = false;
	void Start()
	{
		m_fCDFactor = 1f;
		m_sCDName = _scrArmsBtn.f_sSoldierName;
		m_uIndex = _scrArmsBtn.f_uIndex;
		m_scrArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();
		m_CDsprite = GetComponent<UISprite>();
		m_vecBtnDimensions = m_CDsprite.drawingDimensions;
		
        //客户端设置气泡的高度  v.w是celltexture的绝对顶点坐标算出来的
		m_fHeight = (m_vecBtnDimensions.w - m_vecBtnDimensions.y)/2;

		// On the "test" field the cooldown is zero, so the manager clears it on the first frame it
		// drains.
		m_uCDTime =  GameLogic.Scene.CSSceneMgr.f_sCurFieldId == "test" ? 0:GameLogic.Framework.I_Unity2Dll.RetSolidersCDNum(m_sCDName);
		
		m_uPreCDTime = m_uCDTime;
		gameObject.SetActive(false);

		m_bCDIsShow = false;
	}
	void OnClick()
	{
		// No feedback at all while the linked button reports it cannot be clicked.
		if(!_scrArmsBtn.f_bArmBtnCanClick) return;                //如果按钮不能点击
		
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面错误反馈");

		//气泡处理
		CSBubble.ShowBubble("冷却中..", transform, m_fHeight, eBubbleType.eBT_ColdDown, true, 0f);
		
		
		if(SCR_AutoArmsBtn.m_bAutoArms)
		{
			if(SCR_AutoArmsBtn.m_lstAutoArmsIndex.Contains(m_uIndex))
			{
				// Takes this button out of the auto order, then renumbers the remaining labels
				// from the removed position.
				int uAutoNumIndex = m_scrArmsBtnMgr.RemoveNumIndex(m_uIndex);
				SCR_AutoArmsBtn.m_lstAutoArmsIndex.Remove(m_uIndex);
				m_scrArmsBtnMgr.UpdateAutoIndex(uAutoNumIndex);
				_scrArmsBtn._AutoIndex.gameObject.SetActive(false);
			}
			else
			{
				// Appending makes the label show the 1-based position, so [2,5] plus index 7 gives
				// [2,5,7] and shows "3".
				SCR_AutoArmsBtn.m_lstAutoArmsIndex.Add(m_uIndex);
				_scrArmsBtn._AutoIndex.text = SCR_AutoArmsBtn.m_lstAutoArmsIndex.Count.ToString();
				_scrArmsBtn._AutoIndex.gameObject.SetActive(true);
			}
		}
	}

	public string f_sCDName
	{
		get {return m_sCDName;}
	}
	
	public bool f_bCDIsShow
	{
		set { m_bCDIsShow = value;}
		get { return m_bCDIsShow;}
	}

	/// <summary>
	/// Maps directly to the sprite fill, where 1 means a full overlay and 0 means the cooldown has
	/// finished.
	/// </summary>
	public float  f_fCDFillAmount
	{
		set {m_CDsprite.fillAmount = value;}
		get {return m_CDsprite.fillAmount;}
	}
	
	public int f_uCDTime
	{
		set {m_uCDTime = value;}
		get {return m_uCDTime;}
	}

	public float f_fCDFactor
	{
		set {m_fCDFactor = value;}
		get {return m_fCDFactor;}
	}

	public GameObject f_goCDObj
	{
		get {return gameObject;}
	}

	public bool f_bIsHaveBatteryCD
	{
		set {m_bIsHaveBatteryCD = value;}
		get {return m_bIsHaveBatteryCD;}
	}

	public GameObject f_CDsprite
	{
		get {return m_CDsprite.gameObject;}
	}
	public int f_uPreCDTime
	{
		set {m_uPreCDTime = value;}
		get {return m_uPreCDTime;}
	}
}
