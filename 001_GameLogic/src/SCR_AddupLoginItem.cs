/*
 * One entry in the cumulative login list. Init stores the entry key and picks the gray icon if the
 * key is in CSAddupLoginMgr's finished list, otherwise the normal icon, then sets the title.
 * OnClick clears SCR_AddupLoginMgr's detail side and fills it for this entry.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config.AddupLogin;
using GameLogic.Scene.MainlineScene.AddupLogin;

public class SCR_AddupLoginItem : MonoBehaviour
{
    public UISprite _goIcon;
    public UILabel _goDisPlayTitle;

    string m_sIndex;

    public void Init(string sIndex)
    {
        m_sIndex = sIndex;
        List<string> lstFinish = CSAddupLoginMgr.f_instance.f_lstFinish;
        bool bFinish = false;
        // A null finished list counts as nothing finished, so the normal icon is used.
        if (null != lstFinish)
        {
            for (int i = 0; i < lstFinish.Count; ++i)
            {
                if (lstFinish[i] == m_sIndex)
                {
                    bFinish = true;
                    break;
                }
            }
        }

        if (bFinish)
        {
            _goIcon.spriteName = CSAddupLoginCfg.GetData(m_sIndex).f_sGrayIcon;
        }
        else
        {
            _goIcon.spriteName = CSAddupLoginCfg.GetData(m_sIndex).f_sIcon;
        }
        _goDisPlayTitle.text = CSAddupLoginCfg.GetData(m_sIndex).f_sDisplayTitle;
    }

    /// <summary>
    /// Every click clears before InitRight, so details from the previously chosen entry do not
    /// remain.
    /// </summary>
    void OnClick()
    {
        SCR_AddupLoginMgr.ms_instance.Clear();
        SCR_AddupLoginMgr.ms_instance.InitRight(m_sIndex);
    }

    public string f_sIndex
    {
        get { return m_sIndex; }
        // Changing the key here does not refresh the icon or title; only Init does that.
        set { m_sIndex = value; }
    }
}
