/*
 * Runs the hero experience-feeding panel: a row of consumable item slots and a scrolling list of
 * hero experience bars. ShowItemName fills the slots from config and bag counts, and
 * HeroAddExpItemNow moves the selection. Two SCR_Dll2Unity events drive the rest:
 * ShowAddExpHeroList rebuilds and orders the hero rows, and UpDateHeroExp records how many
 * level-ups to animate and the final bar fill. Update then animates whichever row has been
 * assigned through f_scrHeroAddExp. DoExit restores the screen the panel was opened from and
 * destroys the panel, and OnDestroy removes both event subscriptions.
 */
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Scene;
using UnityEngine;


public class SCR_HeroAddExpMgr : MonoBehaviour {
	//单例实体
	private static SCR_HeroAddExpMgr ms_instance = null;
	//退出按钮 
	public GameObject _goExitBtn = null;
	//英雄经验部分的滚动条
	public GameObject _goScrollPanel = null;
	//道具显示的界面
	public GameObject _goItemIndexPandel = null;
    /// <summary>
    /// The grid that holds the item slots built by ShowItemName.
    /// </summary>
    public UIGrid _Itemgrid = null;
	//升级滚动条管理类
	public SCR_HeroAddExp m_scrHeroAddExp = null;
	//使用道具吃进滚动条为true
    public bool m_bUseItems = false;
	//道具的数量
    public int m_uUseItemNum = 0;
    //记录物品名的列表
    private List<string> m_lstItemName = new List<string>();
    /// <summary>
    /// Maps an item name to its slot's count label object.
    /// </summary>
    public Dictionary<string, GameObject> BagItemNum = new Dictionary<string, GameObject>();
    /// <summary>
    /// Maps an item name to its whole slot object.
    /// </summary>
    public Dictionary<string, GameObject> BagItemAge = new Dictionary<string, GameObject>();
    //记钯物品数量的列表
    private List<int> m_lstItemCount = new List<int>();
    //记录英雄的滚动条的列表
    private List<GameObject> m_lstAddExpHero= new List<GameObject>();
    //记录使用物品数量的列表
    private List<GameObject> m_lstItemNum = new List<GameObject>();
    //记录背包里每个道具的列表
    private List<GameObject> m_lstBagItem = new List<GameObject>();
	//升级标签的GameObject 
	private GameObject m_goLevelUp = null;
	//每次使用1个道具填满经验条的填充量
	private int m_uFillNum = -1;
    /// <summary>
    /// Highlight sprites for the item slots; the array is sized 4 in Awake, and HeroAddExpItemNow
    /// always walks exactly 4 entries.
    /// </summary>
    UISprite[] m_uSpriteName;
    // ScrollView
    UIScrollView m_scroll;
    // grid
    UIGrid m_grid;
    /// <summary>
    /// Maps a slot index to the item name shown in that slot.
    /// </summary>
    private Dictionary<int, string> BagItSpriteName = new Dictionary<int, string>();
    //当前要使用的物品名字
    string m_sItemName = null;
    //记录进度条增加量
    private float m_fPercent = 0;
    //记录物品名称的x轴
    private float m_fPosX = 0;
    /// <summary>
    /// Running counter used as the key for each consumable found; it starts at -1 so the first key
    /// is 0.
    /// </summary>
    private float m_fInDex = 0;

    /// <summary>
    /// Name of the hero the eating guide points at, read from config when the component is created.
    /// </summary>
    string EatGuideName = CSMainLineStrValueCfg.GetData("吃药膏指引").SContent;

