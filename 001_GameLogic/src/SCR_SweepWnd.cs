/*
 * Window that lists one sweep's rewards, then reveals the item entries one by one. SCR_SweepMgr
 * sets f_sCurLevelName and f_uItemCount, calls Init, then adds tokens and items and calls
 * PlayAnimation. Close and Continue, pressed while the reveal is still running, show every
 * remaining item and report the end instead of acting. Otherwise Close destroys the window and
 * hands sweeping back, and Continue either starts another sweep or reports too little stamina.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Common.Audio;

public class SCR_SweepWnd : MonoBehaviour {
    public GameObject _clostBtn;
    public GameObject _continueBtn;
    public GameObject _okBtn;
    public UIGrid _grid;
    public UIGrid _gridToken;
    public UILabel _levelName;

    /// <summary>
    /// Minimum gap, in seconds, between two accepted Continue clicks.
    /// </summary>
    private const float m_fClickInterval = 0.1f;//引导点击过快导致BUG
    private Dictionary<string,int> m_dicItemName2Count;
    private List<GameObject> m_lstRewardItem = null;
    private List<GameObject> m_lstToken = null;
    private string m_sCurLevelName;
    private float m_fOldStartTime = 0f;
    private int m_uItemTypeCount;//普通物品的种类
    /// <summary>
    /// Index of the item entry most recently revealed; PlayNextAnimation advances it.
    /// </summary>
    private int m_uAwardIndex;
    
    // Use this for initialization
    void Start () 
    {
        UIEventListener.Get(_clostBtn).onClick = ClickClose;
        UIEventListener.Get(_okBtn).onClick = ClickClose;
        UIEventListener.Get(_continueBtn).onClick = ClickContinue;
    }
    
    /// <summary>
    /// Must run after f_sCurLevelName and f_uItemCount are set, and before CreatrToken or
    /// CreateIteam, which add to the lists created here.
    /// </summary>
    public void Init()
    {
        m_lstToken = new List<GameObject>();
        m_lstRewardItem = new List<GameObject>();
        m_dicItemName2Count = new Dictionary<string, int>();
        m_uAwardIndex = 0;
        _levelName.text = CSBattlefieldSceneCfg.GetData(m_sCurLevelName).f_sFieldName;
        // Shifts the grid left by half a cell per extra item type. For example, 3 types and a
        // cellWidth of 100 give x = -(3 - 1) * 50 = -100.
        _grid.transform.localPosition = new Vector3(-(m_uItemTypeCount - 1) * (_grid.cellWidth * 0.5f), _grid.transform.localPosition.y, 0);
    }
    
    public void CreatrToken(string sName, int uCount)
    {
        GameObject goToken = GameLogic.Common.CSPrefabMgr.CreateGameObject("AwardToken");
        goToken.transform.parent = _gridToken.transform;
        goToken.transform.localPosition = Vector3.zero;
        goToken.transform.localScale = Vector3.one;
        m_lstToken.Add(goToken);
        goToken.GetComponent<UISprite>().spriteName = sName;
        goToken.GetComponentInChildren<UILabel>().text = uCount.ToString();
        _gridToken.repositionNow = true;
    }
    
    public void CreateIteam(string sItemName, int uItemCount)
    {
        GameObject goToken = GameLogic.Common.CSPrefabMgr.CreateGameObject("AwardItem");
        goToken.transform.parent = _grid.transform;
        goToken.transform.localPosition = Vector3.zero;
        goToken.transform.localScale = Vector3.one;
        m_lstRewardItem.Add(goToken);
        SCR_AwardItem scrAwardItemInfo = goToken.GetComponent<SCR_AwardItem>();
        scrAwardItemInfo.Init(sItemName, uItemCount);
        // A repeated item name keeps only its last count here, but both entries stay in
        // m_lstRewardItem.
        m_dicItemName2Count[sItemName] = uItemCount;
    }
    
    public void PlayAnimation()
    {
        // With no items, no reveal starts and SweepAnimationEnd is never reported from this
        // window.
        if (m_dicItemName2Count.Count > 0)
        {
            if (m_uAwardIndex <= m_lstRewardItem.Count - 1)
            {
                m_lstRewardItem[m_uAwardIndex].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
            }
            // The first item is shown immediately, then each later one every 0.15 s.
            InvokeRepeating("PlayNextAnimation", 0.15f, 0.15f);
        }
        else
        {
            Debug.Log("没有扫荡到物品");
        }
    }
    
    void PlayNextAnimation()
    {
        // For example, with 3 items, index 0 is shown at the start, ticks show 1 and 2, and the
        // third tick reaches 3, which equals the count, so it stops and reports.
        ++m_uAwardIndex;

        if (m_uAwardIndex == m_lstRewardItem.Count)//动画播完CancelInvoke
        {
            CancelInvoke("PlayNextAnimation");
            if (SCR_SweepMgr.f_instance != null)//动画播放完才扫荡完成
            {
                SCR_SweepMgr.f_instance.SweepAnimationEnd(m_dicItemName2Count);
            }
            return;
        }
        m_lstRewardItem[m_uAwardIndex].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
    }
    
    void ClickClose(GameObject go)
    {
        // While the reveal is running, the first click only finishes it and reports the end; the
        // window closes on a later click.
        if(IsInvoking("PlayNextAnimation"))
        {
            CancelInvoke("PlayNextAnimation");
            for(int i = m_uAwardIndex; i < m_lstRewardItem.Count; ++i)
            {
                m_lstRewardItem[i].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
                // The end is reported once, after the last entry is shown.
                if (i == m_lstRewardItem.Count - 1)//最后一次扫荡结果
                {
                    if (SCR_SweepMgr.f_instance != null)//动画播放完才扫荡完成
                    {
                        SCR_SweepMgr.f_instance.SweepAnimationEnd(m_dicItemName2Count);
                    }
                }
            }

            return;
        }
        CSAudioMgr.PlaySound("返回关闭按钮");
        // Closing hands sweeping back to any existing tournament managers before the window is
        // destroyed.
        if(SCR_TournamentChapMgr.f_instance != null)
        {
            SCR_TournamentChapMgr.f_instance.f_bCanSweep = true;
            SCR_TournamentChapMgr.f_instance.SetFightBtnAni();
        }
        if(SCR_TournamentEliteChapMgr.f_instance != null)
        {
            SCR_TournamentEliteChapMgr.f_instance.f_bCanSweep = true;
            SCR_TournamentEliteChapMgr.f_instance.SetFightBtnAni();
        }
        Destroy(gameObject);
    }
    
    void ClickContinue(GameObject go)
    {
        if(IsInvoking("PlayNextAnimation"))
        {
            CancelInvoke("PlayNextAnimation");
            for(int i = m_uAwardIndex; i < m_lstRewardItem.Count; ++i)
            {
                m_lstRewardItem[i].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
                if (i == m_lstRewardItem.Count - 1)//最后一次扫荡结果
                {
                    if (SCR_SweepMgr.f_instance != null)//动画播放完才扫荡完成
                    {
                        SCR_SweepMgr.f_instance.SweepAnimationEnd(m_dicItemName2Count);
                    }
                }
            }

            return;
        }
        // The button is disabled before the interval check, so a click inside the 0.1 s window
        // returns with the button still disabled.
        _continueBtn.GetComponent<UIButton>().isEnabled = false;
        // A zero start time means no click has been accepted yet, so the first click always
        // passes.
        if(m_fOldStartTime != 0 && Time.realtimeSinceStartup - m_fOldStartTime < m_fClickInterval)
            return;
        m_fOldStartTime = Time.realtimeSinceStartup;
        for(int i=0; i<m_lstRewardItem.Count; ++i)
        {
            Destroy(m_lstRewardItem[i]);
        }
        for(int i=0; i<m_lstToken.Count; ++i)
        {
            Destroy(m_lstToken[i]);
        }
        // A level with no stamina config costs 0, so Continue always proceeds for it.
        int uNeedPhysical = CSPlayerUseHPCfg.GetData(m_sCurLevelName) == null ? 0 : CSPlayerUseHPCfg.GetData(m_sCurLevelName).f_uWinNeedHPValue;
        if (uNeedPhysical <= GameLogic.InitData.CSInitIntegral.f_uPhysical)//进入下一关的体力限制
        {
            CSAudioMgr.PlaySound("点击界面正确响应");
            // A new sweep of the same level is requested, and this window is destroyed; the next
            // result creates a fresh window through SCR_SweepMgr.
            CSGac2GasShellCall.FbWinAward(m_sCurLevelName, "扫荡", 0);
            Destroy(gameObject);
        }
        else
        {
            // Too little stamina: sweeping is handed back and the window is closed before the
            // message is shown.
            if(SCR_TournamentChapMgr.f_instance != null)
            {
                SCR_TournamentChapMgr.f_instance.f_bCanSweep = true;
                SCR_TournamentChapMgr.f_instance.SetFightBtnAni();
            }
            if(SCR_TournamentEliteChapMgr.f_instance != null)
            {
                SCR_TournamentEliteChapMgr.f_instance.f_bCanSweep = true;
                SCR_TournamentEliteChapMgr.f_instance.SetFightBtnAni();
            }
            Destroy(gameObject);
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败",Vector3.zero, false, 1);
			
        }
    }
    
    /// <summary>
    /// Write-only setters that SCR_SweepMgr uses before it calls Init.
    /// </summary>
    public string f_sCurLevelName
    {
        set { m_sCurLevelName = value; }
    }

    public int f_uItemCount
    {
        set { m_uItemTypeCount = value; }
    }
}
