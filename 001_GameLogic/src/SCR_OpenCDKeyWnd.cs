/*
 * Opens the CDKey window on click, parents it under the mainline root and calls its Init.
 * m_bIsClick blocks repeat opens until SCR_CDKeyMgr.DoExit resets it through f_bIsClick.
 */
using UnityEngine;
using GameLogic.Common;

public class SCR_OpenCDKeyWnd : MonoBehaviour
{
    private bool m_bIsClick = false;
    private GameObject m_CDKeyWnd = null;
    public static SCR_OpenCDKeyWnd ms_instance = null;

    public bool f_bIsClick
    {
        get
        {
            return m_bIsClick;
        }
        set
        {
            m_bIsClick = value;
        }
    }

    private void Start()
    {
        ms_instance = this;
    }

    /// <summary>
    /// NGUI calls this by name when the object's collider is clicked.
    /// </summary>
    private void OnClick()
    {
        if (m_bIsClick)
        {
            return;
        }
	    m_bIsClick = true;
        // The window is reused while it exists. After it is destroyed, the reference compares
        // equal to null and a new one is created.
        if(m_CDKeyWnd == null)
        {
            m_CDKeyWnd = CSPrefabMgr.CreateGameObject("CDKeyWnd");
        }
        m_CDKeyWnd.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
        m_CDKeyWnd.transform.localPosition = Vector3.zero;
        m_CDKeyWnd.transform.localScale = Vector3.one;
        m_CDKeyWnd.GetComponent<SCR_CDKeyMgr>().Init();
    }
}
