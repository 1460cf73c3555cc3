/*
 * Runs the shop's buy button. SCR_Item clicks pass the selected item and its successor through
 * SetValue. A press copies them into the press fields, and an allowed release sends the item name
 * to I_Unity2Dll.CheckBuyItem and locks further requests. Buy releases the lock and, when the cost
 * exceeds the stars, opens a prompt window; otherwise it calls UpdateUserPower. UpdateItem marks
 * the pressed item bought, opens its successor, shows the success window and unlocks items named
 * in the item's open term. Most state is static.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using GameLogic.Scene;

public class SCR_BuyBtn : MonoBehaviour {

	public GameObject _goShopWnd;
	//成功提示窗口
	public GameObject _successPanel;

	/// <summary>
	/// Set in Start and used by SetBtnState, so SetBtnState needs a button whose Start has run.
	/// </summary>
	private static GameObject m_self;
	private static int m_uStarCount = 0;//玩家拥有的星星数量
    private float m_fClickInterval = 0.1f;//连续点击间隔
    /// <summary>
    /// Time of the last accepted release; 0 means none yet, which skips the interval check. A
    /// release at 5.05 after one accepted at 5.00 is dropped (0.05 &lt; 0.1).
    /// </summary>
    private float m_fOldStartTime;//上次点击时间

	private static SCR_ShopMgr m_scrShopMgr;
	/// <summary>
	/// True while no purchase request is pending; an accepted release clears it, and only Buy or
	/// ShopDisConnectionClear set it again.
	/// </summary>
	private static bool m_bIsClick = true;
	private static bool m_bIsUnLocked = false;
	private GameObject m_itemObj;//购买按钮 对应的Item
	private GameObject m_pressItemObj;//按下时对应的Item
    private GameObject m_nextItemObj;//下一级的Item
	private GameObject m_pressNextItemObj;//按下时对应的下级Item
    public static SCR_BuyBtn f_instance;

    private void Start()
    {
    	
		m_scrShopMgr = _goShopWnd.GetComponent<SCR_ShopMgr> ();
		UIEventListener.Get(gameObject).onPress = OnPressBuyBtn;
    	m_self = gameObject;
        f_instance = this;
	}
    public void Init()
    {
    	m_itemObj = null;
		m_pressItemObj = null;
    	m_nextItemObj = null;
		m_pressNextItemObj = null; 
    }
    //创建购买按钮的线框
    public void CreateBuyBtnWireFrame()
    {
        UIRoot tUIRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
        UISprite tSprite = GetComponent<UISprite>();

        CSWireFrame.CreateWireFrame(tUIRoot.transform.InverseTransformPoint(tSprite.transform.position), tSprite.width, tSprite.height, CSWireFrame.TipPos.Left, "购买科技");
    }

	private void OnPressBuyBtn(GameObject go, bool bIsPress)
	{
		if (m_itemObj == null)
		{
			return;
		}

		if (bIsPress)
		{
			// Taken at press time, so the release and later UpdateItem act on the pressed item
			// even if SetValue changes the selection in between.
			m_pressItemObj = m_itemObj;
			m_pressNextItemObj = m_nextItemObj;
        }else{
            //关闭提示框
            SCR_GuideMgr.DestroyGuideMark();

			if (m_bIsClick && m_bIsUnLocked)
			{
                //连续点击处理
                if (m_fOldStartTime != 0 && Time.realtimeSinceStartup - m_fOldStartTime < m_fClickInterval)
                {
                    return;
                }
                m_bIsClick = false;
                m_fOldStartTime = Time.realtimeSinceStartup;


				if (m_pressItemObj == null)
				{
					return;
				}

				string sIndex = m_pressItemObj.name;
				// The star count captured here is what Buy compares the cost against.
				m_uStarCount = SCR_AccountDataMgr.f_uAccountStarCount;
				I_Unity2Dll.CheckBuyItem(sIndex);
			}
        }
	}

	public void SetValue(GameObject curObj, GameObject nextObj)
	{
		m_itemObj = curObj;
		m_nextItemObj = nextObj;
	}

	//设置按钮是否可用
	public void SetBtnState(bool bIsUnLocked)
	{
		m_bIsUnLocked = bIsUnLocked;
		m_self.GetComponent<UIButton>().isEnabled = m_bIsUnLocked;
	}

	//成功购买之后执行
	public void UpdateItem()
	{
		m_pressItemObj.GetComponent<SCR_Item> ().SetIsEnabled(true);
		// ItemNext returns the current item itself when no later row has an item, so the successor
		// is unlocked only when it is a different object.
		if (m_pressNextItemObj != null && m_pressNextItemObj != m_pressItemObj) 
		{
			m_pressNextItemObj.GetComponent<SCR_Item> ().f_bIsUnLocked = true;
			m_pressNextItemObj.GetComponent<SCR_Item> ().SetIsEnabled (false);
		}
        PlayAni();

        FreeLock();
	}

    //播放升级动画
    void PlayAni()
    {
        //播放成功提示动画
        SCR_BuySuccesdWnd tBuySuccesdWnd = _successPanel.GetComponent<SCR_BuySuccesdWnd>();
        tBuySuccesdWnd.f_sTechIndex = m_pressItemObj.name;
        tBuySuccesdWnd.Init();

        if(m_pressNextItemObj != null)
        {
            m_pressItemObj.GetComponent<Animation>().Play();
        }
    }

	//解锁被锁定的item
	private void FreeLock()
	{
		string sOpenTerm = I_Unity2Dll.GetItemOpenTerm (m_pressItemObj.name);
		if (sOpenTerm == "默认开启" || sOpenTerm == "无")
		{
			return;
		}
		// Drops the first and last characters, splits on commas and skips the last piece:
		// "[2_0,3_1,]" leads to visits of 2_0 and 3_1 only.
		sOpenTerm = sOpenTerm.Substring (1, sOpenTerm.Length - 2);
		string[] sData = sOpenTerm.Split (',');
		for (int i = 0; i < sData.Length - 1; ++i)
		{
			GameObject itemObj = m_scrShopMgr.GetObjByName (sData[i]);
			SCR_Item tSCR_Item = itemObj.GetComponent<SCR_Item> ();
            // The number after the underscore, e.g. 3 for "2_3", is the key checked in
            // f_dicRowitem; items whose key is already present are left as they are.
            int itemRow = int.Parse(itemObj.name.Split('_')[1]);
            //如果是激活状态，并且是未解锁才解锁
            if (m_pressItemObj.GetComponent<SCR_Item>().f_bIsEnabled &&
                !SCR_AccountDataMgr.f_dicRowitem.ContainsKey(itemRow))
            {
                tSCR_Item.f_bIsUnLocked = true;
                tSCR_Item.SetIsEnabled(false);
            }
           
		}
	}

	
	//购买
	public void Buy(bool bIsbuy)
	{
		// The lock is released first, so every outcome, including the already-bought one, allows
		// the next click.
		m_bIsClick = true;
		if (bIsbuy)
		{
			Debug.Log("已经购买过了");
			return;
		}

		string sIndex = m_pressItemObj.name;
		string sType = I_Unity2Dll.GetItemType (sIndex);
		int uConsume = I_Unity2Dll.GetItemConsume (sIndex);
		// E.g. a cost of 5 with 3 stars captured opens the prompt; a cost of 3 goes ahead.
		if (uConsume > m_uStarCount)//消耗的星星大于拥有的
		{
			Transform uiRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
			GameObject tGameObj = CSPrefabMgr.CreateGameObject("PromptWnd");
			tGameObj.transform.parent = uiRoot;
			tGameObj.transform.localPosition = Vector3.zero;
			tGameObj.transform.localScale = Vector3.one;
			foreach (Transform child in tGameObj.transform)
			{
				if (child.name == "content")
				{
					child.GetComponent<UILabel>().text = I_StaticTextCfg.GetStaticText(10010);
				}
			}
		}
		else
		{
			I_Unity2Dll.PlaySound("星星商店购买成功");
			I_Unity2Dll.UpdateUserPower(uConsume, m_pressNextItemObj.name, sIndex , sType);
		}
		
	}

    //断开连接时，去掉点击限制
    public void ShopDisConnectionClear()
    {
        m_bIsClick = true;
    }
}
