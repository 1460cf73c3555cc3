/*
 * Shows one rune in a selection list. ShowRuneItem sets the count label and builds or reuses a
 * common item icon. A click asks for the rune to be inlaid on the hero and part held by
 * SCR_ComplexDescWnd. ShowRuneItem must run before any click, since it captures the window
 * instance and the rune name.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Common.Icon;
using GameLogic.Common.Audio;


public class SCR_ShowRuneListItem : MonoBehaviour 
{
    public UILabel _ItemCount;
    public int _uItemNum;
    public int _uItemType;
	public GameObject _goCommonBaseItemParent;

    private SCR_ComplexDescWnd scrRuneWnd;
	private string m_sRuneName;
	private GameObject m_commonBaseItemObj;

	void Start () 
    {
		UIEventListener.Get(gameObject).onClick = ShowItem;
	}

    public void ShowRuneItem(string sItemName, int uItemNum, int uItemType)
    {
        _uItemNum = uItemNum;
        _uItemType = uItemType;
        scrRuneWnd = SCR_ComplexDescWnd.f_instance;
        _ItemCount.text = uItemNum.ToString();
		m_sRuneName = sItemName;
		float fItemScale = CSBaseScaleValueCfg.GetData("符文物品显示").f_fItemScale;
		Transform transBaseItem = _goCommonBaseItemParent.transform;
		// The icon is created once and reinitialized on later calls, so repeated ShowRuneItem
		// calls reuse one object.
		if (m_commonBaseItemObj == null)
		{
			m_commonBaseItemObj= CSCommonBaseItem.f_instance.CreateCommonBaseItem(transBaseItem, fItemScale);
		}
		CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, sItemName, false, true, 1.0f, 1.0f, (int)(CSCommonBaseItem.Types.Func));

    }

    private void ShowItem(GameObject go)
    { 
		I_Unity2Dll.HeroRunInLay(scrRuneWnd.f_sHeroName, m_sRuneName, scrRuneWnd.f_uPart);
    }
    
}
