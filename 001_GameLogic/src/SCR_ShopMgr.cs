/*
 * Controls the star shop window. Awake keeps the first instance as f_instance. Start reads the row
 * count, hooks the close button, finds the description label and picture by name, creates an empty
 * item list and resizes the item background to fit the rows. Items are looked up by name in that
 * list, either directly or as the next existing item in the same column, and the selected item
 * fills the right-hand info panel. Closing returns to level select and refreshes the entry hint
 * and the tournament fight buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Common.Audio;
using GameLogic.Scene;
using GameLogic.Config;

public class SCR_ShopMgr : MonoBehaviour {

    public GameObject _buyBtn;
    public GameObject _shopItemPanel;
	public GameObject _closeBtn;
	public GameObject _selectLevelWnd;
	
	public UILabel _consumeLabel;
	public UILabel _displayNameLabel;
	
	public bool _UseGM;
	
	private static SCR_ShopMgr ms_instance;
	/// <summary>
	/// Static, so the row count read in Start is shared by all instances.
	/// </summary>
	private static int m_uRow;
	
	private int m_uShowStarBtnNum;
	
	public List<GameObject> f_itemList 
	{
		get 
		{
			return m_itemList;
		}
		
		set 
		{
			m_itemList = value;
		}
	}
	
	public int f_uRow 
	{
		get 
		{
			return m_uRow;
		}
    }

    public GameObject f_showItemPicture
    {
        get
        {
            return m_showItemPicture;
        }

        set
        {
            m_showItemPicture = value;
        }
    }

	public static SCR_ShopMgr f_instance
	{
		get
		{
			return ms_instance;
		}
    }

	private List<GameObject> m_itemList;

    private GameObject m_showItemPicture;
	
	private SCR_ShowItem m_csShowItem;

	private UILabel m_itemDescLabel;

    void Awake()
	{
		// A second instance logs an error, but f_instance keeps pointing at the first.
		if (null == ms_instance) 
		{
			ms_instance = this;
		}
		else
		{
			Debug.LogError ("已存在ShopMgr");
		}
	}

    //初始化
    public void Init()
    {
        // Found once and cached; CloseBtn uses this reference, so Init must run before the shop is
        // closed.
        if (m_csShowItem == null)
            m_csShowItem = _shopItemPanel.transform.FindChild("grid").GetComponent<SCR_ShowItem>();
        m_csShowItem.Init();

        if (SCR_BuyBtn.f_instance != null)
            SCR_BuyBtn.f_instance.Init();
    }

    void Start()
	{
        m_uShowStarBtnNum = I_Unity2Dll.RetMainLineValueCfgNum("星星商店显示入口星数下限");
        UIEventListener.Get (_closeBtn).onClick = CloseBtn;
		// GameObject.Find only returns active objects, so ItemDesc and ShowItemPicture must be
		// active when Start runs.
		m_itemDescLabel = GameObject.Find("ItemDesc").GetComponent<UILabel>(); 
        m_showItemPicture = GameObject.Find("ShowItemPicture"); 
		
		// Lookups scan this list and return null for names not in it.
		m_itemList = new List<GameObject> ();
        m_uRow = I_Unity2Dll.GetRowCount();
        
        InitWndElementSize();
    }

    private void InitWndElementSize()
    {
        float fCellHeight = 0;
        GameObject backgroundObj = null;
        foreach (Transform child in _shopItemPanel.transform)
        {
            if (child.gameObject.name == "grid")
            {
                fCellHeight = child.GetComponent<UIGrid>().cellHeight;
            }
            else if (child.gameObject.name == "Background")
            {
                backgroundObj = child.gameObject;
            }
        }
        if (backgroundObj != null && fCellHeight != 0)
        {
            Vector3 pos = backgroundObj.transform.localPosition;
            // With 4 rows, cell height 100 and old height 300: (int)450 / 2 = 225 and 225 - 300 +
            // 150 = 75, so y drops by 75 and the height becomes 450; for a centered sprite the top
            // edge stays in place.
            float fSub = (int)(m_uRow * fCellHeight + 50) / 2 - backgroundObj.GetComponent<UISprite>().height + backgroundObj.GetComponent<UISprite>().height/2;
            pos.y = pos.y - fSub;
            backgroundObj.GetComponent<UISprite>().height = (int)(m_uRow * fCellHeight) + 50;
            backgroundObj.transform.localPosition = pos;
        }
    }


    //更新信息栏
    public void RefreshRightDesc(string sItemIndex)
	{
        m_itemDescLabel.text = CSTechnologyCfg.GetData(sItemIndex).f_sDesc;

        // Reopens the cost panel that ClearRightDesc hides.
        if(!_consumeLabel.transform.parent.gameObject.activeSelf)
        {
            _consumeLabel.transform.parent.gameObject.SetActive(true);
        }
        _consumeLabel.text = CSTechnologyCfg.GetData (sItemIndex).f_uConsume.ToString();
		_displayNameLabel.text = CSTechnologyCfg.GetData (sItemIndex).f_sDisplayName;
	}

	//清空右上角信息
	public void ClearRightDesc()
	{
		m_itemDescLabel.text = "";
        _consumeLabel.transform.parent.gameObject.SetActive(false);
		_displayNameLabel.text = "";
	}

	//清除被选中的标记
	public void ClearSelected()
	{
		for (int i=0; i<m_itemList.Count; ++i)
		{
			if (m_itemList[i].activeSelf)
			{
				m_itemList[i].GetComponent<SCR_Item>().Selected(m_itemList[i], false);
			}
		}
	}

	//下一级item
	public GameObject ItemNext(string sCuritemName)
	{
		string[] sRes = sCuritemName.Split ('_');
		// Defaults to the current name, so when no later row has an item the current item itself
		// is returned. For "1_2" with 4 rows, "2_2" and then "3_2" are tried.
		string sNextName = sCuritemName;
        for (int i = int.Parse(sRes[0]) + 1; i < m_uRow; ++i)
		{
			if (i > m_uRow - 1) 
			{
				i = m_uRow - 1;
			}
			string sTempName = i + "_" + sRes[1];
			bool isHave = I_Unity2Dll.IsHaveItem(sTempName);
			if (isHave)
			{
				sNextName = sTempName;
				break;
			}
		}
		for (int i=0; i<m_itemList.Count; ++i)
		{
			GameObject itemObj = m_itemList[i];
			if (itemObj.name == sNextName)
			{
				return itemObj;
			}
		}
		return null;
	}
	
	//根据名称获取Item
	public GameObject GetObjByName(string sName)
	{
		GameObject itemObj = null;
		for (int i=0; i<m_itemList.Count; ++i)
		{
			itemObj = m_itemList[i];
			if (itemObj.name == sName)
			{
				return itemObj;
			}
		}
		return null;
	}
	
	//取消按钮
	private void CloseBtn(GameObject go)
	{
		CSAudioMgr.PlaySound("返回关闭按钮");
		
		gameObject.SetActive(false);
        _selectLevelWnd.SetActive(true);

        // The entry hint is refreshed after level select is shown again; CancelInvokeAni then runs
        // on the grid, and the chapter fight buttons are updated only for managers that exist.
        SCR_OpenShopBtn.f_instance.Refresh();
        
        m_csShowItem.CancelInvokeAni();
        //刷新可用关数
        if (SCR_TournamentChapMgr.f_instance != null)
        {
            SCR_TournamentChapMgr.f_instance.SetFightBtnAni();
            SCR_TournamentChapMgr.f_instance.SetFightBtnState();
        }
        if (SCR_TournamentEliteChapMgr.f_instance != null)
        {
            SCR_TournamentEliteChapMgr.f_instance.SetFightBtnAni();
            SCR_TournamentEliteChapMgr.f_instance.SetFightBtnState();
        }
	}

    public void SetAllItemShow()
    {
        for (int i = 0; i < m_itemList.Count; ++i)
        {
            SCR_Item tItem = m_itemList[i].GetComponent<SCR_Item>();
            // Switches every listed item to the bought visuals.
            tItem.SetIsEnabled(true);
        }
    }
}
