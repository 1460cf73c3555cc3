/*
 * Controls one equipment slot on the hero main screen, where _uID is the 1-based slot number. Init
 * shows the slot's required item in a style chosen by an equip-state string. For an empty slot it
 * also shows a prompt when the item can be farmed by sweeping. A click re-reads the slot's state
 * and item, spawns the EquipWnd prefab and configures its SCR_ComplexDescWnd, calling SetBtnLabel
 * before SetEquipItemInfo, then loads rune info and, during the equip guides, a highlight frame.
 */
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Scene;
using System.Collections.Generic;
using UnityEngine;

public class SCR_ComplexEquip : MonoBehaviour
{
    public GameObject _goRune;
    public int _uID;
    public GameObject _goAdd;

    public GameObject _goCommonBaseItemParent;

    public GameObject _promptLabel;
    /// <summary>
    /// Copied from _uID in Start and used by clicks; the f_uID setter can overwrite it, while Init
    /// always reads _uID.
    /// </summary>
    private int m_uID;

    private string m_sHeroName;
    private string m_sItemName;

    private int m_uEquipState;

    public int f_uID
    {
        set { m_uID = value; }
    }

    private SCR_ComplexDescWnd m_scrComplexDesc;
    private SCR_HeroMainMgr m_scrHeroMainMgr;

    private GameObject m_commonBaseItemObj;

    void Start()
    {
        m_uID = _uID;
        m_scrHeroMainMgr = SCR_HeroMainMgr.f_instance;
        UIEventListener.Get(this.gameObject).onClick = ClickFunc;
        UIEventListener.Get(_goRune).onClick = ClickFunc;
    }

