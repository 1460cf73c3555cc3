/*
 * Fills the bag grid. ShowBagItemList detaches the current children, has ShowBagList populate the
 * grid for the given type, and lays it out again. The last type shown is remembered, so
 * UpdateItemShowList can refresh the same view. Start shows type 0.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_BagContentMgr : MonoBehaviour
{
    private static SCR_BagContentMgr ms_instance;
    public static SCR_BagContentMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    public UIGrid _grid;

    private int m_uShowTpye;

    // Use this for initialization
    void Awake()
    {
        // Each new instance replaces the singleton.
        ms_instance = this;
    }

    void Start()
    {
        ShowBagItemList(0);
    }

    public void ShowBagItemList(int uShowType)
    {
        m_uShowTpye = uShowType;
        RemoveChild( _grid.transform);
        GameLogic.Framework.I_Unity2Dll.ShowBagList(_grid.gameObject, uShowType);
        _grid.Reposition();
        _grid.repositionNow = true;
    }

    public void UpdateItemShowList() 
    {
        ShowBagItemList(m_uShowTpye);
    }

    private void RemoveChild(Transform goParent)
    {
        List<GameObject> lstGo = new List<GameObject>();
        // Children are collected first because detaching them inside a loop over childCount would
        // shift the indices and skip entries.
        for (int i = 0; i < goParent.childCount; i++)
        {
            lstGo.Add(goParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < lstGo.Count; i++)
        {
            // Old entries are deactivated and detached, not destroyed.
            lstGo[i].SetActive(false);
            lstGo[i].transform.parent = null;
        }
       
    }


}
