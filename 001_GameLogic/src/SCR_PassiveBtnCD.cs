/*
 * Holds one skill button's cooldown state: a fill-amount sprite, a shown flag, the skill name and
 * the cooldown length read from config. For a passive skill, Init looks up the stored skill name,
 * so f_sSkillName must be set first. For an active skill, Init uses the hero order instead.
 */
using GameLogic.Config.PassiveSkill;
using UnityEngine;

public class SCR_PassiveBtnCD : MonoBehaviour
{
    UISprite m_CDSprite;
    bool m_bCDIsShow = false;
    string m_sSkillName;
    float m_uCDTime = 0;

	void Start () 
    {
        // The button starts hidden. The sprite is fetched only here, so f_fCDFillAmount needs
        // Start to have run.
        gameObject.SetActive(false);
        m_CDSprite = GetComponent<UISprite>();
	}

    /// <summary>
    /// 外部调用初始化 每次进来都要调一下
    /// </summary>
    public void Init(string sHeroOrder)
    {
        if (string.IsNullOrEmpty(sHeroOrder))//是被动技
        {
            // An empty or null hero order selects the passive skill table.
            m_uCDTime = CSHeroPassiveSkillDetailCfg.GetData(m_sSkillName).f_uCDTime;    
        }
        else//是主动技
        {
            m_uCDTime = GameLogic.Config.CSHeroFightSkillCfg.GetData(sHeroOrder).f_fIntervalTime; 
        }
    }

    #region 本脚本私有字段属性

    /// <summary>
    /// CD是否显示，类似于一层保护
    /// 为四个状态之一，初始，CD显示，CD完成，技能完成
    /// 用以处理逻辑线程没有刷新CD转圈状态的问题
    /// 因为获取CD转圈状态的时机是逻辑线程进行摇杆操作时
    /// 不能保证逻辑线程每帧都刷新，故使用此类数据
    /// </summary>
    public bool f_bCDIsShow
    {
        get
        {
            return m_bCDIsShow;
        }
        set
        {
            m_bCDIsShow = value;
        }
    }

    public string f_sSkillName
    {
        get
        {
            return m_sSkillName;
        }
        set
        {
            m_sSkillName = value;
        }
    }

    public float f_fCDFillAmount
    {
        get
        {
            return m_CDSprite.fillAmount;
        }
        set
        {
            m_CDSprite.fillAmount = value;   
        }
    }

    public float f_uCDTime
    {
        get
        {
            return (float) m_uCDTime;
        }
    }

    #endregion
}
