/*
 * One cell of the bag grid. ShowBagItem stores the item's name, count and type and refreshes the
 * count label and icon. A click plays a sound and sends the stored values to the SCR_BagItemShow
 * singleton.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Common.Audio;

public class SCR_BagListItem : MonoBehaviour
{
    public GameObject _goItemParent;
    public UILabel _ItemCount;
    
    private string m_sItemName;
    private int m_uItemNum;
    private int m_uItemType;
    
	// Use this for initialization
    void Awake()
    {
        // Using += adds this handler alongside any existing one.
        UIEventListener.Get(this.gameObject).onClick += ShowItem;
    }
    

    public void ShowBagItem(GameObject go, string sItemName, int uItemNum, int uItemType)
    {
        m_sItemName = sItemName;
        m_uItemNum = uItemNum;
        m_uItemType = uItemType;
        _ItemCount.text = uItemNum.ToString();
        
        // The icon is refreshed only if a SCR_CommonBaseItem already exists under _goItemParent;
        // this cell never creates one.
        if ((SCR_CommonBaseItem)_goItemParent.GetComponentInChildren<SCR_CommonBaseItem>()!=null)
        {
            GameObject goTemp = ((SCR_CommonBaseItem)_goItemParent.GetComponentInChildren<SCR_CommonBaseItem>()).gameObject;
            GameLogic.Common.Icon.CSCommonBaseItem.f_instance.InitCommonBaseItem(goTemp, sItemName, false, true);
        }
    }

    private void ShowItem( GameObject go)
    {
        CSAudioMgr.PlaySound("选择道具");
        // This needs SCR_BagItemShow.f_instance, which that panel sets in its Awake.
        SCR_BagItemShow.f_instance.ShowBagItem(m_sItemName, m_uItemNum, m_uItemType);
    }
}
