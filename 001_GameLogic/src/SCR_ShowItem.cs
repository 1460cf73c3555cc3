/*
 * Builds the shop's tech grid and plays its row-by-row entrance animation. Start reads the first-
 * and last-row item indexes from I_Unity2Dll, the row count from SCR_ShopMgr and the column count
 * from the UIGrid. It then loads the item prefab through SCR_ResourcesLoad. The load callback
 * creates one item for each row and column, named "row_col", and sets each item's buy and lock
 * state from I_Unity2Dll and the saved account data. It registers every item with the shop manager
 * and then runs InitDefaultValue, InitState and InitLinkPos. Update plays row 0, and PlayShowAni
 * plays rows 1 to 3.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Load;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;

public class SCR_ShowItem : MonoBehaviour 
{
    public GameObject _goShopWnd;

    public GameObject _itemDescObj;

    public GameObject _startNum;

    public List<GameObject> _link;

    /// <summary>
    /// The row and column counts are static so other scripts can read them through f_uRow and
    /// f_uCol; Start sets both.
    /// </summary>
    private static int m_uRow = 0;

    private static int m_uCol;

    /// <summary>
    /// Set in Awake, so the last SCR_ShowItem to wake is the one returned.
    /// </summary>
    private static SCR_ShowItem ms_instance;

    private SCR_ShopMgr m_scrShopMgr; //商店的管理，用来调用那里的一些方法

    private List<string> m_firstRowIndexList; //存储首层控件的序号

    private List<string> m_lastRowIndexList;//存储末端控件的序号

    private bool m_bIsPlayAni;
    
    /// <summary>
    /// Keys 0 to 3 hold the items of the first four grid rows.
    /// </summary>
    private Dictionary<int, List<GameObject>> m_dicPlayAni; //每层控件，为实现播放动画效果

    /// <summary>
    /// The row whose animation is playing now.
    /// </summary>
    private int m_uPlayOrder;

    public static int f_uRow
    {
        get {return m_uRow;}
    }

    public static int f_uCol
    {
        get { return m_uCol; }
    }

    public static SCR_ShowItem f_instance
    {
        get { return ms_instance; }
    }

    void Awake()
    {
        ms_instance = this;
    }
	/// <summary>
	/// 初始化一些状态
	/// </summary>
	public void Init()
	{
        // Restarts the entrance animation from row 0 when the window is initialised again.
        m_uPlayOrder = 0;
        // The parent must have a UIScrollView, or this line throws.
        UIScrollView itemGrid = gameObject.transform.parent.GetComponent<UIScrollView>();
        itemGrid.ResetPosition();
        // Replays the animation only if all four animated rows were recorded.
        if (m_dicPlayAni != null && m_dicPlayAni.Count == 4)
        {
            m_bIsPlayAni = true;
        }
        if (m_scrShopMgr != null)
        {
            m_scrShopMgr.ClearRightDesc();
            m_scrShopMgr.f_showItemPicture.GetComponent<UISprite>().spriteName = "透明贴图";
            m_scrShopMgr.ClearSelected();
        }
	}

    void Update()
    {
        if (m_bIsPlayAni)
        {
            // The flag is cleared at once, so each request starts the sequence only once.
            m_bIsPlayAni = false;
            if (m_dicPlayAni.ContainsKey(m_uPlayOrder))
            {
                float fAniTime = 0.1f;
                for (int i = 0; i < m_dicPlayAni[m_uPlayOrder].Count; i++)
                {
                    Animation scrAni = m_dicPlayAni[m_uPlayOrder][i].GetComponent<Animation>();
                    if (scrAni != null)
                    {
                        scrAni.Play("HeroAdvNeedEquipBirth");
                        // fAniTime ends as the clip length of the last item in the row that has an
                        // Animation, or stays 0.1 if none has one.
                        fAniTime = scrAni["HeroAdvNeedEquipBirth"].length;
                    }
                }
                // For a 1.5-second clip, the remaining rows start 0.1 seconds apart.
                InvokeRepeating("PlayShowAni", fAniTime / 15, fAniTime / 15);
            }
        }
    }

    void PlayShowAni()
    {
        // The row number is raised before playing, so this plays rows 1, 2 and 3, and the fourth
        // call cancels the repeat.
        m_uPlayOrder++;
        if (m_uPlayOrder < 4)
        {
            for (int i = 0; i < m_dicPlayAni[m_uPlayOrder].Count; i++)
            {
                Animation scrAni = m_dicPlayAni[m_uPlayOrder][i].GetComponent<Animation>();
                if (scrAni != null)
                {
                    scrAni.Play("HeroAdvNeedEquipBirth");
                }
            }
        }
        else
        {
            CancelInvoke("PlayShowAni");
        }
    }

    void Start()
    {
        m_firstRowIndexList = new List<string>();
        //获取首层控件的序号
        m_firstRowIndexList = I_Unity2Dll.GetFirstRowIndexList();
        m_lastRowIndexList = new List<string>();
        //获取末端层控件的序号
        m_lastRowIndexList = I_Unity2Dll.GetLastRowIndexList();
        //获取商店管理脚本
        m_scrShopMgr = _goShopWnd.GetComponent<SCR_ShopMgr>();
        // m_uRow and m_uCol must be set before InitShopWnd, because the load callback loops over
        // them.
        m_uRow = m_scrShopMgr.f_uRow;
        //获取商店界面技能排列的列数
        m_uCol = gameObject.GetComponent<UIGrid>().maxPerLine;
        m_dicPlayAni = new Dictionary<int, List<GameObject>>();
        //初始化商店界面
        InitShopWnd();
        if (CSBattleMgr.f_instance.f_bUseTechGM)
        {
            // The flag is cleared so the show-all request applies only to this Start.
            CSBattleMgr.f_instance.f_bUseTechGM = false;
            SCR_ShopMgr.f_instance.SetAllItemShow();
        }
    }

    public void CreateTechWireFrame()
    {
        UISprite itemSprite = transform.GetChild(0).GetComponent<UISprite>();
        // Converts the sprite position into UIRoot local space, so an object tagged "UIRoot" must
        // exist.
        UIRoot scrRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
        CSWireFrame.CreateWireFrame(
            scrRoot.transform.InverseTransformPoint(itemSprite.transform.position),
            itemSprite.width,
            itemSprite.height,
            CSWireFrame.TipPos.Right, "点击", false, true, true, false);
    }

	/// <summary>
	/// 加载商店界面
	/// </summary>
	private void InitShopWnd()
	{
        //使用回调
        SCR_ResourcesLoad.ResourcesLoadCallback loadCallback =
        delegate(Object obje)
        {
            for (int i = 0; i < m_uRow; i++)
            {
                List<GameObject> goPlayAniList = new List<GameObject>();
                for (int j = 0; j < m_uCol; j++)
                {
                    GameObject technologyItem = Instantiate(obje) as GameObject;
                    technologyItem.transform.parent = gameObject.transform;
                    technologyItem.transform.localScale = new Vector3(1, 1, 1);
                    technologyItem.transform.localPosition = Vector3.zero;
                    // The "row_col" name, for example "2_1", is the key for every I_Unity2Dll
                    // lookup and for GetObjByName.
                    technologyItem.transform.name = i + "_" + j;
                    //使商店界面成栅格状
                    gameObject.GetComponent<UIGrid>().repositionNow = true;
                    goPlayAniList.Add(technologyItem);
                    // Slots with no configured item are deactivated but still added to f_itemList,
                    // so the list keeps the grid order.
                    if (I_Unity2Dll.IsHaveItem(technologyItem.transform.name))
                    {
                        SCR_Item scItem = technologyItem.GetComponent<SCR_Item>();
                        scItem.f_sTechIndex = technologyItem.transform.name;
                        scItem.f_sBoughtSprite = I_Unity2Dll.RetShopNormalSprite(technologyItem.transform.name);
                        scItem.f_sUnlockSprite = I_Unity2Dll.RetShopDisabledSprite(technologyItem.transform.name);
                        scItem.f_sNormalBg = I_Unity2Dll.GetItemNormalBg(technologyItem.transform.name);
                        scItem.f_sDisableBg = I_Unity2Dll.GetItemDisableBg(technologyItem.transform.name);
                        scItem.f_showItemWnd = gameObject;
                        scItem.SetIsEnabled(false);

                        DefaultSelected();
                        string itemOpenTerm = I_Unity2Dll.GetItemOpenTerm(technologyItem.name);

                        // With no saved data, only first-row items whose open term is "默认开启"
                        // become unlockable.
                        if (SCR_AccountDataMgr.f_dicRowitem == null)
                        {
                            if (IsFirstRow(technologyItem.transform.name) && itemOpenTerm == "默认开启")
                            {
                                scItem.f_bIsUnLocked = true;
                                scItem.SetIsEnabled(false);
                            }
                        }
                        else if (SCR_AccountDataMgr.f_dicRowitem.ContainsKey(j))
                        {
                            int uMaxRowOrder = SCR_AccountDataMgr.f_dicRowitem[j];
                            //找到开启所需的数目
                            int uUnLockNum = I_Unity2Dll.GetFollowCountUnLock(technologyItem.transform.name);
                            //可以购买
                            if (i <= uMaxRowOrder)
                            {
                                scItem.SetIsEnabled(true);
                            }
                            //可以解锁
                            else if (i == uMaxRowOrder + 1 + uUnLockNum)
                            {
                                scItem.f_bIsUnLocked = true;
                                scItem.SetIsEnabled(false);
                            }
                            //锁定

                        }
                        else
                        {
                            // A column with no saved entry makes any "默认开启" item unlockable,
                            // whatever its row.
                            if (itemOpenTerm == "默认开启")
                            {
                                scItem.f_bIsUnLocked = true;
                                scItem.SetIsEnabled(false);
                            }
                        }
                    }
                    else
                    {
                        technologyItem.SetActive(false);
                    }
                    
                    m_scrShopMgr.f_itemList.Add(technologyItem);
                }
                // Only the first four rows are kept for the animation, and finishing row 3
                // requests it, so a grid with fewer rows plays none.
                if (i < 4)
                {
                    m_dicPlayAni.Add(i, goPlayAniList);
                }
                if (i == 3)
                {
                    m_bIsPlayAni = true;
                }
            }
            // These steps run only after every item exists and is in f_itemList.
            InitDefaultValue();
            InitState();
            InitLinkPos();
        };
        
        //传过去的dadta要和回调函数中的obj相对应
        SCR_ResourcesLoad.ResourcesLoad(loadCallback, "Prefabs/Gui/Shop/PRE_Item", typeof(GameObject));
        return;
	}

    /// <summary>
    /// 初始化默认设置
    /// </summary>
    private void InitDefaultValue()
    {
        // Selects the first-row item with the smallest row number, then resets the detail panel,
        // shows the star count and fills the buy button for that item.
        string sSelectedIndex = DefaultSelected();
        m_scrShopMgr.ClearRightDesc();
        _startNum.GetComponent<UILabel>().text = SCR_AccountDataMgr.f_uAccountStarCount.ToString();
        m_scrShopMgr.f_showItemPicture.GetComponent<UISprite>().spriteName = "透明贴图";
        GameObject descObj = m_scrShopMgr.ItemNext(sSelectedIndex);
        SCR_BuyBtn.f_instance.SetValue(m_scrShopMgr.GetObjByName(sSelectedIndex), descObj);
    }
	
    private void InitState()
    {
        for (int i = 0; i < m_scrShopMgr.f_itemList.Count; i++)
        {
            GameObject goItem = m_scrShopMgr.f_itemList[i];
            if (goItem.activeSelf)
            {
                string openTerm = I_Unity2Dll.GetItemOpenTerm(goItem.name);
                if (openTerm != "默认开启" && openTerm != "无")
                {
                    SCR_Item scItem = goItem.GetComponent<SCR_Item>();
                    // Drops the first and last characters and splits on commas; the loop handles
                    // every piece but the last, so "(a,b,c)" handles a and b.
                    openTerm = openTerm.Substring(1, openTerm.Length - 2);
                    string[] strArray = openTerm.Split(',');
                    for (int j = 0; j < strArray.Length - 1; j++)
                    {
                        GameObject goNextItem = m_scrShopMgr.GetObjByName(strArray[j]);
                        SCR_Item scNextItem = goNextItem.GetComponent<SCR_Item>();
                        // Takes the second part of the "row_col" name, which is the column index,
                        // to look up f_dicRowitem.
                        int uRowOrder = int.Parse(goNextItem.name.Split('_')[1]);
                        // A listed item becomes unlockable only when the current item is enabled
                        // and the listed item's column has no saved entry.
                        if (scItem.f_bIsEnabled && !SCR_AccountDataMgr.f_dicRowitem.ContainsKey(uRowOrder))
                        {
                            scNextItem.f_bIsUnLocked = true;
                            scNextItem.SetIsEnabled(false);
                        }
                    }
                }
            }
        }
    }

    private void InitLinkPos()
    {
        float cellHeight = gameObject.GetComponent<UIGrid>().cellHeight;
        float cellWidth = gameObject.GetComponent<UIGrid>().cellWidth;
        Vector3 posFirstBegin = gameObject.transform.localPosition;
        for (int i = 0; i < _link.Count; i++)
        {
            // Link i pairs the i-th first-row index with the i-th last-row index, so _link must
            // not be longer than either list.
            string[] firstStrArray = m_firstRowIndexList[i].Split('_');
            string[] lastStrArray = m_lastRowIndexList[i].Split('_');
            Vector3 firstPos = new Vector3(
                posFirstBegin.x + int.Parse(firstStrArray[1]) * cellWidth - cellWidth / 2, 
                posFirstBegin.y - int.Parse(firstStrArray[0]) * cellHeight, 
                0);
            Vector3 lastPos = new Vector3(
                posFirstBegin.x + int.Parse(lastStrArray[1]) * cellWidth - cellWidth / 2, 
                posFirstBegin.y - int.Parse(lastStrArray[0]) * cellHeight,
                0);
            // If the first index is in row 0 and the last in row 3, with a cellHeight of 100, the
            // height is 300.
            float fHeight = Mathf.Abs(lastPos.y - firstPos.y);
            // The x position steps by link number, not by the column in the index.
            float fX = gameObject.transform.localPosition.x + cellWidth * i;
            // lastPos is the lower end, so adding half the height centres the sprite between the
            // two ends.
            float fY = (fHeight / 2) + lastPos.y;
            _link[i].GetComponent<UISprite>().height = (int)fHeight;
            _link[i].transform.localPosition = new Vector3(fX, fY, 0);
        }
    }

    /// <summary>
    /// 更新金钱
    /// </summary>
    public void ShowStarCount(int uAccountStarCount)
    {
        _startNum.GetComponent<UILabel>().text = uAccountStarCount.ToString();
    }

    /// <summary>
    /// 判断是不是第一层技能的名字
    /// </summary>
    /// <param name="sIndex">用来判断的技能名字</param>
    /// <returns></returns>
    private bool IsFirstRow(string sIndex)
    {
        for (int i = 0; i < m_firstRowIndexList.Count; i++)
        {
            // Needs an exact string match on the "row_col" name.
            if (m_firstRowIndexList[i] == sIndex)
            {
                return true;
            }
        }
        return false;
    }

    private string DefaultSelected()
    {
        string sSelectedIndex = "";
        // Row numbers of 100 or more never replace the start value, so if every row is that high,
        // index 0 is chosen.
        int uTop = 100;
        int uIndex = 0;
        for (int i = 0; i < m_firstRowIndexList.Count; i++)
        {
            int uRowNumber = int.Parse(m_firstRowIndexList[i].Split('_')[0]);
            // Because the comparison is strict, ties keep the earlier entry; ["2_0","0_3","1_1"]
            // yields "0_3".
            if (uRowNumber < uTop)
            {
                uTop = uRowNumber;
                uIndex = i;
            }
        }
        // An empty list makes this index out of range.
        sSelectedIndex = m_firstRowIndexList[uIndex];
        return sSelectedIndex;
    }

    public void CancelInvokeAni()
    {
        // Stops the repeating row animation that Update started.
        CancelInvoke("PlayShowAni");
    }
}
