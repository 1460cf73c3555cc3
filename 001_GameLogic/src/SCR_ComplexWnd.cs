/*
 * Hosts the crafting path for an item. ShowComplexWnd replaces the lower child window with either
 * the crafting window or the obtain-stages window, depending on what the logic layer reports for
 * the item. It then updates a breadcrumb row of SCR_ComplexItem entries. The breadcrumb keeps
 * visited items in order, trims back when an earlier item is shown again and marks only the last
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_ComplexWnd : MonoBehaviour 
{
    public GameObject _goReturnBtn;

    GameObject m_goComplexWnd;
    UIGrid m_gridMidItem;
    /// <summary>
    /// Breadcrumb entries in visit order. The last entry is the item currently shown.
    /// </summary>
    List<SCR_ComplexItem> m_lstMidItem = new List<SCR_ComplexItem>();
    string m_sItemName;

    void Awake()
    {
        m_gridMidItem = GetComponentInChildren<UIGrid>();
        UIEventListener.Get(_goReturnBtn).onClick = Exit;
    }

    void Exit(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        SCR_ComplexDescWnd.f_instance.DoExit(null);
    }



    /// <summary>
    /// 是否是从英雄英雄主界面进来的
    /// </summary>
    /// <param name="bFromHeroMain"></param>
    public void ShowComplexWnd(bool bFromHeroMain, string sHeroName, string sItemName, int uNeedItemCount)
    {
        // Only one child window exists at a time, so the previous one is destroyed before the new
        // one is made.
        if (m_goComplexWnd)
        {
            Destroy(m_goComplexWnd);
        }

        m_sItemName = sItemName;

        bool bShowComplex = GameLogic.Framework.I_Unity2Dll.ShowComplexWnd(m_sItemName);
        if (bShowComplex)
        {
            //显示合成
            m_goComplexWnd = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ComplexMidWnd");
            SCR_ComplexMidWnd scrCommplexMid = m_goComplexWnd.GetComponent<SCR_ComplexMidWnd>();
            scrCommplexMid.SetComplexMidWnd(m_sItemName);
        }
        else
        {
            //显示装配途径
            m_goComplexWnd = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ComplexWayWnd");
            SCR_ComplexWayWnd scrComplexWay = m_goComplexWnd.GetComponent<SCR_ComplexWayWnd>();
            scrComplexWay.SetComplexWayWnd(bFromHeroMain, sHeroName, m_sItemName, uNeedItemCount);
        }

        m_goComplexWnd.transform.parent = transform;
        // The child window is placed 45 units below this window's origin.
        m_goComplexWnd.transform.localPosition = Vector3.zero + Vector3.down * 45f;
        m_goComplexWnd.transform.localScale = Vector3.one;

        CreateMidItem();
    }

    /// <summary>
    /// 创建合成中间层
    /// </summary>
    void CreateMidItem()
    {
        bool bCreateNew = true;
        int uIndex = 0;
        // Looks for the current item in the breadcrumb by name, and the first match wins.
        for (int i = 0; i < m_lstMidItem.Count; i++)
        {
            if (m_lstMidItem[i].f_sItemName == m_sItemName)
            {
                bCreateNew = false;
                uIndex = i;
                break;
            }
        }

        if (bCreateNew)
        {
            GameObject goMidItem = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ComplexItem");
            goMidItem.transform.parent = m_gridMidItem.transform;
            goMidItem.transform.localPosition = Vector3.zero;
            goMidItem.transform.localScale = Vector3.one;

            SCR_ComplexItem scrComplexItem = goMidItem.GetComponent<SCR_ComplexItem>();
            scrComplexItem.SetComplexMidItem(m_sItemName);

            m_lstMidItem.Add(scrComplexItem);
        }
        else
        {
            // Example: with A, B, C, D and B shown again, uIndex is 1, so D and then C are
            // destroyed. That leaves A, B with B last.
            for (int i = m_lstMidItem.Count - 1; i > uIndex; i--)
            {
                Destroy(m_lstMidItem[i].gameObject);
                m_lstMidItem.RemoveAt(i);
            }
        }

        SetComplexItemMark();

        m_gridMidItem.repositionNow = true;
    }

    /// <summary>
    /// 设置合成层级标记
    /// </summary>
    void SetComplexItemMark()
    {
        // Every entry except the last shows the arrow.
        for (int i = 0; i < m_lstMidItem.Count - 1; i++)
        {
            m_lstMidItem[i].SetComplexItemMark(false);
        }
        // The list is never empty here, because CreateMidItem has just added or kept the current
        // item.
        m_lstMidItem[m_lstMidItem.Count - 1].SetComplexItemMark(true);
    }

}
