/*
 * Fills a grid of ranking rows from three comma-separated strings, keeping the row objects in
 * m_lstPVPItem so later calls reuse them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SCR_PVP3DUIMgr : MonoBehaviour {
    public GameObject _goPVPPanel;

    //  等级，名字，积分
    public UIGrid _PVPPosGrid;
    private List<GameObject> m_lstPVPItem = new List<GameObject>();

    void Start()
    {

    }

    public void SetPVPPos(string sLevel, string sName, string sScore)
    {

        // The level list sets the row count, so the name and score lists need at least as many
        // entries; an empty level string still splits into one empty entry and yields one row.
        string[] sLevelArr = sLevel.Split(',');
        string[] sNameArr = sName.Split(',');
        string[] sScoreArr = sScore.Split(',');

        int uLength = sLevelArr.Length;

        // With at least as many entries as pooled rows, existing rows are refilled and new PVPItem
        // objects are created under the grid for the rest. Otherwise the surplus rows are hidden:
        // with three pooled rows and two entries, two rows are refilled and the third is hidden.
        if (uLength >= m_lstPVPItem.Count)
        {
            for (int i = 0; i < m_lstPVPItem.Count; i++)
            {
                GameObject goPVPItem = m_lstPVPItem[i];

                SCR_PVPItemMgr pvpItem = goPVPItem.GetComponent<SCR_PVPItemMgr>();
                // The rank shown is the one-based index of the entry.
                pvpItem.SetPVPItem(i + 1, sLevelArr[i], sNameArr[i], sScoreArr[i]);
                goPVPItem.SetActive(true);
            }
            for (int i = m_lstPVPItem.Count;i< uLength; i++)
            {
                GameObject goPVPItem = GameLogic.Framework.I_Unity2Dll.CreateGameObject("PVPItem");

                goPVPItem.transform.parent = _PVPPosGrid.transform;
                goPVPItem.transform.localScale = Vector3.one;
                SCR_PVPItemMgr pvpItem = goPVPItem.GetComponent<SCR_PVPItemMgr>();
                pvpItem.SetPVPItem(i + 1, sLevelArr[i], sNameArr[i], sScoreArr[i]);

                m_lstPVPItem.Add(goPVPItem);
            }
        }
        else
        {
            for(int i = 0;i<uLength;i++)
            {
                GameObject goPVPItem = m_lstPVPItem[i];

                SCR_PVPItemMgr pvpItem = goPVPItem.GetComponent<SCR_PVPItemMgr>();
                pvpItem.SetPVPItem(i + 1, sLevelArr[i], sNameArr[i], sScoreArr[i]);
                goPVPItem.SetActive(true);

            }
            for(int i = uLength;i<m_lstPVPItem.Count;i++)
            {
                GameObject goPVPItem = m_lstPVPItem[i];
                goPVPItem.SetActive(false);
            }
        }

        // Repositions at once and also flags the grid to reposition again, so the layout follows
        // the rows shown or hidden in this call.
        _PVPPosGrid.Reposition();
        _PVPPosGrid.repositionNow = true;

    }

}
