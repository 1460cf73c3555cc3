/*
 * Handles one tech item in the shop grid. Awake caches its sprite, the shop manager on the object
 * named ShopWnd and its Lock and boughtSprite children, then hooks clicks on _clickSprite. A click
 * hands this item and its successor to the buy button, marks this item selected and every other
 * active listed item unselected, sets the button's enabled state and refreshes the info panel.
 * SetIsEnabled swaps between bought and not-bought visuals, using sprite names that must be
 * assigned first.
 */
using UnityEngine;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Scene;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Framework;

public class SCR_Item : MonoBehaviour 
{
	public UISprite _background;
    public GameObject _clickSprite;
    public GameObject _consumeObj;
    public UILabel _consumeLabel;
	//显示科技项信息的窗口
	private GameObject m_showItemWnd;
	public GameObject f_showItemWnd
	{
		set
		{
			m_showItemWnd = value;
		}
	}

	//所有状态的贴图
	private UISprite m_sprite;
	private string m_sBoughtSprite = "";
	private string m_sUnlockSprite = "";
	private string m_sNormalBg = "";
	private string m_sDisableBg = "";
	
	//是否购买
	public string f_sBoughtSprite
	{
		set
		{
			m_sBoughtSprite = value;
		}
	}
	//是否解锁
	public string f_sUnlockSprite
	{
		set 
		{
			m_sUnlockSprite = value;
		}
	}
	//底图（正常态）
	public string f_sNormalBg
	{
		set 
		{
			m_sNormalBg = value;
		}
	}
	//底图（永久禁用）
	public string f_sDisableBg
	{
		set 
		{
			m_sDisableBg = value;
		}
	}
	//星星商城中该项是否已打开
	private bool m_bIsUnLocked;
	public bool f_bIsUnLocked
	{
		get
		{
			return m_bIsUnLocked;
		}

		set
		{
			m_bIsUnLocked = value;
		}
	}

	//高亮状态是否可用(是否购买过)
	private bool m_bIsEnabled;
	public bool f_bIsEnabled
	{
		get 
		{
			return m_bIsEnabled;
		}
	}

	private GameObject m_lockObj;
	private GameObject m_boughtSprite;

	private SCR_ShopMgr m_scrShopMgr;

	//科技名称
	public string f_sTechIndex 
	{
		get 
		{
			return m_sTechIndex;
		}
		
		set 
		{
			m_sTechIndex = value;
		}
	}

	private string m_sTechIndex;

	private void Awake()
	{
		m_sprite = GetComponent<UISprite> ();
		m_scrShopMgr = GameObject.Find ("ShopWnd").GetComponent<SCR_ShopMgr> ();
        foreach (Transform child in gameObject.transform)
		{
			if (child.name == "Lock")
			{
				m_lockObj = child.gameObject;
			}
            else if (child.name == "boughtSprite")
			{
				m_boughtSprite = child.gameObject;
			}
		}
		// Relies on SCR_BuyBtn.f_instance, which the button sets in its Start.
		SCR_BuyBtn.f_instance.SetBtnState (m_bIsUnLocked);
		
		UIEventListener.Get(_clickSprite).onClick = OnClickItem;
    	
	}

    private void OnClickItem(GameObject go)
    {
        I_Unity2Dll.PlaySound("选择科技项");

        //关闭提示框
        if (SCR_GuideMgr.m_sCurGuide == "星星商店1")
        {
            // During this guide step the hint moves from the item to the buy button.
            SCR_GuideMgr.DestroyGuideMark();
            SCR_ShowItem.f_instance._goShopWnd.GetComponent<SCR_ShopMgr>()._buyBtn.GetComponent<SCR_BuyBtn>().CreateBuyBtnWireFrame();
        }


        GameObject itemObj = gameObject;
        GameObject nextObj = m_scrShopMgr.ItemNext(gameObject.name);
        SCR_BuyBtn.f_instance.SetValue(itemObj, nextObj);

        Selected (gameObject);
        UnSelected(gameObject);
        // The button follows this item's unlock flag, so the release handler refuses purchases of
        // locked items.
        SCR_BuyBtn.f_instance.SetBtnState(m_bIsUnLocked);
        m_scrShopMgr.RefreshRightDesc(m_sTechIndex);

        //更新右上角的图片
        if (m_scrShopMgr.f_showItemPicture != null)
        {
            m_scrShopMgr.f_showItemPicture.GetComponent<UISprite>().spriteName =
                CSTechnologyCfg.GetData(gameObject.name).f_sNormalSptite;
        }
    }

	//设置是否已使用(是否已购买)
	public void SetIsEnabled(bool bIsEnabled = false)
	{
		m_bIsEnabled = bIsEnabled;
		// Bought: bought sprite, normal background and bought marker shown; lock and cost hidden.
		if (bIsEnabled)
		{
				m_sprite.spriteName = m_sBoughtSprite;
				_background.spriteName = m_sNormalBg;
				m_boughtSprite.SetActive(true);
				m_lockObj.SetActive(false);
            _consumeObj.SetActive(false);
		}
		else
		{
            m_sprite.spriteName = m_sUnlockSprite;
            _background.spriteName = m_sDisableBg;
            // This branch only hides the lock when the item is unlocked; it never shows the lock
            // again.
            if (m_bIsUnLocked)
            {
				m_lockObj.SetActive(false);
            }
            _consumeObj.SetActive(true);
            // The cost is read for m_sTechIndex, so f_sTechIndex must be set before this call.
            _consumeLabel.text = CSTechnologyCfg.GetData(m_sTechIndex).f_uConsume.ToString();
		}
	}

	//选中
	public void Selected(GameObject item, bool bIsSelected = true)
	{
		foreach (Transform child in item.transform)
		{
			if (child.name == "Selected")
			{
				child.gameObject.SetActive (bIsSelected);
			}
		}
	}

	//未选中
	public void UnSelected(GameObject itemObj)
	{
		for (int i=0; i<m_scrShopMgr.f_itemList.Count; ++i)
		{
			// Inactive items are skipped, as is the item being selected.
			if (m_scrShopMgr.f_itemList[i].activeSelf && m_scrShopMgr.f_itemList[i] != itemObj)
			{
				Selected (m_scrShopMgr.f_itemList[i], false);
			}
		}
    }
    
}
