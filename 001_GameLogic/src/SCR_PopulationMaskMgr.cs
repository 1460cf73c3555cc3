/*
 * Masks arms buttons that cannot be used because of population or a gathering limit, and unmasks
 * them when they can. Start takes the button and cooldown lists from sibling components, and each
 * mask is appended through the f_PopulationMask setter. setPopMaskState walks the masks and treats
 * index i in all three lists as the same button, so the lists must be filled in the same order and
 * be at least as long as the mask list.
 */
using GameEngine.SaveData;
using GameLogic.Framework;
using System.Collections.Generic;
using UnityEngine;

public class SCR_PopulationMaskMgr : MonoBehaviour
{
    /// <summary>
    /// When set, newly masked buttons also get the battery colour change; unmasking always clears
    /// it.
    /// </summary>
    private bool m_bBattery;

    //提供兵种按钮遮罩初始界面
    public void Start()
    {
        m_lstArmsBtn = GetComponent<SCR_ArmsBtnMgr>().f_lstArmsBtn;
        m_lstArmsBtnCD = GetComponent<SCR_ArmsBtnCDMgr>().f_lstArmsBtnCD;
        m_bBattery = false;
    }
    //提供关于兵种按钮函数的规则
    public void setPopMaskState(int uPopulation, int m_nPopulationLimit, bool bIsMaxGatherNum)
    {
        // Each mask takes the first matching branch: gather limit reached, over the population
        // limit, or fitting again while masked; a mask already in the right state is left alone.
        for (int i = 0; i < m_lstPopulationMask.Count; i++)
        {
            // When the gather limit is reached and the button is already masked, no population
            // check is made for it.
            if (m_lstPopulationMask[i].f_nIsGather && bIsMaxGatherNum == true)
            {
                if (!m_lstPopulationMask[i].f_bPopulationMaskIsShow)
                {
                    //遮罩
                    m_lstPopulationMask[i].f_goPopulationMask.SetActive(true);
                    m_lstPopulationMask[i].f_bPopulationMaskIsShow = true;
                    //灰白色
                    m_lstArmsBtn[i].SetDisableMask();
                    //人口由电池引起的颜色变化
                    if (m_bBattery == true) m_lstPopulationMask[i].BatteryNotEnoughPopulation(true);
                    //CD状态下含有驻兵的立马显示
                    m_lstArmsBtnCD[i].f_goCDObj.SetActive(false);
                    // While the mask covers the button, its cooldown overlay is hidden and the
                    // normal icon is shown; the two listed guide steps also get
                    // CreateWireFrameClearCD with 3.
                    m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIcon.SetActive(true);
                    switch (SCR_GuideMgr.m_sCurGuide)
                    {
                        case "普通1_1战斗":
                        case "普通1_2战斗":
                            SCR_ArmsBtnCDMgr._PlayerInstance.CreateWireFrameClearCD(i, 3);
                            break;
                    }
                    m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIconGrey.SetActive(false);
                }
            }
            else if ((m_lstPopulationMask[i].f_uArmsAddPopulation + uPopulation) > m_nPopulationLimit && !m_lstPopulationMask[i].f_bPopulationMaskIsShow)
            {
                //遮罩
                m_lstPopulationMask[i].f_goPopulationMask.SetActive(true);
                // With a limit of 20 and 18 in use, a unit adding 3 gives 21 and is masked; it is
                // unmasked once usage drops to 17, since 20 is within the limit.
                m_lstPopulationMask[i].f_bPopulationMaskIsShow = true;
                //灰白色
                m_lstArmsBtn[i].SetDisableMask();
                //人口由电池引起的颜色变化
                if (m_bBattery == true) m_lstPopulationMask[i].BatteryNotEnoughPopulation(true);
                //CD状态下含有驻兵的立马显示
                m_lstArmsBtnCD[i].f_goCDObj.SetActive(false);
                m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIcon.SetActive(true);
                //判定当前关卡是否为普通1_1
                switch (SCR_GuideMgr.m_sCurGuide)
                {
                    case "普通1_1战斗":
                    case "普通1_2战斗":
                        SCR_ArmsBtnCDMgr._PlayerInstance.CreateWireFrameClearCD(i, 3);
                        break;
                }
                m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIconGrey.SetActive(false);
            }
            else if ((m_lstPopulationMask[i].f_uArmsAddPopulation + uPopulation) <= m_nPopulationLimit && m_lstPopulationMask[i].f_bPopulationMaskIsShow)
            {
                if (m_lstPopulationMask[i].f_bPopulationMaskIsShow)
                    m_lstArmsBtn[i].WarmClick("population");
                m_lstPopulationMask[i].f_bPopulationMaskIsShow = false;
                m_lstPopulationMask[i].f_goPopulationMask.SetActive(false);
                m_lstPopulationMask[i].BatteryNotEnoughPopulation(false);

                // If the button is still cooling down, its cooldown overlay comes back when the
                // mask is removed.
                if (m_lstArmsBtnCD[i].f_bCDIsShow == true)
                {
                    //CD状态下含有驻兵的立马显示
                    m_lstArmsBtnCD[i].f_goCDObj.SetActive(true);
                    m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIcon.SetActive(true);
                    switch (SCR_GuideMgr.m_sCurGuide)
                    {
                        case "普通1_1战斗":
                        case "普通1_2战斗":
                            SCR_ArmsBtnCDMgr._PlayerInstance.CreateWireFrameClearCD(i, 3);
                            break;
                    }
                    m_lstArmsBtnCD[i]._scrArmsBtn._goArmsIconGrey.SetActive(false);
                }
            }
        }
    }
    public bool CkeckPopulationMask(int index)
    {
       // index must be a valid mask index; masks are indexed in the order they were added.
       return m_lstPopulationMask[index].f_bPopulationMaskIsShow;
    }
    //被电池状态影响
    public bool f_bBattery
    {
        get { return m_bBattery; }
        set { m_bBattery = value; }
    }
    //管理单个兵种的遮罩
    public SCR_PopulationMask f_PopulationMask
    {
        // Each assignment appends, so setting the same mask twice adds it twice.
        set { m_lstPopulationMask.Add(value); }
    }
    //按钮锁链
    List<SCR_ArmsBtn> m_lstArmsBtn = new List<SCR_ArmsBtn>();
    //按钮CD控制链
    List<SCR_ArmsBtnCD> m_lstArmsBtnCD = new List<SCR_ArmsBtnCD>();
    //遮罩控制链
    List<SCR_PopulationMask> m_lstPopulationMask = new List<SCR_PopulationMask>();
}
