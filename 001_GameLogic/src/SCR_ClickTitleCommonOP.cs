/*
 * Pressing this NGUI widget shows the fort recovery rate, the arms buttons' population cost and
 * the HP bars, and releasing it hides them again. Each target is skipped when its instance is
 * absent.
 */
using UnityEngine;


// 点击title执行的通用操作
public class SCR_ClickTitleCommonOP : MonoBehaviour {

    private SCR_ArmsBtnMgr m_csrArmsBtnMgr;
    private GameObject m_armsBtnMgrObj;
   
	void Start () 
    {
        UIEventListener.Get(this.gameObject).onPress = this.OnPressTitle;
	}

    private void OnPressTitle(GameObject obj, bool bIsPress)
    {
        // The tagged object and its SCR_ArmsBtnMgr are looked up lazily and cached, so the search
        // is retried on every press until it succeeds.
        if (m_armsBtnMgrObj == null)
        {
            m_armsBtnMgrObj = GameObject.FindGameObjectWithTag("ArmsBtnMgr");
        }

        if (m_armsBtnMgrObj != null && m_csrArmsBtnMgr == null)
        {
            m_csrArmsBtnMgr = m_armsBtnMgrObj.GetComponent<SCR_ArmsBtnMgr>();
        }

        if (bIsPress)
        {
            if (SCR_FortRecoverRate.f_instance != null)
            {
                SCR_FortRecoverRate.f_instance.ShowFortRecoverRate();
            }

            if (m_csrArmsBtnMgr != null)
            {
                m_csrArmsBtnMgr.ShowPopulationConsume();
            }
            if (SCR_HpBarMgr.ms_instance != null)
            {
                SCR_HpBarMgr.ms_instance.ShowHPBar();
            }
        }
        else
        {
            if (SCR_FortRecoverRate.f_instance != null)
            {
                SCR_FortRecoverRate.f_instance.HideFortRecoverRate();
            }

            if (m_csrArmsBtnMgr != null)
            {
                m_csrArmsBtnMgr.HidePopulationConsume();
            }
            if (SCR_HpBarMgr.ms_instance != null)
            {
                SCR_HpBarMgr.ms_instance.HideHPBar();
            }
        }
    }
}
