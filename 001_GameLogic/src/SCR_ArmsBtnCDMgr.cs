/*
 * Drives the cooldown overlays for one side's soldier buttons, with one player instance and one
 * enemy instance. Overlays join through the f_ArmsBtnCD setter. Update drains each visible
 * overlay's fill, and ClearCD restores the button when the fill reaches zero. Events from
 * SCR_Dll2Unity are subscribed in Awake and removed in OnDestroy, and they can clear all cooldowns
 * or start and end the berserk speed-up. The overlay list and the button list are read at the same
 * index, so overlays must be registered in button order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic;
using GameLogic.Config;
using GameLogic.UI.Demo2Scene.Guide;
using GameLogic.Scene.BattleScene.PVP;

public class SCR_ArmsBtnCDMgr : MonoBehaviour 
{
	public static SCR_ArmsBtnCDMgr _PlayerInstance;
	public static SCR_ArmsBtnCDMgr _EnemyInstance;
	
	public bool _bIsPlayer = false;
	
	SCR_ArmsBtnMgr m_scrArmsBtnMgr;
	
	/// <summary>
	/// Refers to the SCR_ArmsBtnMgr list, not a copy, once Start has run.
	/// </summary>
	List<SCR_ArmsBtn> m_lstArmsBtn = new List<SCR_ArmsBtn>();
	private List<SCR_ArmsBtnCD> m_lstArmsBtnCD = new List<SCR_ArmsBtnCD>();

	SCR_BerserkBuff m_scrBerserkBuff;
	string m_sFieldType;
	
	/// <summary>
	/// A value of −1 means the berserk factor has not been read yet.
	/// </summary>
	private float m_fBerserkCDFactor = -1;

	void Awake()
	{
		SCR_Dll2Unity.ClearAllCDEvent += ClearAllCD;
		// A single-soldier clear event also clears every cooldown here.
		SCR_Dll2Unity.ClearSoldierCDEvent += ClearAllCD;
		SCR_Dll2Unity.BerserkBuffBeginEvent += BerserkBuffBegin;
		SCR_Dll2Unity.BerserkBuffEndEvent += BerserkBuffEnd;
	}
	void Start()
	{
		if (_bIsPlayer)
		{
			// The static instances are set in Start, so other components' Awake cannot rely on
			// them.
			_PlayerInstance = this;
		}
		else
		{
			_EnemyInstance = this;
		}

		m_sFieldType = GameLogic.Scene.CSSceneMgr.f_sCurFieldId;
		m_scrArmsBtnMgr = GetComponent<SCR_ArmsBtnMgr>();
		m_lstArmsBtn = GetComponent<SCR_ArmsBtnMgr>().f_lstArmsBtn;
		m_scrBerserkBuff = GetComponent<SCR_BerserkBuff>();
	}

	
	public void BerserkBuffBegin()
	{
		if (m_fBerserkCDFactor < 0)
		{
			// The factor is read from config once and cached for later buffs.
			m_fBerserkCDFactor = GameLogic.Framework.I_Unity2Dll.RetBuffCfgFloatValue("狂暴");
		}

		m_scrBerserkBuff.DoBuffEffect();
		
		// Only overlays registered at this moment get the factor; later ones keep their own.
		for (int i = 0; i < m_lstArmsBtnCD.Count; ++i)
		{
			m_lstArmsBtnCD[i].f_fCDFactor = m_fBerserkCDFactor;
		}
	}

	public void BerserkBuffEnd()
	{
		m_scrBerserkBuff.StopBuffEffect();

		for (int i = 0; i < m_lstArmsBtnCD.Count; ++i)
		{
			m_lstArmsBtnCD[i].f_fCDFactor = 1f;
		}
	}

	public void AutoFightBegin()
	{
		for (int i = 0; i < m_lstArmsBtnCD.Count; ++i)
		{
			// A partly drained cooldown reports its remaining time in ms, for example 8 s at fill
			// 0.25 gives 2000.
			if (m_lstArmsBtnCD[i].f_fCDFillAmount != 1f)
			{
				GameLogic.Framework.I_Unity2Dll.AutoFightBegin(m_lstArmsBtnCD[i].f_sCDName,
				                                               (int)(m_lstArmsBtnCD[i].f_uCDTime * m_lstArmsBtnCD[i].f_fCDFillAmount * 1000));
			}
		}
	}
	
	void Update()
	{
		//冷却的过程
		for(int uIndex = 0; uIndex < m_lstArmsBtnCD.Count; ++uIndex)
		{
			//如果CD还没结束，数值变化
			if(m_lstArmsBtnCD[uIndex].f_bCDIsShow&&m_lstArmsBtnCD[uIndex].f_fCDFillAmount > 0)
			{
				// When time is paused, half the fixed step is used so cooldowns keep moving.
				float fDeltaTime = Time.timeScale == 0 ? Time.fixedDeltaTime * 0.5f : Time.deltaTime;
				if (GameLogic.Scene.CSSceneMgr.f_sCurFieldId.Contains("pvp") && CSPVPMgr.ms_bPVPStartPre)
				{
					// Cooldowns run ten times faster while a PVP field is in its pre-start phase.
					fDeltaTime *= 10;
				}

				// Each frame the fill drops by dt/(CDTime·factor), for example CDTime 5, factor 1
				// and dt 0.0167 gives about 0.0033, which empties in 5 s. A CDTime of 0 divides by
				// zero into infinity and ends the cooldown at once.
				m_lstArmsBtnCD[uIndex].f_fCDFillAmount -= 1/((float)m_lstArmsBtnCD[uIndex].f_uCDTime)/m_lstArmsBtnCD[uIndex].f_fCDFactor*fDeltaTime;
				if (m_lstArmsBtnCD[uIndex].f_fCDFillAmount <= 0)
				{
					ClearCD(uIndex);
				}
			}
		}
	}


	public void ClearAllCD()
	{
		for(int i = 0; i < m_lstArmsBtnCD.Count; ++i)
		{
			ClearCD(i);
		}
	}

	void ClearCD(int uIndex)
	{

		m_lstArmsBtnCD[uIndex].f_goCDObj.SetActive(false);
		
		//如果换电池CD减少
		if(m_lstArmsBtnCD[uIndex].f_bIsHaveBatteryCD)
		{
			// A battery-extended cooldown gives back the configured extra time from both the
			// current length and the baseline, once per battery.
			m_lstArmsBtnCD[uIndex].f_uCDTime -= GameLogic.Framework.I_Unity2Dll.RetBattleValueCfgNum("使用电池后增加的CD时长");
			m_lstArmsBtnCD[uIndex].f_uPreCDTime -= GameLogic.Framework.I_Unity2Dll.RetBattleValueCfgNum("使用电池后增加的CD时长");
			
			
			m_lstArmsBtnCD[uIndex].f_bIsHaveBatteryCD = false;
		}
		
		//恢复OK
		if(m_scrArmsBtnMgr.f_uCurMagic >= m_lstArmsBtn[uIndex].f_uMagicConsume)
		{
            m_lstArmsBtnCD[uIndex]._scrArmsBtn._goArmsIcon.SetActive(true);

			switch(SCR_GuideMgr.m_sCurGuide)
			{
			case "普通1_1战斗":
				case "普通1_2战斗":
					CreateWireFrameClearCD(uIndex, 3f);
					break;

				default: break;
			}

            m_lstArmsBtnCD[uIndex]._scrArmsBtn._goArmsIconGrey.SetActive(false);
            m_lstArmsBtnCD[uIndex]._scrArmsBtn.f_spriteBottonBase.spriteName = m_lstArmsBtnCD[uIndex]._scrArmsBtn.f_sNormalBottonBase;
		}

		m_lstArmsBtn[uIndex].WarmClick("cd");
		m_lstArmsBtn[uIndex].f_bIsEnable = true;

		// The fill is reset to 1 and the show flag cleared, so Update skips this overlay until a
		// new cooldown shows it.
		m_lstArmsBtnCD[uIndex].f_fCDFillAmount = 1;
		
		//-------重置BOOL，当CD结束或者暂停时为false
		m_lstArmsBtnCD[uIndex].f_bCDIsShow = false;
	}

	public void CreateWireFrameClearCD(int uIndex, float fTime)
	{
		// The wait passed on comes from this config key, not from fTime.
		float fHandTime = CSBattleValueCfg.GetData("指引出兵时间").f_fNum;
		CSSoldierClickGuide.ArmsBtnCreateWireFrameWaiting(uIndex, fHandTime);
	}

	//重置或恢复所有CD时长
	public void RestSetArmCD(bool bIsRest)
	{
		for(int uIndex = 0; uIndex < m_lstArmsBtnCD.Count; ++uIndex)
		{
			if (bIsRest)
			{
				// Zero-length cooldowns end on their next drained frame through the
				// division-by-zero path in Update.
				m_lstArmsBtnCD[uIndex].f_uCDTime = 0;
			}
			else
			{
				m_lstArmsBtnCD[uIndex].f_uCDTime = m_lstArmsBtnCD[uIndex].f_uPreCDTime;
			}
		}
	}

	public SCR_ArmsBtnCD f_ArmsBtnCD
	{
		// Appends without checking for duplicates; the append order sets the index used in
		// ClearCD.
		set {m_lstArmsBtnCD.Add(value);}
	}

	public List<SCR_ArmsBtnCD> f_lstArmsBtnCD
	{
		get{return m_lstArmsBtnCD;}
	}

	void OnDestroy()
	{
		SCR_Dll2Unity.ClearAllCDEvent -= ClearAllCD;
		SCR_Dll2Unity.ClearSoldierCDEvent -= ClearAllCD;
		SCR_Dll2Unity.BerserkBuffBeginEvent -= BerserkBuffBegin;
		SCR_Dll2Unity.BerserkBuffEndEvent -= BerserkBuffEnd;
	}
}
