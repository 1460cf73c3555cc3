/*
 * Shows one memo reward: a common item icon created once under its parent and re-initialised on
 * each Init. It also sets a label with the item's name followed directly by its count.
 */
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Engine;
using UnityEngine;

public class SCR_MemoAwardItem : MonoBehaviour {
    public UILabel _goItemDesc;
    public GameObject _goCommonBaseItemParent;

    private string m_sItemName;
   

    GameObject m_commonBaseItemObj;
    public void Init(string sItemName, int uItemCount, float fScale)
    {
        m_sItemName = sItemName;
        Transform t = _goCommonBaseItemParent.transform;
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(t, fScale);
        }

        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, m_sItemName, true, true, 1f, 1f, 1);

        string iName = m_sItemName;
        // Money, experience and diamond keep their names, and other items use the display name
        // from the config. For example, "金钱" with 100 shows as "金钱100".
        if (sItemName != "金钱" && sItemName != "经验" && sItemName != "钻石")
        {
            iName = CSBaseItemCfg.GetData(sItemName).f_sDisPlayName;
        }
        _goItemDesc.text = iName + uItemCount;
    }
}