    /// <summary>
    /// Static map from a hero's display rank to its index in the incoming lists.
    /// </summary>
    private static Dictionary<int, int> m_dicHeroCount = new Dictionary<int, int>();
    /// <summary>
    /// Static row index of the guide hero; it keeps its old value when no hero in a new list
    /// matches the name.
    /// </summary>
    private static int m_uEatGuideIndex = 0;
    /// <summary>
    /// Scratch counters for the ranking in ShowAddExpHeroList: higher level, same level with higher
    /// stage, tie on star, and their sum.
    /// </summary>
    private int ulstCounta = 0;
    private int ulstCountb = 0;
    private int ulstCountc = 0;
    private int ulstCountd = 0;
    /// <summary>
    /// Set by UpDateHeroExp when the hero hits its level cap, and consumed by Update when the bar
    /// animation ends.
    /// </summary>
    private bool m_bExpBarMax = false;

    //判断是不是从背包界面打开的
    bool m_bOpenFromBag = false;
    bool m_bFromMainline = false;
    /// <summary>
    /// Becomes true once the guide frame over the guide hero has been shown.
    /// </summary>
    bool m_bGuideUseItem = false;

    void Awake()
    {
        ms_instance = this;
		m_bExpBarMax = false;
        // Both handlers must be removed in OnDestroy, because the events are static and would
        // otherwise still call into a destroyed panel.
        SCR_Dll2Unity.ShowAddExpHeroListEvent+=new SCR_Dll2Unity.ShowAddExpHeroListDelegate(ShowAddExpHeroList);
		SCR_Dll2Unity.UpDateHeroExpEvent+=new SCR_Dll2Unity.UpDateHeroExpDelegate(UpDateHeroExp);
        m_uSpriteName=new UISprite[4];
        m_scroll = _goScrollPanel.GetComponent<UIScrollView>();
        // Hero rows go into the grid inside the scroll panel, not into _Itemgrid.
        m_grid = _goScrollPanel.GetComponentInChildren<UIGrid>();
        m_bUseItems = false;
    }

	void Start () {
		UIEventListener.Get(_goExitBtn).onClick = DoExit;
	}

    //检测所选的物品
    public void HeroAddExpItemNow(int uCoundIndex) {
        // uCoundIndex must be a slot index added by ShowItemName; any other value throws
        // KeyNotFoundException.
        m_sItemName = BagItSpriteName[uCoundIndex];

        // The chosen slot gets the selected frame and the other three get a transparent sprite.
        for (int i = 0; i < 4;i++ )
        {
            if (i == uCoundIndex)
            {
                m_uSpriteName[i].spriteName = "食物底框_选中";
            }
            if (i != uCoundIndex) 
            {
                m_uSpriteName[i].spriteName = "透明贴图";
            }
        }   
    }

