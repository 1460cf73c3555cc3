/*
 * Runs the cooldown countdown for every registered passive skill button. SCR_PassiveSkillBtnMgr
 * adds and removes button objects through the two setter properties. Each frame, Update drains the
 * fill of any shown SCR_PassiveBtnCD child. When the fill empties, ClearCD hides the mask, refills
 * it to 1 and calls the button's WarmClick. ClearAllCDEvent from SCR_Dll2Unity ends all running
 * cooldowns at once.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic;

public class SCR_PassiveBtnCDMgr : MonoBehaviour {
    public static SCR_PassiveBtnCDMgr f_instance;
    private List<GameObject> m_lstSkillObj;

    // Use this for initialization
    void Start () {
        // The list is created here, so buttons may be registered only after Start has run.
        f_instance = this;
        m_lstSkillObj = new List<GameObject>();
        SCR_Dll2Unity.ClearAllCDEvent += ClearAllCD;
	}
	
	// Update is called once per frame
	void Update () {
        for(int cnt = 0; cnt < m_lstSkillObj.Count; cnt++){
            SCR_PassiveBtnCD csrPassiveBtnCD = m_lstSkillObj[cnt].GetComponentInChildren<SCR_PassiveBtnCD>();
            if (csrPassiveBtnCD != null && csrPassiveBtnCD.f_bCDIsShow)
            {
                // Fill drops by 1/CDTime per second: a 5 s cooldown loses 0.2 per second and
                // empties after 5 s. A CD time of zero also clears the cooldown at once.
                csrPassiveBtnCD.f_fCDFillAmount -= 1f / csrPassiveBtnCD.f_uCDTime * Time.deltaTime;
                if (csrPassiveBtnCD.f_fCDFillAmount <= 0f || csrPassiveBtnCD.f_uCDTime == 0f)
                {
                    ClearCD(cnt);
                }
            }
        }
	}


    private void ClearAllCD()
    {
        for (int cnt = 0; cnt < m_lstSkillObj.Count; cnt++)
        {
            SCR_PassiveBtnCD csrPassiveBtnCD = m_lstSkillObj[cnt].GetComponentInChildren<SCR_PassiveBtnCD>();
            if (csrPassiveBtnCD != null && csrPassiveBtnCD.f_bCDIsShow)
            {
                ClearCD(cnt);
            }
        }
    }


    /// <summary>
    /// uIndex must lie within the list; the button's normal sprite comes back through WarmClick.
    /// </summary>
    public void ClearCD(int uIndex)
    {
        SCR_PassiveBtnCD csrPassiveBtnCD = m_lstSkillObj[uIndex].GetComponentInChildren<SCR_PassiveBtnCD>();
        if (csrPassiveBtnCD != null)
        {
            csrPassiveBtnCD.f_bCDIsShow = false;
            csrPassiveBtnCD.gameObject.SetActive(false);
            csrPassiveBtnCD.f_fCDFillAmount = 1f;
        }
        SCR_PassiveSkillBtn csrPassiveSkillBtn = m_lstSkillObj[uIndex].GetComponent<SCR_PassiveSkillBtn>();
        if (csrPassiveSkillBtn != null)
        {
            csrPassiveSkillBtn.WarmClick();
        }
    }


    public GameObject f_lstAddSkillObj
    {
        set
        {
            m_lstSkillObj.Add(value);
        }
    }

    public GameObject m_lstRemoveSkillObj
    {
        set
        {
            m_lstSkillObj.Remove(value);
        }
    }


    void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling into a destroyed manager.
        SCR_Dll2Unity.ClearAllCDEvent -= ClearAllCD;
    }
}
