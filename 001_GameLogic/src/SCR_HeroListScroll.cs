/*
 * Drives the vertically scrolling hero list. AddHeroList places each row 144 units below the
 * previous one. The first m_uMaxFlyCount rows get a SCR_HeroListFlyFlash component that animates
 * them in, and the rest are placed directly. Dragging stays disabled until the fly counter is back
 * at zero. On every clip move, rows within 500 units of the UI root's centre are shifted sideways
 * along a parabola to form a curved list. SetGuide and GuideFinish hold the view still while a
 * tutorial step points at a row. OnDisable restores the panel's original position and offset and
 * strips the fly components.
 */
using GameLogic.Config;
using GameLogic.Item;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 计算当前滚动列表显示在界面上下边界的谅解页偏移 注该脚本需要挂在滚动列表中心不动的节点上
/// </summary>
public class SCR_HeroListScroll : IScrollView
{
    /// <summary>
    /// Number of rows currently given a fly-in component. It is reset to 0 by ClearHeroList, and
    /// Update waits for it to be 0 before enabling dragging.
    /// </summary>
    [HideInInspector]
    public int m_uFlyCount = 0;

    private Transform m_transUIRootInHero;

    private SpringPanel m_springPanel;

    private Vector3 m_vecPanelPos;

    private Vector2 m_vec2OffSet;

    /// <summary>
    /// 下一个flash创建的y轴位置
    /// </summary>
	private float m_fPosy;
    /// <summary>
    /// 记录列表中的Obj
    /// </summary>
    private List<GameObject> m_lstObj = new List<GameObject>();

    /// <summary>
    /// flash创建的y轴位置
    /// </summary>
    private float m_fFlashPos = 960;

    private bool m_bGuide;

    private bool m_bCanDragInHero;

    /// <summary>
    /// Static, so all instances share the last scroll view found in Start.
    /// </summary>
    static UIScrollView msscrollView;

    private int m_uMaxFlyCount = 5;


    void Start()
    {
        m_vecPanelPos = _UIPanel.transform.localPosition;
        m_vec2OffSet = _UIPanel.clipOffset;
        _UIPanel.onClipMove = onClipMove;
        m_springPanel = _UIPanel.GetComponent<SpringPanel>();
        msscrollView = _UIPanel.GetComponent<UIScrollView>();
        msscrollView.considerInactive = false;
        // Scrolling starts disabled and is turned on by Update or GuideFinish.
        msscrollView.enabled = false;
        m_bCanDragInHero = false;
        m_uMaxFlyCount = 5;
    }
    /// <summary>
    /// 消除创建列表
    /// </summary>
    public void ClearHeroList()
    {
        m_uFlyCount = 0;
        for(int i =0;i<m_lstObj.Count;i++)
        {
            SCR_HeroListFlyFlash m_sheroFlyItem = m_lstObj[i].GetComponent<SCR_HeroListFlyFlash>();
            if(m_sheroFlyItem != null) DestroyImmediate(m_sheroFlyItem);
        }
        m_fPosy = 0f;
        // Resets the flash start offset to 840, not to the field's initial 960.
        m_fFlashPos = 840;
        m_lstObj.Clear();
        BeginShowList();
    }
    /// <summary>
    /// 有引导时直接让界面飞到指定位置停止 可拖动
    /// </summary>
    /// <param name="index">引导英雄列表下标</param>
    public void SetGuide(int index)
    {
        m_bGuide = true;
        if (msscrollView != null) msscrollView.enabled = false;
        if(index >= 3)
        {
            int iIndex = index - 3;
            // Pushes the next row position down to match the guided row. For example, index 5 adds
            // 2 * 144 = 288 to m_fPosy.
            m_fPosy += iIndex * 144;
        }
        // Lets enough rows fly in to reach the guided one. Index 5 gives max(8, 5) = 8; index 1
        // gives 5.
        m_uMaxFlyCount = Mathf.Max(index + 3,5);
    }
    void Update()
    {
        // During these two tutorial steps scrolling is forced off every frame, and nothing else in
        // Update runs.
        if(SCR_GuideMgr.m_sCurGuide == "穿装备" || SCR_GuideMgr.m_sCurGuide == "英雄技能升级")
        {
            msscrollView.enabled = false;
            return;
        }
        // While a guide is active, the curve is reapplied every frame even if the panel has not
        // moved.
        if(m_bGuide)onClipMove(_UIPanel);
        // The flag makes this enabling happen only once, after the fly-ins have finished.
        if(m_uFlyCount == 0 && !m_bCanDragInHero)
        {
            if(msscrollView != null)
            {
                m_bCanDragInHero = true;
                msscrollView.enabled = true;
            }
        }
    }