    //显示英雄升级界面的物品名
    public void ShowItemName(bool bFromBag = true, bool bFromMainline = true)
    {
        m_bOpenFromBag = bFromBag;
        m_bFromMainline = bFromMainline;
        m_lstItemName.Clear();
        m_lstItemCount.Clear();
        m_lstItemNum.Clear();
        m_lstBagItem.Clear();
        BagItSpriteName.Clear();
        BagItemAge.Clear();
        // Keys run 0, 1, 2… over consumables only, in config order, so the loop below can index
        // them directly.
        Dictionary<int, string> dicItemOfLevel = new Dictionary<int, string>();
        List<string> lstItem = CSBaseItemCfg.GetAllItem();
        m_fInDex = -1;

        for (int i = 0; i < lstItem.Count; i++)
        {
            if (CSBaseItemCfg.GetData(lstItem[i]).f_uItemType == (int)EBagItemType.e_Consumables)
            {
                m_fInDex++;
                dicItemOfLevel.Add((int)m_fInDex, lstItem[i]);
            }
        }

        if (dicItemOfLevel != null)
        {
            // x starts at -550 and rises by 150 before each placement, so slots sit at -400, -250,
            // -100… until the grid repositions them.
            m_fPosX = -550;
            for (int i = 0; i < dicItemOfLevel.Count; i++)
            {
                string sItemName = dicItemOfLevel[i];
                m_lstItemName.Add(sItemName);

                //记录每个物品的数量
                int uItemCount = CSInitHeroData.GetBagItemCount(sItemName);
                m_lstItemCount.Add(uItemCount);

                GameObject BagItem = null;
                BagItem = CSPrefabMgr.CreateGameObject("BagItemName");
                BagItem.transform.parent = _Itemgrid.transform;
                BagItem.transform.localScale = new Vector3(1f, 1f, 1f);

                m_fPosX = m_fPosX + 150;
                BagItem.transform.localPosition = new Vector3(m_fPosX, 200, 0);
                
                // The slot index goes straight into the four-element highlight array.
                m_uSpriteName[i] = BagItem.GetComponent<UISprite>();
                // The first slot starts highlighted, to match m_sItemName being set to the first
                // item below.
                if (i == 0)
                {
                    m_uSpriteName[i].spriteName = "食物底框_选中";
                }

                // Expects the slot prefab's children in order: 1 icon, 2 count label, 3 level
                // label.
                GameObject gGameObject = BagItem.transform.GetChild(1).gameObject;             //道具图片
                GameObject uItemNum = BagItem.transform.GetChild(2).gameObject;                 //道具数量
                GameObject uItemLevel = BagItem.transform.GetChild(3).gameObject;              //道具等级
                m_lstItemNum.Add(uItemNum);             //把道具的数量存起来
                UILabel itemNum = uItemNum.GetComponent<UILabel>();
                itemNum.text = uItemCount.ToString();

                UISprite m_itemSprite = gGameObject.GetComponent<UISprite>();
                UILabel ItemLevel = uItemLevel.GetComponent<UILabel>();
                // The hidden level label stores the slot index as text.
                ItemLevel.text = i.ToString();
                uItemLevel.SetActive(false);
                m_itemSprite.spriteName = CSBaseItemCfg.GetData(sItemName).f_sColorIconId;
                m_lstBagItem.Add(BagItem);

                BagItSpriteName.Add(i, sItemName);
                BagItemNum.Add(sItemName, uItemNum);
                BagItemAge.Add(sItemName, BagItem);
            }
            _Itemgrid.repositionNow = true;
            // With no consumables in config, the list is empty and this index throws.
            m_sItemName = m_lstItemName[0];
        }
        if (dicItemOfLevel == null)
        {
            m_sItemName = "肉块";
        }
    }

    private void DoExit(GameObject go)
    {

        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        CSHeroMain.RetCanEquip();
        // Opened from the bag, closing only refreshes the bag list; otherwise the hero main
        // screen, its model, the spot view and the mainline menu are restored.
        if (m_bOpenFromBag)
        {
            if (SCR_BagContentMgr.f_instance != null)
            {
                SCR_BagContentMgr.f_instance.UpdateItemShowList();
            }
        }
        else {
            if (!m_bFromMainline)
            {
                // The level-select scene is reloaded only when the panel was not opened from the
                // main line.
                CSLoadSceneUIRoot.LoadSceneUIRoot("selectLevelScene");
            }
            SCR_HeroMainMgr.f_instance.gameObject.SetActive(true);
            SCR_HeroMainMgr.f_instance.f_bIsRefresh = true;
            SCR_HeroMainMgr.f_instance.SetBagItemBtn();
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
            GameLogic.Framework.I_Unity2Dll.GetHeroMainData(SCR_HeroMainMgr.f_instance.f_sHeroName);
            SCR_ShowSpot.ms_goShowSpot.SetActive(true);
            CSSceneMgr.ShowMainCity(false);
            if (SCR_MainLineRoot.f_instance)
            {
                SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
            }
        }

        // During this guide step, closing the panel moves the guide on to the equipment frame on
        // the hero screen.
        if (SCR_GuideMgr.m_sCurGuide == "升级穿装备")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_HeroMainMgr.f_instance.CreateEquipeWireFrame();
        }

