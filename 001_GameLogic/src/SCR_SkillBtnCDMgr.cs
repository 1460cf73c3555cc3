/*
 * Counts down every skill button's cooldown each frame. It keeps two lists that must stay
 * index-aligned: cooldown scripts appended through the f_SkillBtnCD setter, and the button list
 * borrowed from SCR_SkillBtnMgr, both filled in the same AddSkillBtn call. A shown cooldown loses
 * 1/f_uCDTime of its fill per second, so a 5-second cooldown drops by 0.2 per second. At 0,
 * ClearCD resets it and calls the button's WarmClick. ClearAllCD runs whenever SCR_Dll2Unity
 * raises ClearAllCDEvent.
 */
using UnityEngine;
using System.Collections.Generic;


public class SCR_SkillBtnCDMgr : MonoBehaviour
{
    //////////
    //私有字段//
    //////////
    List<SCR_SkillBtnCD> m_lstSkillBtnCD = new List<SCR_SkillBtnCD>();//技能按钮CD脚本列表
    List<SCR_SkillBtn> m_lstSkillBtn = new List<SCR_SkillBtn>();      //技能按钮脚本列表

    //////////
    //私有函数//
    //////////
    private void Awake()
    {
        SCR_Dll2Unity.ClearAllCDEvent+=new SCR_Dll2Unity.ClearAllCDDelegate(ClearAllCD); 
    }
    private void Start()
    {
        // This is the same List instance as the manager's, so buttons added in
        // SCR_SkillBtnMgr.Start appear here whichever Start runs first.
        m_lstSkillBtn = GetComponent<SCR_SkillBtnMgr>().f_lstSkillBtn;
    }

    private void Update()
    {

        for (int index = 0; index < m_lstSkillBtnCD.Count; index++)               //循环遍历所有技能CD按钮（为了获取每个按钮上的组件）
        {
            if (m_lstSkillBtnCD[index].f_bCDIsShow)                                       //如果当前Button启用
            {
                m_lstSkillBtn[index]._spriteSkillBattonBase.spriteName = "魔法底盘01灰"; //切换成不可操作状态
                // Uses scaled deltaTime, so cooldowns pause while the picture-in-picture holds
                // Time.timeScale at 0.
                m_lstSkillBtnCD[index].f_fCDFillAmount -= (1.0f / m_lstSkillBtnCD[index].f_uCDTime) * Time.deltaTime; //改变当前按钮的填充量
                if (m_lstSkillBtnCD[index].f_fCDFillAmount <= 0.0f || m_lstSkillBtnCD[index].f_uCDTime == 0)              //当前按钮CD结束
                {
                    ClearCD(index);
                    m_lstSkillBtn[index]._spriteSkillBattonBase.spriteName = "魔法底盘01";
                }
            }
        }
        
    }

    //清空所有CD
    private void ClearAllCD()
    {
        // WarmClick runs for every button, whether it is cooling or not.
        for (int index = 0; index < m_lstSkillBtnCD.Count; index++)
        {
            ClearCD(index);
        }
    }

    //清空当前CD的状态
    private void ClearCD(int uIndex)
    {
        m_lstSkillBtnCD[uIndex].f_bCDIsShow = false;
        m_lstSkillBtnCD[uIndex].gameObject.SetActive(false);
        m_lstSkillBtnCD[uIndex].f_fCDFillAmount = 1f;
        m_lstSkillBtn[uIndex].WarmClick();
    }

    /***********公有函数*************/
    //设置m_lstSkillBtnCD属性
    public SCR_SkillBtnCD f_SkillBtnCD
    {
        // Each assignment appends a new entry; it never replaces one.
        set { m_lstSkillBtnCD.Add(value); }
    }

    //获取m_lstSkillBtnCD属性
    public List<SCR_SkillBtnCD> f_lstSkillBtnCD
    {
        get { return m_lstSkillBtnCD; }
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.ClearAllCDEvent -= new SCR_Dll2Unity.ClearAllCDDelegate(ClearAllCD); 
    }
}