    /// <summary>
    /// Can run before Start, so the manager is fetched here if it is still unset. The icon is
    /// created once and re-initialized on each call. "已装备" draws it full-size; the other states
    /// draw it at 0.4 scale. The add marker uses the normal sprite for "可装备"/"可合成" and the abnormal
    /// one for "未装备". An unknown state string leaves the marker and prompt hidden and the icon as
    /// it was.
    /// </summary>
    public void Init(string sHeroName,string sEquipState)
    {
        if (m_scrHeroMainMgr == null)
        {
            m_scrHeroMainMgr = SCR_HeroMainMgr.f_instance;
        }
        m_sHeroName = sHeroName;
        m_sItemName = I_Unity2Dll.RetAdvanceNeedItem(m_sHeroName, _uID);
        

        float fScale = CSBaseScaleValueCfg.GetData("英雄主界面装备").f_fItemScale;
        Transform transParent = _goCommonBaseItemParent.transform;
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transParent, fScale);
        }

        _goAdd.SetActive(false);
        UISprite spriteAdd = _goAdd.GetComponent<UISprite>();
        _promptLabel.SetActive(false);
        switch (sEquipState)
        {
            case "无装备":
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, false, false, 0.4f,0.4f, 1);
                _goAdd.SetActive(false);
                m_scrHeroMainMgr.CheckEquip();
                bool bIsShow =RetPromptState();
                _promptLabel.SetActive(bIsShow);
                break;
            case "未装备":
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, false, false, 0.4f,0.4f, 1);
                spriteAdd.spriteName = "英雄进阶技能_不正常";
                _goAdd.SetActive(true);
                m_scrHeroMainMgr.CheckEquip();
                break;
            case "已装备":
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, false, true, 1f, 1f, 1);
                _goAdd.SetActive(false);
                m_scrHeroMainMgr.CheckEquip();
                break;
            case "可装备":
            case "可合成":
                CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, false, false, 0.4f,0.4f, 1);
                spriteAdd.spriteName = "英雄进阶技能_正常";
                _goAdd.SetActive(true);
                m_scrHeroMainMgr.CheckEquip();
                break;
        }
    }

    /// <summary>
    /// When the item has base materials, the result is true only if every one passes
    /// IsOpenCondition: for [A, B] with A true and B false, the loop breaks with false. A null or
    /// empty list tests the slot item itself.
    /// </summary>
    private bool RetPromptState()
    {
        bool bRet = false;
        List<string> lisBaseItems = CSEquipComplexCfg.RetBottomItem(m_sItemName);
        if (lisBaseItems != null && lisBaseItems.Count>0)
        {
            for (int i=0;i<lisBaseItems.Count;i++)
            {
                bool bIsOpen = IsOpenCondition(lisBaseItems[i]);
                if (!bIsOpen)
                {
                    bRet = false;
                    break;
                }
                bRet = true;
            }
        }
        else
        {
            bRet = IsOpenCondition();
        }

        return bRet;
    }

    /// <summary>
    /// An empty name means the slot item. The result is true as soon as any dungeon that drops the
    /// item has exactly 3 stars and the player owns the "解锁扫荡" entry. A null dungeon list gives
    /// false.
    /// </summary>
    private bool IsOpenCondition(string sItemName="")
    {
        if (sItemName == "")
        {
            sItemName = m_sItemName;
        }
        List<string> lisFBs = CSInitFbItemAward.RetItemAwardFbList(sItemName);
        if (lisFBs == null)
        {
            return false;
        }
        bool bResult = false;
        for (int i=0;i<lisFBs.Count;i++)
        {
            if (SCR_AccountDataMgr.f_dicStarInfo != null && SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(lisFBs[i]))
            {
                int uStarCount = SCR_AccountDataMgr.f_dicStarInfo[lisFBs[i]];
                if (uStarCount == 3 && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("解锁扫荡"))
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }

    /// <summary>
    /// Returns early when inlaying is not allowed. While a guide other than "穿装备" is running and
    /// "穿装备" is not yet finished, it shows a notice instead of opening the window. State and item
    /// name are re-read before the window opens.
    /// </summary>
    private void ClickFunc(GameObject go)
    {
        SCR_GuideMgr.DestroyGuideMark();
        bool bIsCanInlay = I_Unity2Dll.RetbIsCanInlay();
        if (!bIsCanInlay)
        {
            return;
        }
        if (SCR_GuideMgr.m_bGuideState && SCR_GuideMgr.m_sCurGuide != "穿装备" && !I_Unity2Dll.CheckFinished("穿装备"))
        {
            CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero, false, 1f, true);
            return;
        }
        m_uEquipState = I_Unity2Dll.RetEquipState(m_sHeroName, m_uID);
        m_sItemName = I_Unity2Dll.RetAdvanceNeedItem(m_sHeroName, m_uID);
       
       
        CreateComplexDescWnd(m_uID);
       

    }

    /// <summary>
    /// The parameter hides the field of the same name. The hero model is hidden here and shown
    /// again by the window's DoExit or CloseWnd. For hero stage 4 and above, state labels and icon
    /// paths are built for all four slots.
    /// </summary>
    private void CreateComplexDescWnd(int m_uID)
    {
        //ReCall SCR_HeroMainMgr's ShowOrHideModelFunc
        m_scrHeroMainMgr.ShowOrHideModel(false);
        GameObject goEquipWnd = I_Unity2Dll.CreateGameObject("EquipWnd");
        goEquipWnd.transform.parent = SCR_HeroMainMgr.f_instance.transform.parent;
        goEquipWnd.transform.localPosition = Vector3.zero;
        goEquipWnd.transform.localScale = Vector3.one;

        //增加稀有装备说明
        int uStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
        GameObject goEquipDesc = goEquipWnd.transform.GetChild(0).FindChild("RunObj").gameObject;
        if (uStage >= 4)
        {
            Dictionary<int, string> dicEquipLabelState = new Dictionary<int, string>();
            Dictionary<int, string> dicItemName = new Dictionary<int, string>();
            dicItemName.Clear();
            dicEquipLabelState.Clear();
            CSHeroData HeroData = CSHeroData.GetHeroData(m_sHeroName);
            int uHeroStage = HeroData != null ? HeroData.f_uHeroStage : 1;
            for (int i = 0; i < 4; i++)
            {
                int uRetEquipState = I_Unity2Dll.RetEquipState(m_sHeroName, i + 1);
                dicEquipLabelState.Add(i, CSHeroMain.GetEquipLabel(uRetEquipState));

                string sItemPath = "";
                sItemPath = CSBaseItemCfg.GetData(CSHeroAdvanceCfg.GetData(m_sHeroName + "_" + uHeroStage).GetNeedItemName(i + 1)).f_sGreyIconId;
                if (uRetEquipState == 4)
                {
                    sItemPath = CSBaseItemCfg.GetData(CSHeroAdvanceCfg.GetData(m_sHeroName + "_" + uHeroStage).GetNeedItemName(i + 1)).f_sColorIconId;
                }
                dicItemName.Add(i, sItemPath);
            }

            I_Unity2Dll.RetMainLineValueCfgNum("装备个数");

            // Only the clicked slot's entries are read. The description object is shown for "已装备"
            // and hidden for the other listed labels.
            if (dicItemName[m_uID - 1] != "none")
            {
                switch (dicEquipLabelState[(m_uID - 1)])
                {
                    case "已装备":
                        goEquipDesc.SetActive(true);
                        break;
                    case "未装备":
                    case "可装备":
                    case "可合成":
                    case "无装备":
                        goEquipDesc.SetActive(false);
                        break;
                }
            }
        }
        else
        {
            goEquipDesc.SetActive(false);
        }

        m_scrComplexDesc = goEquipWnd.GetComponent<SCR_ComplexDescWnd>();
        m_scrComplexDesc.SetBtnLabel(m_sHeroName, m_uID, m_sItemName, m_uEquipState, goEquipWnd.transform);
        // Records the open slot on the hero main manager.
        SCR_HeroMainMgr.f_instance.f_uEquipIndex = m_uID;

        SCR_ComplexDescWnd scrComplexDescWnd = goEquipWnd.GetComponent<SCR_ComplexDescWnd>();
        scrComplexDescWnd.SetEquipItemInfo(m_sItemName);

        I_Unity2Dll.GetRuneWndInfo(goEquipWnd, m_sHeroName, m_uID);
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "穿装备":
            case "升级穿装备":
                SCR_GuideMgr.CreateBgCollider(0.1f);
                Invoke("CreateWireFrame", 0.1f);
                break;
        }
    }

    /// <summary>
    /// Invoked by name 0.1 s after the guide's background collider is created, so renaming it
    /// breaks that call silently.
    /// </summary>
    private void CreateWireFrame()
    {
        m_scrComplexDesc.CreateWireFrame();
    }

    public void SetComplexItem(string sHeroName)
    {
        m_sHeroName = sHeroName;
    }

    void OnDestroy()
    {
        m_commonBaseItemObj = null;
    }
}
