/*
 * Switches the level-selection screen between the main-line normal, main-line elite and elite
 * views by toggling child windows and delegating to a tournament shift button. It also routes
 * sweep callbacks to the chapter manager that matches a level name. Static flags (ms_bIsMainline,
 * ms_bIsSkip, ms_bFromHeroMain, ms_sSkipHeroName) record which view is active and whether the
 * screen was opened to jump straight to a chapter. Awake must run before any Ret* or sweep method,
 * because it resolves the manager components those methods call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Config;


public class SCR_ShiftBtn : MonoBehaviour
{
	/// <summary>
	/// Set to true by both tournament views and to false by the elite view.
	/// </summary>
	public  static bool ms_bIsMainline = false;	
	/// <summary>
	/// Reset in Awake and set to true only by RetComplexChapInfo.
	/// </summary>
	public  static bool ms_bIsSkip = false;
	public  static bool ms_bFromHeroMain = false;
	public  static string ms_sSkipHeroName;
	
	public GameObject _goHeroBtn;				//英雄等级按钮
	public GameObject _goSelectLevel;			//选择关卡
	public GameObject _goNormalLevelWnd;        //选择关卡普通精英窗口
	public GameObject _goTournamentWnd;        //竞技场普通窗口
	public GameObject _goTournamentEliteWnd;        //竞技场精英同窗口
	public GameObject _goMapDesc;               //选择关卡地图描述
	public GameObject _goPage;                 //页码窗口
	public GameObject _goExitBtn;              //返回按钮
	public GameObject _goTournamentShiftBtn;
	
	public static SCR_ShiftBtn ms_instance;
	private SCR_TournamentShiftBtn m_scrTournamentShiftBtn;
	private SCR_SelectLevelMgr m_scrSelectLevelMgr;
	private SCR_SelectAntiLevelMgr m_scrSelectAntiLevelMgr;
	private SCR_TournamentChapMgr m_scrTournamentChapMgr;
	private SCR_TournamentEliteChapMgr m_scrTournamentEliteChapMgr;
	
	void Awake()
	{
		ms_instance = this;	
		ms_bIsSkip = false;
		ms_bFromHeroMain = false;
		
		// All four managers are looked up on the same _goSelectLevel object; any that are missing
		// stay null, and routing to them would then fail.
		m_scrSelectLevelMgr = _goSelectLevel.GetComponent<SCR_SelectLevelMgr>();
		m_scrSelectAntiLevelMgr = _goSelectLevel.GetComponent<SCR_SelectAntiLevelMgr>();
		m_scrTournamentChapMgr = _goSelectLevel.GetComponent<SCR_TournamentChapMgr>();
		m_scrTournamentEliteChapMgr = _goSelectLevel.GetComponent<SCR_TournamentEliteChapMgr>();
		
		m_scrTournamentShiftBtn = _goTournamentShiftBtn.GetComponent<SCR_TournamentShiftBtn>();
		// Init runs once here, before ShowNormalField or ShowEliteField can be called on the shift
		// button.
		m_scrTournamentShiftBtn.Init();
	}

	void OnEnable()
	{
		CheckGuideOfHeroBtn();
	}
	
	/// <summary>
	/// The hero button is hidden only while a guide is active and neither of the two named guides
	/// has its prerequisite guide finished; in every other case it is shown.
	/// </summary>
	public void CheckGuideOfHeroBtn()
	{
		if (SCR_GuideMgr.m_bGuideState) {
			if(!I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["英雄技能升级"].f_sPreGuideName)
			   && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["升级穿装备"].f_sPreGuideName))
			{
				_goHeroBtn.SetActive(false);
				return;
			}
		}
		_goHeroBtn.SetActive(true);
	}
	
	public void RetLevelSceneType(string sFbType, int uFrom)
	{
		CheckGuideOfHeroBtn();        //一进场景时检测一次该方法以确定隐藏或显示英雄
		// A type string that matches none of the cases only runs the hero-button check above.
		switch(sFbType)
		{
		case "主线普通":
			ShowTournamentNormal(uFrom); break;
		case "主线精英":
			ShowTournamentElite(); break;
		case "精英":
			ShowEliteLevel(); break;
		}		
	}
	
	/// <summary>
	/// The hero button stays hidden after this call, whether or not sFbName matches a branch; the
	/// skip flags are set even when no branch matches.
	/// </summary>
	public void RetComplexChapInfo(int uChapter, string sFbName, bool bFromHeroMain, string sHeroName, string sEquipName, int uNeedItemCount)
	{
		_goHeroBtn.SetActive(false);
		ms_bIsSkip = true;
		ms_bFromHeroMain = bFromHeroMain;
		ms_sSkipHeroName = sHeroName;
		// The order of the checks matters: "普通" is tested first, and "竞技精英" must come before "精英",
		// because any name containing "竞技精英" also contains "精英".
		if(sFbName.Contains("普通"))
		{
			m_scrTournamentChapMgr.RetComplexChapInfo(uChapter, sFbName, sEquipName, uNeedItemCount);
			// 3 is the same value as ShowTournamentNormal's default.
			ShowTournamentNormal(3);
		}
		else if(sFbName.Contains("竞技精英"))
		{
			m_scrTournamentEliteChapMgr.RetComplexChapInfo(uChapter, sFbName, sEquipName, uNeedItemCount);
			ShowTournamentElite();
		}
		else if(sFbName.Contains("精英"))
		{
			m_scrSelectLevelMgr.RetComplexChapInfo(uChapter, sFbName, sEquipName, uNeedItemCount);
			ShowEliteLevel();
		}
	}
	
	public void SweepAnimantionEnd(string sFbName, Dictionary<string, int> dicAwardItem)
	{
		// Uses the same substring order as RetComplexChapInfo, so each name reaches the same
		// manager that set up the chapter.
		if(sFbName.Contains("普通"))
			m_scrTournamentChapMgr.SweepAnimantionEnd(dicAwardItem);
		else if(sFbName.Contains("竞技精英"))
			m_scrTournamentEliteChapMgr.SweepAnimantionEnd(dicAwardItem);
		else if(sFbName.Contains("精英"))
			m_scrSelectLevelMgr.SweepAnimantionEnd(dicAwardItem);
	}
	
	public void DestorySweepEquip(string sFbName)
	{
		if(sFbName.Contains("普通"))
			m_scrTournamentChapMgr.DestorySweepEquip();
		else if(sFbName.Contains("竞技精英"))
			m_scrTournamentEliteChapMgr.DestorySweepEquip();
		else if(sFbName.Contains("精英"))
			m_scrSelectLevelMgr.DestorySweepEquip();
	}
	
	/// <summary>
	/// The only view that turns on the back button, map description and normal level window; it
	/// hides both tournament windows directly.
	/// </summary>
	void ShowEliteLevel()
	{
		ms_bIsMainline = false;
		_goPage.SetActive(true);
		_goExitBtn.SetActive(true);
		_goMapDesc.SetActive(true);
		_goNormalLevelWnd.SetActive(true);
		_goTournamentShiftBtn.SetActive(false);
		_goTournamentWnd.SetActive(false);
		_goTournamentEliteWnd.SetActive(false);
	}

	/// <summary>
	/// Unlike ShowEliteLevel, this leaves _goTournamentWnd and _goTournamentEliteWnd alone and lets
	/// the shift button decide what to show.
	/// </summary>
	void ShowTournamentNormal(int uFrom = 3)
	{
		ms_bIsMainline = true;
		_goPage.SetActive(true);
		_goExitBtn.SetActive(false);
		_goMapDesc.SetActive(false);
		_goNormalLevelWnd.SetActive(false);
		_goTournamentShiftBtn.SetActive(true);
		m_scrTournamentShiftBtn.ShowNormalField(uFrom);
	}

	void ShowTournamentElite()
	{
		ms_bIsMainline = true;
		// Cleared before ShowEliteField runs, so that call sees the non-chapter state.
		SCR_TournamentShiftBtn.ms_bIsChapter = false;
		_goPage.SetActive(true);
		_goExitBtn.SetActive(false);
		_goMapDesc.SetActive(false);
		_goNormalLevelWnd.SetActive(false);
		_goTournamentShiftBtn.SetActive(true);
		m_scrTournamentShiftBtn.ShowEliteField();
	}
	
	public void InitSelectLevelScene()
	{
		GameLogic.Framework.I_Unity2Dll.GetFinishLevel("Init");
	}
	
	public static SCR_ShiftBtn f_instance
	{
		get
		{
			return ms_instance;
		}
	}			
}
