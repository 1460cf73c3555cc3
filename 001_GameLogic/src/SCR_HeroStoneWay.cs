/*
 * Shows where to obtain a hero's soul stones, with the stone icon, the owned/needed count and one
 * route item per source. It is opened from a hero list item or from the hero main screen, and it
 * chooses the needed count depending on which of those screens is active. Closing it clears the
 * hero list's record so that another window can be opened.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Item;
using GameLogic.InitData;
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Common.Icon;

/// <summary>
/// 获取灵魂石的界面 由英雄列表item以及英雄主界面开启
/// </summary>
public class SCR_HeroStoneWay : MonoBehaviour
{
    public GameObject _goBack;

    public GameObject _goCommonBaseItemParent;

    public UILabel _labelName;

    public UILabel _labelNum;

    public UIGrid _gridWayList;

    /// <summary>
    /// The static reference is set in Awake and cleared in OnDestroy.
    /// </summary>
    static SCR_HeroStoneWay ms_instance;
    public static SCR_HeroStoneWay f_instance{get{return ms_instance;}}

    /// <summary>
    /// 记录item
    /// </summary>
    List<SCR_ComplexWayItem> m_lstWayItem = new List<SCR_ComplexWayItem>();

    private string m_sHeroName;
    //灵魂石名字
    private string m_sStoneName;
    private int m_uNeedStoneNum;

    //是否 从英雄主界面进入
    private bool m_bFromHeroMain;
    private GameObject m_commonBaseItemObj;

    void Awake()
    {
        ms_instance = this;
        m_bFromHeroMain = false;
    }
    void Start()
    {
        UIEventListener.Get(_goBack).onClick = CloseWnd;
    }

    void CloseWnd(GameObject go)
    {
        // The hero model is shown again only when the hero main screen is active.
        if (SCR_HeroMainMgr.f_instance != null && SCR_HeroMainMgr.f_instance.gameObject.activeSelf)
        {
            I_Unity2Dll.PlaySound("返回关闭按钮");
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        }
        // Clearing the record lets SCR_HeroListUnSummonItem open a new window later.
        if (SCR_HeroListWnd.f_instance != null)SCR_HeroListWnd.f_instance.ClearList();
        Destroy(gameObject);
    }
    /// <summary>
    /// 给予英雄灵魂石内容
    /// </summary>
    /// <param name="sHeroName"> 英雄名 </param>
    /// <param name="bFromHeroMain"> 是否 由英雄主界面进入 </param>
    public void SetHeroStoneInfo(string sHeroName,bool bFromHeroMain)
    {
        m_bFromHeroMain = bFromHeroMain;
        m_sHeroName = sHeroName;
        // The stone item name is the hero name followed by the "灵魂石" suffix.
        m_sStoneName = sHeroName + "灵魂石";

        string sTitleName = CSSoldierCfg.GetData(sHeroName).f_sDisplayName;
        _labelName.text = sTitleName + "灵魂石";
        //生成commonbaseitem
        float fScale = CSBaseScaleValueCfg.GetData("查看灵魂石获得途径").f_fItemScale;
        Transform trTmp = _goCommonBaseItemParent.transform;
        if(m_commonBaseItemObj == null)m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(trTmp, fScale);
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sStoneName,false, true, 1f, 1f, 1);
        //计算英雄灵魂石
        CSHeroData csd = CSHeroData.GetHeroData(sHeroName);
        // A hero with no data is treated as star level 1.
        int uStar = csd != null ? csd.f_uStarLevel : 1;
        CSHeroSoulStoneCfg cshss = CSHeroSoulStoneCfg.GetData(sHeroName, uStar);
        //背包里灵魂石数量
        int uNumBag = cshss != null ? CSBagItemData.GetItemCount(cshss.f_sRisingStarNeedStoneName) : 0;
        //需要的灵魂石数量根据不同界面有变化
        if (SCR_HeroMainMgr.f_instance != null && SCR_HeroMainMgr.f_instance.gameObject.activeSelf)
        {
            // When the hero main screen is active, the next star-up requirement is used.
            m_uNeedStoneNum = cshss != null ? cshss.f_sRisingStarNeedStoneNum : 0;
        }
        // This check runs second, so if both screens qualify the summon requirement wins. If
        // neither does, the previous value stays, which is 0 for a new window.
        if(SCR_HeroListWnd.f_instance != null && SCR_HeroListWnd.f_instance.f_lstStoneway.Count == 0 && SCR_HeroListWnd.f_instance.gameObject.activeSelf)
        {
            m_uNeedStoneNum = cshss != null ? cshss.f_uSummonStoneNum : 0;
        }
        // Shown as, for example, "(3/10)".
        _labelNum.text = "(" + uNumBag + "/" + m_uNeedStoneNum + ")";
        //创建途径项
        CreateWayItem();
    }
    /// <summary>
    /// 创建途径项
    /// </summary>
    private void CreateWayItem()
    {
        List<string> sTmp = CSInitFbItemAward.RetItemAwardFbList(m_sStoneName);
        // A null route list leaves the grid empty.
        if (sTmp == null) return;
        for (int i = 0; i < sTmp.Count; i++)
        {
            GameObject go = I_Unity2Dll.CreateGameObject("ComplexWayItem");
            go.transform.parent = _gridWayList.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            SCR_ComplexWayItem cswi = go.GetComponent<SCR_ComplexWayItem>();
            cswi.SetWayInfo(sTmp[i], m_bFromHeroMain, m_sHeroName, m_sStoneName, m_uNeedStoneNum);
            m_lstWayItem.Add(cswi);
            // The grid is marked for repositioning after each item is added.
            _gridWayList.repositionNow = true;
        }
    }

    /// <summary>
    /// 叉掉灵魂石栏位wnd
    /// </summary>
    public void DestroyStoneWnd()
    {
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        // Clears the static instance unconditionally, even if another window has since replaced
        // it.
        ms_instance = null;
    }
}
