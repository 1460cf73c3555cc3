/*
 * Drives the sweep award window. CreateAwardWnd either reports failure and re-enables sweeping, or
 * builds the window, waiting for any pending player level-up display to finish first. Once the
 * window exists, RetSweepAwardInfoBegin adds money and experience tokens, RetSweepAwardInfo adds
 * one entry per item and RetSweepAwardInfoEnd starts the reveal animation. Because of this, the
 * Ret* calls need ShowSweepAwardWnd to have run first. SweepAnimationEnd passes the collected
 * items to the scene manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_SweepMgr : MonoBehaviour {

	public  static SCR_SweepMgr f_instance = null;

	private GameObject m_selectLevelMgr;
	private GameObject m_sweepWnd;	
	private SCR_SweepWnd m_csSweepWnd;
	private string m_sCurLevelName;

	void Awake()
	{
		f_instance = this;
	}

	// Use this for initialization
	void Start() {
		// The window is parented under this tagged object, so Start must have run before
		// ShowSweepAwardWnd.
		m_selectLevelMgr = GameObject.FindGameObjectWithTag("SelectLevelMgr");
	}
	
	public void CreateAwardWnd(bool bSuccess, string sCurlevelName)
	{
		if(!bSuccess)
		{
			GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("扫荡失败",Vector3.zero, false, 1);
			// Failure hands sweeping back to whichever tournament chapter managers currently
			// exist.
			if(SCR_TournamentChapMgr.f_instance!=null)
				SCR_TournamentChapMgr.f_instance.f_bCanSweep = true;
			if(SCR_TournamentEliteChapMgr.f_instance!=null)
				SCR_TournamentEliteChapMgr.f_instance.f_bCanSweep = true;
			
			return;
		}
		// Stored before the branch because, in the level-up case, ShowSweepAwardWnd runs later as
		// a callback and reads this field.
		m_sCurLevelName = sCurlevelName;
		
		if(!GameLogic.InitData.CSUserData.f_bPlayerUpLevel)
		{
			ShowSweepAwardWnd();
		}
		else
		{
			GameLogic.InitData.CSUserData.PlayerUpLevelShow();
			GameLogic.UI.Common.SCR_PlayerUpLevelShow.SetPlayerUpLevelCallBackFun(ShowSweepAwardWnd);
		}
			
	}
	
	void ShowSweepAwardWnd()
	{
		m_sweepWnd = GameLogic.Common.CSPrefabMgr.CreateGameObject("SweepPanel");
		// The local position and scale are reset after reparenting, so the panel sits at the
		// parent's origin at unit scale.
		m_sweepWnd.transform.parent = m_selectLevelMgr.transform;
		m_sweepWnd.transform.localPosition = Vector3.zero;
		m_sweepWnd.transform.localScale = Vector3.one;
		m_csSweepWnd = m_sweepWnd.GetComponent<SCR_SweepWnd>();
		m_csSweepWnd.f_sCurLevelName = m_sCurLevelName;
		// The level name and item count must be set before Init, which uses them for the title and
		// the grid offset.
		m_csSweepWnd.f_uItemCount = GameLogic.Fb.CSFbItemAward.GetItemCount();
		m_csSweepWnd.Init();
		GameLogic.Fb.CSFbItemAward.ShowSweepItenAWard();
	}
	
	public void RetSweepAwardInfoBegin()
	{
		// Money comes from the user-level config keyed by f_uLastLevel, and experience comes from
		// the battlefield-scene config keyed by the current level name.
		int uFbMoney = GameLogic.Config.CSUserLevelExpCfg.GetData(GameLogic.InitData.CSUserData.f_uLastLevel).f_uAwardMoney;
		int uFbExp = GameLogic.Config.CSBattlefieldSceneCfg.GetData(m_sCurLevelName).f_uExp;	
		m_csSweepWnd.CreatrToken("金币", uFbMoney);
		m_csSweepWnd.CreatrToken("EXP", uFbExp);
	}
	
	public void RetSweepAwardInfo(string sItemName, int uItemCount)
	{
		m_csSweepWnd.CreateIteam(sItemName, uItemCount);
	}
	
	public void RetSweepAwardInfoEnd()
	{
		m_csSweepWnd.PlayAnimation();
	}
	public void SweepAnimationEnd(Dictionary<string,int> dicAwardItem)
	{
		GameLogic.Scene.CSSceneMgr.SweepAnimationEnd(dicAwardItem);
	}
}
