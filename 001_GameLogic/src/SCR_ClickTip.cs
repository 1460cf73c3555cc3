/*
 * Finds the tagged arms button object on start and keeps its grid and manager components.
 */
using UnityEngine;

public class SCR_ClickTip : MonoBehaviour
{
    private  SCR_ArmsBtnMgr m_scrArmsBtnMgr;
    private UIGrid m_grid;
    private   GameObject m_goArmsBtnMgr;
	void Start () 
    {
        m_goArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr");

        m_grid = m_goArmsBtnMgr.GetComponent<UIGrid>();
        m_scrArmsBtnMgr = m_goArmsBtnMgr.GetComponent<SCR_ArmsBtnMgr>();
    }
}
