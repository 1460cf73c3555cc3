/*
 * Population-shortage overlay for one summon button. Start caches the button's name, index,
 * half-height and population gain, then hides the overlay. A click on the overlay shows a "人口不足"
 * bubble, and in auto-deploy mode it toggles the button's index in
 * SCR_AutoArmsBtn.m_lstAutoArmsIndex while keeping the order labels numbered.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_PopulationMask : MonoBehaviour 
{
    public SCR_ArmsBtn _scrArmsBtn;
    	
    SCR_ArmsBtnMgr m_scrArmsBtnMgr;
    Vector4 m_vecBtnDimensions;
    string m_sArmsName;
    string m_sFieldType;
    float m_fHeight;
    int m_uIndex;
    int m_nArmsAddPopulation;
    bool m_nIsGather;
    bool m_bPopulationMaskIsShow;

	void Start () 
    {
        m_sArmsName = _scrArmsBtn.f_sSoldierName;
        m_uIndex = _scrArmsBtn.f_uIndex;
        // Takes the manager from the first object tagged "ArmsBtnMgr", which may be either side's
        // manager.
        m_scrArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();
        m_vecBtnDimensions = GetComponent<UISprite>().drawingDimensions;
        // The half-height of the sprite's drawn area is used as the bubble's height offset.
        m_fHeight = (m_vecBtnDimensions.w - m_vecBtnDimensions.y) / 2;
        m_nArmsAddPopulation = GameLogic.Framework.I_Unity2Dll.RetArmsAddPopulation(m_sArmsName);
        m_nIsGather = m_sArmsName == "采矿兵" ? true : false;
        // The overlay starts hidden, and m_bPopulationMaskIsShow is set to match.
        gameObject.SetActive(false);
        m_bPopulationMaskIsShow = false;
        m_sFieldType = GameLogic.Scene.CSSceneMgr.f_sCurFieldId;
	}

    public void BatteryNotEnoughPopulation(bool bShow)
    {
        _scrArmsBtn._goNotEnoughPopulation.SetActive(bShow);

    }

    public void OnBtnClick()
    {
        if(_scrArmsBtn.f_bArmBtnCanClick == false)
        {
            return;
        }
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面错误反馈");
        CSBubble.ShowBubble("人口不足", this.gameObject.transform, m_fHeight, eBubbleType.eBT_Population, true);
        if (SCR_AutoArmsBtn.m_bAutoArms)
        {
            if (SCR_AutoArmsBtn.m_lstAutoArmsIndex.Contains(m_uIndex))
            {
                // The position must be found before Remove. The entries after it then shift into
                // that position, and UpdateAutoIndex renumbers them from there.
                int uIndex = m_scrArmsBtnMgr.RemoveNumIndex(m_uIndex);
                SCR_AutoArmsBtn.m_lstAutoArmsIndex.Remove(m_uIndex);
                m_scrArmsBtnMgr.UpdateAutoIndex(uIndex);
                _scrArmsBtn._AutoIndex.gameObject.SetActive(false);
            }
            else
            {
                SCR_AutoArmsBtn.m_lstAutoArmsIndex.Add(m_uIndex);
                // A newly queued index is labelled with the new queue length, which is its 1-based
                // place in the queue.
                _scrArmsBtn._AutoIndex.text = SCR_AutoArmsBtn.m_lstAutoArmsIndex.Count.ToString();
                _scrArmsBtn._AutoIndex.gameObject.SetActive(true);
            }            
        }
    }

    public int f_uArmsAddPopulation
    {
        get { return m_nArmsAddPopulation; }
    }

    public bool f_bPopulationMaskIsShow
    {
        get { return m_bPopulationMaskIsShow; }
        set { m_bPopulationMaskIsShow = value; }
    }

    public bool f_nIsGather
    {
        get { return m_nIsGather; }
    }

    public GameObject f_goPopulationMask
    {
        get { return this.gameObject; }
    }
}
