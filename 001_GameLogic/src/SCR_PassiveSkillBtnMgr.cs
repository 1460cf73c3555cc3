/*
 * Creates and destroys a hero's passive skill buttons. CreatePassiveSkillBtn reads the hero's
 * passive skill config and makes a button for each skill the hero owns. It places each button in a
 * slot by show order, initializes the button and its SCR_PassiveBtnCD child, and registers it with
 * the SCR_PassiveBtnCDMgr on this same GameObject. Buttons are keyed by hero name joined with
 * skill name, so calling again for the same hero adds nothing new. DestroyPassiveSkillBtn walks
 * the same config to remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config.PassiveSkill;
using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Scene;

public class SCR_PassiveSkillBtnMgr : MonoBehaviour {
    public static SCR_PassiveSkillBtnMgr f_instance;
    public GameObject[] _skillParent;
    private Dictionary<string, GameObject> m_dicAllPassiveBtn;
    private SCR_PassiveBtnCDMgr m_scrPassiveBtnCDMgr;

	// Use this for initialization
	void Start () {
        f_instance = this;
        m_dicAllPassiveBtn = new Dictionary<string, GameObject>();
        m_scrPassiveBtnCDMgr = GetComponent<SCR_PassiveBtnCDMgr>();
	}

    public void CreatePassiveSkillBtn(string sHeroName)
    {
        List<CSHeroPassiveSkillCfg> lstPassiveSkill = CSHeroPassiveSkillCfg.GetData(sHeroName);
        if (lstPassiveSkill == null)
        {
            return;
        }
        for (int cnt = 0; cnt < lstPassiveSkill.Count; cnt++)
        { 
            string sHeroOrder = lstPassiveSkill[cnt].f_sHeroOrder;
            // An empty hero order returns from the whole method, skipping later entries and the
            // pvp check below.
            if(sHeroOrder == null || sHeroOrder == "")
            {
                return;
            }
            bool bIsHaveSkill = CSHeroSkillData.CheckIsHaveSkill(sHeroOrder, true);
            if (bIsHaveSkill)
            {
                string sPassiveFlag = sHeroName + lstPassiveSkill[cnt].f_sPassiveSkillName;
                if (!m_dicAllPassiveBtn.ContainsKey(sPassiveFlag))
                {
                    GameObject goPreBtn = CSPrefabMgr.CreateGameObject("PassiveSkillBtn");
                    int uShowOrder = lstPassiveSkill[cnt].f_sShowOrder;
                    // Show order is 1-based, so 2 places the button under _skillParent[1]. Zero or
                    // less only logs, and the button is left unparented but still registered.
                    if (uShowOrder > 0)
                    {
                        goPreBtn.transform.parent = _skillParent[uShowOrder - 1].transform;
                        goPreBtn.transform.localPosition = Vector3.zero;
                        goPreBtn.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        Debug.Log("请在HeroPassiveSkillCfg表中配置显示顺序");
                    }
                    SCR_PassiveSkillBtn csrPreSkillBtn = goPreBtn.GetComponent<SCR_PassiveSkillBtn>();
                    csrPreSkillBtn.f_sSkillName = lstPassiveSkill[cnt].f_sPassiveSkillName;
                    csrPreSkillBtn.f_sHeroName = sHeroName;
                    // Names are set before Init because Init looks up the sprites by skill name.
                    csrPreSkillBtn.Init();
                    SCR_PassiveBtnCD csrPassiveBtnCD = goPreBtn.GetComponentInChildren<SCR_PassiveBtnCD>();
                    csrPassiveBtnCD.f_sSkillName = lstPassiveSkill[cnt].f_sPassiveSkillName;
                    csrPassiveBtnCD.Init(sHeroOrder);
                    m_scrPassiveBtnCDMgr.f_lstAddSkillObj = goPreBtn;
                    m_dicAllPassiveBtn[sPassiveFlag] = goPreBtn;
                }
            }
        }

        // In pvp fields the whole panel is hidden after the buttons are built.
        if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            gameObject.SetActive(false);
        }
    }


    public void SetSkillActive(bool bIsActive)
    {
        gameObject.SetActive(bIsActive);
    }
    

    public void DestroyPassiveSkillBtn(string sHeroName)
    {
        List<CSHeroPassiveSkillCfg> lstPassiveSkill = CSHeroPassiveSkillCfg.GetData(sHeroName);
        if (lstPassiveSkill == null)
        {
            return;
        }
        for (int cnt = 0; cnt < lstPassiveSkill.Count; cnt++)
        {
            string sPassiveFlag = sHeroName + lstPassiveSkill[cnt].f_sPassiveSkillName;
            if (m_dicAllPassiveBtn.ContainsKey(sPassiveFlag))
            {
                SCR_PassiveSkillBtn csrPreSkillBtn = m_dicAllPassiveBtn[sPassiveFlag].GetComponent<SCR_PassiveSkillBtn>();
                // The skill is put up before its button goes, so a held press does not stay
                // active.
                csrPreSkillBtn.DoPutup();
                // Destroy takes effect at the end of the frame, so the same reference still
                // matches its entry when it is removed from the cooldown list on the next line.
                Destroy(m_dicAllPassiveBtn[sPassiveFlag]);
                m_scrPassiveBtnCDMgr.m_lstRemoveSkillObj = m_dicAllPassiveBtn[sPassiveFlag];
                m_dicAllPassiveBtn.Remove(sPassiveFlag);
            }
        }
    }
}
