/*
 * Toggles between the two level views: the label starts at 精英, and each click hands the label's
 * current text to SCR_SelectLevelMgr.SwitchMapType before flipping it between 精英 and 普通.
 */
using UnityEngine;

public class SCR_MapTypeBtn : MonoBehaviour 
{
    private UILabel m_nameLabel;
    public SCR_SelectLevelMgr _selectLevelMgr;

    void Start()
    {
        // The button starts disabled; SCR_SelectLevelMgr enables it once the map is built.
        GetComponent<UIButton>().isEnabled = false;

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject goChild = transform.GetChild(i).gameObject;
            m_nameLabel = goChild.GetComponent<UILabel>();
            if (m_nameLabel != null)
            {
                m_nameLabel.text = "精英";
            }
        }
    }

    void OnClick()
    {
        // Passing the text before flipping it means the first click, with 精英 shown, switches to
        // the hard-only view and then shows 普通.
        _selectLevelMgr.SwitchMapType(m_nameLabel.text);
        if (m_nameLabel.text == "精英")
        {
            m_nameLabel.text = "普通";
        }
        else
        {
            m_nameLabel.text = "精英";
        }
    }
}
