/*
 * Detail panel for one bag item. SCR_BagListItem calls ShowBagItem, which fills the labels from
 * the item config, creates the shared icon object once, and enables Use and Sell according to the
 * item type and price. Use hides the panel and either opens the hero experience window or consumes
 * a stamina item and shows a short popup. Sell passes the stored name, count and price to the sell
 * panel. A flag set by Use stays true until BoolBag clears it.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Common.Icon;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Framework;

public class SCR_BagItemShow : MonoBehaviour
{
    public UILabel _ItemName;
    public UILabel _ItemNum;
    public UILabel _ItemDesc;
    public UILabel _ItemSellPrice;
    public GameObject _useBtn;
    public GameObject _sellBtn;
    public SCR_BagItemSell _scrItemSell;
    public GameObject _goCommonBaseItemParent;
    /// <summary>
    /// Button components cached in Awake. The Use sprite also supplies the position and size for
    /// the guide frame.
    /// </summary>
    private UISprite m_spriteUseBtn;
    private UIButton m_buttonUseBtn;
    private UISprite m_spriteSellBtn;
    private UIButton m_buttonSellBtn;    
    private string m_sItemName;
    private string m_sItemIcon;
    /// <summary>
    /// Count and price from the last ShowBagItem, forwarded to the sell panel on Sell.
    /// </summary>
    private int m_uItemSellCount;

    private int m_uItemSellPrice;
    /// <summary>
    /// True from a Use click until BoolBag resets it; exposed as f_BagItem.
    /// </summary>
    private bool m_bBagItem;

    private GameObject m_commonBaseItem;
    private static SCR_BagItemShow ms_instance;
    public static SCR_BagItemShow f_instance 
    {
        get
        {
            return ms_instance;
        }
    }
    
    public string f_sItemName
    {
        get
        {
            return m_sItemName;
        }
    }
    
    public bool f_BagItem
    {
        get
        {
            return m_bBagItem;
        }
    }   

	// Use this for initialization
	void Awake () 
    {
        // Each new instance replaces the singleton that SCR_BagListItem calls into.
        ms_instance = this;
        m_spriteUseBtn = _useBtn.GetComponent<UISprite>();
        m_buttonUseBtn = _useBtn.GetComponent<UIButton>();
        m_spriteSellBtn = _sellBtn.GetComponent<UISprite>();
        m_buttonSellBtn = _sellBtn.GetComponent<UIButton>();
	}
    // Use this for initialization
    void Start()
    {
        // The flag starts false each time the panel starts.
        BoolBag();
        UIEventListener.Get(_useBtn).onClick = UseBtn;
        UIEventListener.Get(_sellBtn).onClick = SellBtn;
    }

    void SellBtn(GameObject go)
    {
        _scrItemSell.InitSellInfo(m_sItemName, m_uItemSellCount, m_uItemSellPrice); 
    }

    void UseBtn(GameObject go)
    {
        m_bBagItem = true;
        this.gameObject.SetActive(false);
        // Only the types "经验" and "体力" do anything further. Any other type leaves the panel hidden
        // with the flag set.
        string type = GameLogic.Framework.I_Unity2Dll.GetItemPropertyType(m_sItemName);
        switch (type)
        {
            case "经验":
                {
                    ShowHeroAddExpWnd();
                }
                break;
            case "体力":
                {
                    GameLogic.Framework.I_Unity2Dll.UsePhysicalItem(m_sItemName);                    
                    ShowItem( m_sItemName);
                }
                break;
        }
    }

    /// <summary>
    /// 显示 给英雄加经验 框
    /// </summary>
    void ShowHeroAddExpWnd()
    {
        GameObject go = CSPrefabMgr.CreateGameObject("HeroAddExpWnd");
        // The window is parented under the object tagged "UIRoot", so one must exist.
        go.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        SCR_HeroAddExpMgr scrHEMgr = go.GetComponent<SCR_HeroAddExpMgr>();
        scrHEMgr.ShowItemName(true,true);
        GameLogic.Framework.I_Unity2Dll.ShowAddExpHeroList();                        
    }

    public void BoolBag()
    {
        m_bBagItem = false;
    }
   
    public void ShowItem(string sItemName)
    {
        // The value is looked up for m_sItemName, the item last shown, and displayed as "体力+"
        // followed by that value. The popup is removed after 1.5 s.
        int uPhysicalValue = GameLogic.Framework.I_Unity2Dll.GetItemPropertyValue(m_sItemName);

        GameObject goPowerPromote = GameLogic.Common.CSPrefabMgr.CreateGameObject("PowerPromote");
        goPowerPromote.transform.parent = SCR_BagWnd.f_instance.transform;
        goPowerPromote.transform.localPosition = Vector3.zero;
        goPowerPromote.transform.localScale = Vector3.one;
        goPowerPromote.GetComponentInChildren<UILabel>().text = "体力+" + uPhysicalValue;
        goPowerPromote.GetComponentInChildren<UISprite>().spriteName = m_sItemIcon;
        Destroy(goPowerPromote, 1.5f);
    }

    /// <summary>
    /// 显示背包物品详细
    /// </summary>
    /// <param name="sItemName"></param>
    /// <param name="uItemNum"></param>
    public void ShowBagItem(string sItemName, int uItemNum, int uItemType)
    {
        float fScale = GameLogic.Config.CSBaseScaleValueCfg.GetData("背包物品详细").f_fItemScale;

        Transform parent = _goCommonBaseItemParent.transform;
        // The icon object is created once per panel and re-initialised for each item shown.
        if (m_commonBaseItem == null)
        {
            m_commonBaseItem = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, fScale);
        }
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItem, sItemName, false, true);

        CSBaseItemCfg itemInfo = CSBaseItemCfg.GetData(sItemName);
        m_uItemSellCount = uItemNum;
        m_uItemSellPrice = itemInfo.f_uPrice;
        m_sItemName = sItemName;
        m_sItemIcon = CSBaseItemCfg.GetData(sItemName).f_sColorIconId;
        _ItemName.text = itemInfo.f_sDisPlayName;
        _ItemDesc.text = itemInfo.f_sItemDes;
        _ItemNum.text = uItemNum.ToString();
        // A price of -1 marks an item that cannot be sold: the label shows 0 and Sell is disabled.
        _ItemSellPrice.text = m_uItemSellPrice == -1 ? "0" : m_uItemSellPrice.ToString();
        // Use is enabled only when the type equals the usable item type.
        m_buttonUseBtn.isEnabled = uItemType == (uint)CSBagEnum.ItemType.TagEnumUsingable ? true : false;
        m_buttonSellBtn.isEnabled = m_uItemSellPrice == -1 ? false : true;

        this.gameObject.SetActive(true);
        // During "英雄升级", the guide frame moves to the Use button.
        if (SCR_GuideMgr.m_sCurGuide == "英雄升级")
        {
            SCR_GuideMgr.DestroyGuideMark();
            Vector3 MixMatBtnPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(m_spriteUseBtn.transform.position);
            CSWireFrame.CreateWireFrame(MixMatBtnPos, m_spriteUseBtn.width, m_spriteUseBtn.height, CSWireFrame.TipPos.Left, "使用食物虾米",
                                    false, true, true, false);
        }

    }
}