        Destroy(gameObject);
    }

    //在界面显示英雄信息
    private void ShowAddExpHeroList(List<string> lstHeroName,List<string>lstHeroImg,List<string>lstHeroQuality,List<int>lstHeroLevel,List<int>lstHeroStarLevel,List<float>lstHeroCurExp,List<float>lstHeroMaxExp, List<int> lstHeroStage)
    {
        // -1 stops any bar animation still running in Update.
        m_uFillNum = -1;

        for (int i = 0; i < m_lstAddExpHero.Count;i++ )
        {
            Destroy(m_lstAddExpHero[i]);
        }
        m_lstAddExpHero.Clear();
        m_dicHeroCount.Clear();
        // Each hero's rank counts the heroes ahead of it by level, then stage, then star, with
        // ties on all three won by the lower index. Example: levels [5,7,5], same stages, stars
        // [1,1,2] give ranks 2, 0, 1, so the ranks always form 0..n-1 with no duplicate keys.
        for (int i = 0; i < lstHeroName.Count; i++ )
        {
            ulstCounta = 0;
            ulstCountb = 0;
            ulstCountc = 0;

            for (int j = 0; j < lstHeroName.Count; j++)
            {
                if (lstHeroLevel[i] < lstHeroLevel[j])
                {
                    ulstCounta = ulstCounta + 1;
                }
                if (lstHeroLevel[i] == lstHeroLevel[j])
                {
                    if (lstHeroStage[i] < lstHeroStage[j])
                    {
                        ulstCountb = ulstCountb + 1;
                    }
                    if (lstHeroStage[i] == lstHeroStage[j])
                    {
                        if ((i > j) && (lstHeroStarLevel[i] <= lstHeroStarLevel[j]))
                        {
                            ulstCountc = ulstCountc + 1;
                        }
                        if ((i < j) && (lstHeroStarLevel[i] < lstHeroStarLevel[j]))
                        {
                            ulstCountc = ulstCountc + 1;
                        }
                    }
                }
            }
            ulstCountd = ulstCounta + ulstCountb + ulstCountc;
            m_dicHeroCount.Add(ulstCountd, i);
        }
        for (int i = 0; i < lstHeroName.Count;i++ ) 
        {
            GameObject HeroExp = CSPrefabMgr.CreateGameObject("HeroExp");
            HeroExp.transform.parent = m_grid.transform;
            HeroExp.transform.localScale = Vector3.one;
			HeroExp.transform.localPosition = Vector3.zero;

            // Remembers which row belongs to the guide hero so GuideUseExpItem can frame it.
            if (lstHeroName[i] == EatGuideName)
            {
                m_uEatGuideIndex = i;
            }

            m_lstAddExpHero.Add(HeroExp);
            
            SCR_HeroAddExp scrHeroAddExp = HeroExp.GetComponent<SCR_HeroAddExp>();
            // Every row gets Vector3.zero as its position; the grid places the rows later.
            scrHeroAddExp.ShowHeroData(this, lstHeroName[i], lstHeroImg[i], lstHeroQuality[i], lstHeroLevel[i], lstHeroStarLevel[i], lstHeroCurExp[i], lstHeroMaxExp[i],lstHeroStage[i], HeroExp.transform.localPosition);

            Vector3 vecPos = HeroExp.transform.localPosition;
        }
        // Walks the rows in rank order, from rank 0 up, through the rank-to-index map.
        for (int i = 0; i < m_lstAddExpHero.Count;i++ )
        {
            m_lstAddExpHero[m_dicHeroCount[i]].transform.parent = m_grid.transform;
        }
        m_grid.repositionNow = true;

        m_scroll.enabled = true;
        m_scroll.ResetPosition();

        // In the two leveling guides, a background collider is added and the guide frame is placed
        // 0.1 s later, after the rows exist.
        if (SCR_GuideMgr.m_sCurGuide == "英雄升级" || SCR_GuideMgr.m_sCurGuide == "升级穿装备")
        {
            SCR_GuideMgr.CreateBgCollider(0.1f);
            Invoke("GuideUseExpItem", 0.1f);
        }
    }

    void GuideUseExpItem()
    {
        // Scrolling is turned off so the row stays under the frame placed over it.
        m_scroll.enabled = false;
        SCR_GuideMgr.DestroyGuideMark();
        m_bGuideUseItem = true;

        UISprite _ad = m_lstAddExpHero[m_uEatGuideIndex].GetComponent<UISprite>();
        // Needs SCR_MainLineRoot.f_instance, because the frame is placed in that root's local
        // space.
        Vector3 vecPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(_ad.transform.position);
        CSWireFrame.CreateWireFrame(vecPos, _ad.width, _ad.height, CSWireFrame.TipPos.Up, "给这个士兵吃虾米", false, true, true, false);
    }

	void Update () {
		// m_uFillNum of -1 means idle; animation also needs a row set through f_scrHeroAddExp.
		if (m_scrHeroAddExp &&  m_uFillNum >= 0) {
			if(!m_bUseItems){
                // The fill grows 5 per second, so an empty bar fills in 0.2 s.
                m_scrHeroAddExp._HeroExpBar.fillAmount += Time.deltaTime * 5;
				m_scrHeroAddExp._ItemNum.gameObject.SetActive(false);
			}
			else
			{
                m_scrHeroAddExp._HeroExpBar.fillAmount += Time.deltaTime * 5;
				m_scrHeroAddExp._ItemNum.text = "X" + m_uUseItemNum;
				m_scrHeroAddExp._ItemNum.gameObject.SetActive(true);
			}
			// Each time the bar fills while level-ups remain, the level-up marker shows for 0.5 s,
			// the level label may rise by one, the bar empties and one level-up is used.
			if( m_uFillNum>0 && m_scrHeroAddExp._HeroExpBar.fillAmount >= 1){
                GameLogic.Framework.I_Unity2Dll.PlaySound("兵种升级");
                if(m_scrHeroAddExp.f_goUpGrade!=null){
					Destroy(m_scrHeroAddExp.f_goUpGrade);
				}
                if (m_goLevelUp != m_scrHeroAddExp._LevelUp && m_goLevelUp != null)
                {
					m_goLevelUp.SetActive(false);
				}
                m_goLevelUp = m_scrHeroAddExp._LevelUp;
                m_goLevelUp.SetActive(true);

                Invoke("LevelUp", 0.5f);

                //更新英雄经验标签
                if (m_scrHeroAddExp == null || m_scrHeroAddExp.f_heroLevelLabel == null || CSHeroData.f_AllHeroData == null || m_scrHeroAddExp.f_sHeroName == null || (CSHeroData.f_AllHeroData.Count == 0))
                {
                    return;
                }
				// The label only goes up while it is below the hero's current level in CSHeroData.
				if ((int.Parse(m_scrHeroAddExp.f_heroLevelLabel.text) + 1) <= CSHeroData.GetHeroData(m_scrHeroAddExp.f_sHeroName).f_uCurHeroLevel)
                {
					m_scrHeroAddExp.f_heroLevelLabel.text = (int.Parse(m_scrHeroAddExp.f_heroLevelLabel.text) + 1).ToString();
					m_scrHeroAddExp.m_bUpgrade = true;
				}
                m_scrHeroAddExp._HeroExpBar.fillAmount = 0;
				m_uFillNum--;
			}
			// On the last level the bar stops at the target fill and is set just below it; for
			// example, a target of 0.5 reached at 0.53 becomes 0.499.
			if(m_uFillNum==0 && m_scrHeroAddExp._HeroExpBar.fillAmount >= m_fPercent){
                if (m_scrHeroAddExp._HeroExpBar.fillAmount > m_fPercent)
                {
                    m_scrHeroAddExp._HeroExpBar.fillAmount = m_fPercent-0.001f;
                }
                // At the level cap, the bar turns yellow and shows "MAX".
                if(m_bExpBarMax)
                {
                    m_bExpBarMax = false;
    				m_scrHeroAddExp._HeroExpBar.color = Color.yellow;
    				m_scrHeroAddExp._ItemNum.gameObject.SetActive(true);
                    m_scrHeroAddExp._ItemNum.text = "MAX";
                }
				// Clearing the row and setting -1 ends this animation until another row and update
				// arrive.
				m_scrHeroAddExp = null;
				m_uFillNum = -1;
			}
		}
	}
    private void LevelUp()
    {
        m_goLevelUp.SetActive(false);
    }
	//更新英雄经验信息
	private void UpDateHeroExp(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel, int uHeroCurLevelExp,int uHeroAddExp, int uHeroMaxExp,bool bflag){

        // Updates with bflag false change nothing.
        if (!bflag)
        {
            return;
        }
        int uCanSoldierLevel = CSSoldierCfg.GetData(sHeroName).f_uMaxLevel;
        // The cap is the lower of the soldier's max level and the player's level; for example,
        // player 20 and soldier 30 give 20.
        int uMaxLevel = CSUserData.f_uLevel >= uCanSoldierLevel ? uCanSoldierLevel : CSUserData.f_uLevel;
       
        // At the cap with experience within 1 of the maximum, the bar is marked full; if no row is
        // being animated, nothing else is recorded.
        if(uHeroCurLevel==uMaxLevel&&(uHeroCurLevelExp+1>=uHeroMaxExp)){
            m_bExpBarMax=true;
            if(m_scrHeroAddExp == null){
                return;
            }
        }
		// Updates that arrive mid-animation add to the remaining level-ups; for example, 3→5 sets
		// 2, then 5→6 makes it 3.
		if(m_uFillNum == -1){
			m_uFillNum = uHeroCurLevel - uHeroPreLevel;
		}else{
			m_uFillNum = m_uFillNum + uHeroCurLevel - uHeroPreLevel;;
		}
		// The float cast keeps the fraction; for example, 30 of 120 gives 0.25.
		m_fPercent =(float)uHeroCurLevelExp/uHeroMaxExp;
	}

    /// <summary>
    /// Ends the current guide: the marker is removed, then the guide is allowed to finish and
    /// marked finished.
    /// </summary>
    public void CreateClostWireFrame()
    {
        SCR_GuideMgr.DestroyGuideMark();
        SCR_GuideMgr.CanFinishGuide();
        SCR_GuideMgr.FinishedGuide();
    }

    public bool f_bGuideUseItem
    {
        get
        {
            return m_bGuideUseItem;
        }
    }

	/// <summary>
	/// Set from outside to the hero row that Update should animate.
	/// </summary>
	public SCR_HeroAddExp f_scrHeroAddExp{
		get{
			return m_scrHeroAddExp;
		}
		set{
			m_scrHeroAddExp = value;
		}
	}
    //获取列表中所有的物品名
    public List<string> f_lstItemName
    {
        get
        {
            return m_lstItemName;
        }
    }
    //获取列表中所有物品的数量
    public List<int> f_lstItemCount
    {
        get
        {
            return m_lstItemCount;
        }
    }

    //当前要使用的物品名字
    public string f_sItemName
    {
        get
        {
            return m_sItemName;
        }
    }

    //记录使用物品数量的列表
    public List<GameObject> f_lstItemNum
    {
        get
        {
            return m_lstItemNum;
        }
    }

    //记录背包道具的列表
    public List<GameObject> f_lstBagItem
    {
        get
        {
            return m_lstBagItem;
        }
    }
     
	public static SCR_HeroAddExpMgr f_instance
	{
		get
		{
			return ms_instance;
		}
	}
	
	void OnDestroy()
    {
        SCR_Dll2Unity.ShowAddExpHeroListEvent -= new SCR_Dll2Unity.ShowAddExpHeroListDelegate(ShowAddExpHeroList);
		SCR_Dll2Unity.UpDateHeroExpEvent -= new SCR_Dll2Unity.UpDateHeroExpDelegate(UpDateHeroExp);
	}
}
