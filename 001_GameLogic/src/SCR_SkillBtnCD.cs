/*
 * Cooldown overlay on a skill button. Start reads the cooldown seconds for the button's skill from
 * config, or uses 0 when the current field id is "test". It then caches half the overlay height
 * and deactivates the object until SCR_SkillBtn.StartCD activates it. SCR_SkillBtnCDMgr drives
 * f_bCDIsShow and f_fCDFillAmount, and a click on the visible overlay shows the cooling bubble.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Scene;
using GameLogic.Framework;
/////////////////
//按钮CD//
/////////////////
public class SCR_SkillBtnCD : MonoBehaviour
{
    public SCR_SkillBtn _scrSkillBtn;                          //技能按钮
    private int m_uCDTime = 5;                                    //冷却时间
    private UISprite m_CDsprite;                                         //冷却按钮
    private Vector4 m_vecBtnDimensions;                        //按钮尺寸
    private string m_sCDName;                                  //魔法名字
    private float m_fHeight;                                   //高度
    private bool m_bCDIsShow;                                  //每个按钮是否显示CD图片

    /************私有函数*************/
    private void Start()
    {
        m_sCDName = _scrSkillBtn.f_sSkillName;                 //获取资源名字
        m_CDsprite = GetComponent<UISprite>();                 //获取CD组件
        m_vecBtnDimensions = m_CDsprite.drawingDimensions;     //获取Button尺寸
        m_fHeight = (m_vecBtnDimensions.w - m_vecBtnDimensions.y) / 2;
        // A cooldown of 0 makes SCR_SkillBtnCDMgr end it on the first frame it is shown.
        m_uCDTime = CSSceneMgr.f_sCurFieldId == "test" ? 0 : I_Unity2Dll.RetSkillValueCfgNum(m_sCDName);
        gameObject.SetActive(false);
        m_bCDIsShow = false;                                   //初始化状态为CD结束
    }

    //按钮点击事件
    private void OnClick()
    {
        // Clicks are ignored while SCR_SkillBtnMgr.Translucent has cleared the button's click
        // flag.
        if (!_scrSkillBtn.f_bSkillBtnCanClick)               //无法进行操作
        {
            return;
        }
        I_Unity2Dll.PlaySound("点击界面错误反馈");
        CSBubble.ShowBubble("冷却中..", gameObject.transform, m_fHeight, eBubbleType.eBT_ColdDown,false,0.0f);
    }

    /***********公有函数*************/
   //获取设置m_bCDIsShow
    public bool f_bCDIsShow
    {
        get { return m_bCDIsShow; }
        set { m_bCDIsShow = value; }
    }

    //获取设置Btn的CD填充量
    public float f_fCDFillAmount
    {
        // Fill amount of the overlay sprite; 1 is full, and SCR_SkillBtnCDMgr drains it to 0.
        get { return m_CDsprite.fillAmount; }
        set { m_CDsprite.fillAmount = value; }
    }

    //获取Btn的冷却时间
    public int f_uCDTime
    {
        get { return m_uCDTime; }
    }
}
