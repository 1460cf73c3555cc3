/*
 * Opens at most one settings window at a time, under the parent chosen by SCR_MainLineRoot.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Framework;

public class SCR_SetBtn : MonoBehaviour 
{
    private  GameObject m_goSetWnd;

    void OnClick()
    {
        // Unity's null check also treats a destroyed window as missing, so clicks are ignored only
        // while the window still exists.
        if (m_goSetWnd)
        {
            return;
        }
        I_Unity2Dll.PlaySound("点击界面正确响应");
        m_goSetWnd = CSPrefabMgr.CreateGameObject("SetWnd");
        m_goSetWnd.transform.parent         = SCR_MainLineRoot.f_instance.GetTransformParent();
        m_goSetWnd.transform.localPosition  = Vector3.zero;
        m_goSetWnd.transform.localScale     = Vector3.one;
    }
}