    public void GuideFinish()
    {
        if(m_bGuide)
        {
            if(msscrollView != null) msscrollView.enabled = true;
            m_bGuide = false;
        }
    }
    public void AddHeroList(GameObject go)
    {
        // The UI root is looked up lazily and reused by onClipMove.
        if(m_transUIRootInHero == null) m_transUIRootInHero = GameObject.FindGameObjectWithTag("UIRoot").transform;
        Transform trPanet = go.transform.parent;
        m_lstObj.Add(trPanet.gameObject);
        if(m_uFlyCount < m_uMaxFlyCount)
        {
            m_uFlyCount++;
            SCR_HeroListFlyFlash m_sHeroFlyItem = trPanet.gameObject.AddComponent<SCR_HeroListFlyFlash>();
            // The item starts m_fFlashPos below its target y. After ClearHeroList, the first row
            // targets 0 and starts at -840.
            m_sHeroFlyItem.Init(m_transUIRootInHero,m_fPosy - m_fFlashPos,m_fPosy,this);
        }
        else {
            trPanet.localPosition = Vector3.up * m_fPosy;
        }
        m_fPosy -= 144;
        // Done after the y step, so the start gap grows with each row. From 840, the first row
        // makes it 984 and the second 1272.
        m_fFlashPos -= m_fPosy;
        AddItem(go.transform.parent);
    }
    public void EndAddHeroList(int uMinShowIndex, int uMaxShowIndex)
    {
        ShowList(uMinShowIndex, uMaxShowIndex);
    }
    void OnDisable()
    {
        // Restores the panel state captured in Start so that reopening starts from the top.
        _UIPanel.transform.localPosition = m_vecPanelPos;
        _UIPanel.clipOffset = m_vec2OffSet;
        for (int i = 0; i < m_lstObj.Count; i++)
        {
            SCR_HeroListFlyFlash m_sheroFlyItem = m_lstObj[i].GetComponent<SCR_HeroListFlyFlash>();
            if(m_sheroFlyItem != null) DestroyImmediate(m_sheroFlyItem);
        }
    }
    /// <summary>
    /// 重写onClipMove 初始化英雄列表缩放和偏移
    /// </summary>
    /// <param name="panel"></param>
    protected override void onClipMove(UIPanel panel)
    {
        base.onClipMove(panel);
        for (int i = 0; i < m_lstObj.Count; i++)
        {
            Vector3 pos = m_transUIRootInHero.InverseTransformPoint(m_lstObj[i].transform.position);
            // Only rows inside ±500 units of the root's centre are curved; rows outside snap back
            // to x = 0.
            if(pos.y > -500 && pos.y < 500)
            {
                float y = pos.y;
                // Parabola in screen y. At y = 0, fx = -220; at y = 100, fx ≈ 14.3 + 50 - 220 =
                // -155.7; at y = -100, fx ≈ -255.7.
                float fx = 0.0014285714f * y * y + 0.5f * y - 220;
                // Adds the difference instead of assigning x, so y and z stay as they are.
                m_lstObj[i].transform.localPosition += Vector3.right * (fx - m_lstObj[i].transform.localPosition.x);
            }
            else
            {
                m_lstObj[i].transform.localPosition += Vector3.left * m_lstObj[i].transform.localPosition.x;
            }
        }
    }
    public override void SetItemInfo(int uItemIndex,GameObject go)
    {
        string sHeroName = CSHeroList.GetHeroNameByShowIndex(uItemIndex);
        // An empty name means no hero for this display index, so the row is hidden.
        if(sHeroName != "")
        {
            go.SetActive(true);
            CSHeroListItem.UpDateItem(sHeroName,go);
        }
        else
        {
            go.SetActive(false);
        }
    }
}
