/*
 * Auto-deploy support. Other scripts add button indices to the static m_lstAutoArmsIndex, and each
 * frame Update clicks the first queued card whose cost, cooldown and population all allow it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自动上兵脚本
/// 当按下自动上兵按钮后，点击的下兵卡牌的index添加进列表，
/// </summary>
public class SCR_AutoArmsBtn : MonoBehaviour 
{
    public static bool m_bAutoArms = false;                          //是否自动上兵
    public  static List<int> m_lstAutoArmsIndex = new List<int>();   //被选中进行自动上兵的下兵卡牌的Index

    public SCR_ArmsBtnMgr m_scrArmsBtnMgr;
    public SCR_ArmsBtnCDMgr m_scrArmsBtnCDMgr;
    public SCR_PopulationMaskMgr m_scrPopulationMaskMgr;

    List<SCR_ArmsBtn> m_lstArmsBtn;
    int m_uCurMp;
    void Start()
    {
        m_lstArmsBtn = m_scrArmsBtnMgr.f_lstArmsBtn;
    }

    void Update()
    {
        m_uCurMp = GameLogic.Framework.I_Unity2Dll.GetPlayerCurMp();
        // Checks the queue in order and needs MP strictly above the cost and a full CD fill. The
        // return keeps it to at most one click per frame.
        for(int i = 0; i < m_lstAutoArmsIndex.Count; ++i )
        {
            if (m_uCurMp > m_lstArmsBtn[m_lstAutoArmsIndex[i]].f_uMagicConsume && 
                        m_scrArmsBtnCDMgr.f_lstArmsBtnCD[m_lstAutoArmsIndex[i]].f_fCDFillAmount == 1 && 
                        !m_scrPopulationMaskMgr.CkeckPopulationMask(m_lstAutoArmsIndex[i]))
            {
                m_lstArmsBtn[m_lstAutoArmsIndex[i]].f_bIsEnable = true;
                m_lstArmsBtn[m_lstAutoArmsIndex[i]].ClickBtn(true, false);
                return;
            }
        }
    }

}
