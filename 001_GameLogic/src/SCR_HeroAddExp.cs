/*
 * Drives one hero row of the experience-item screen: ShowHeroData fills in the portrait, name and
 * experience bar and links the row to its SCR_HeroAddExpMgr, after which clicks and held presses
 * on this object feed the manager's selected item to the hero. A click is handled at once in
 * UseExpItem, while a held press sets m_bOnPress every half second so that Update runs the same
 * checks and consumption on the next frame. Both paths test the hero's level against its
 * configured cap and the player level, claim the manager's f_scrHeroAddExp slot, call
 * I_Unity2Dll.UseExpItem and rewrite the bag-count label. Update also turns flags into floating
 * messages, the use effect and a rising upgrade popup.
 */
using UnityEngine;
using System.Collections.Generic;

  /// 英雄加经验
/// 1.选择英雄
/// 2.使用道具
/// 

public class SCR_HeroAddExp : MonoBehaviour {
    
    #region SCR_HeroAddExp 单例
    /// <summary>
    /// Holds the first instance that ran Awake; later instances never replace it.
    /// </summary>
    private static SCR_HeroAddExp ms_instance = null;

    public static SCR_HeroAddExp f_instance {
        get { return ms_instance; }
    }
    #endregion

    public  GameObject _LevelUp = null;
    private SCR_HeroAddExpMgr m_scrHeroAddExpMgr = null;
    private GameObject m_goUpgrade = null;

    public UISprite _HeroExpBar = null;
    public UILabel _HeroName = null;
    public UILabel _ItemNum = null;

    public UILabel f_heroLevelLabel {
        get{return m_heroLevelLabel;}
    }
    private UILabel m_heroLevelLabel = null;
    private GameObject m_heroPic = null;

    #region 核心变量
    private List<string> m_lstItemName = new List<string>();
    private List<int> m_lstItemCount = new List<int>();
    private string m_sHeroName = null;
    private string m_sItemNamea = null;

    /// <summary>
    /// Public trigger for the upgrade popup; nothing in this class sets it to true, and Update
    /// clears it once the popup is built.
    /// </summary>
    public  bool m_bUpgrade = false;
    public  bool m_bTrana=false ;
    public  bool m_blevelCon=false ;
    private bool m_bOnPress = false;
    /// <summary>
    /// Set when the upgrade popup is created; while true, Update moves the popup up each frame
    /// until it is destroyed.
    /// </summary>
    private bool m_bTrans = false;
    private bool m_bWaveCon = false;
    private bool m_bLevelLimit = false;
    private bool m_bBagItem = false;

    public string m_sItemNext = null;
    public GameObject _goHeroPicParent = null;

    /// <summary>
    /// Current local position of the upgrade popup; its x and y are seeded from the pressed
    /// object's position in UseExpItems and UseExpItem.
    /// </summary>
    private Vector3 VecPos = Vector3.one;
    private Vector3 VecAPos = Vector3.one;

    private Vector3 VecScale = Vector3.one;

    private float m_fPosX = 0f;
    private float m_fPosY = 0f;
    /// <summary>
    /// Only ever incremented, so the early label rewrite guarded by ClickCount == 1 happens on the
    /// first use only.
    /// </summary>
    private int ClickCount = 0;
    private Transform m_transUIroot = null;
    private UISprite m_spriteUpgrade = null;
    private UILabel m_labelItem = null;
    #endregion

    //---------------------------------------------
    void Awake() {
        if ( ms_instance == null ) {
            ms_instance = this;
        }
        m_bOnPress = false;
    }
    //---------------------------------------------
    void Start() {
        // Start dereferences m_scrHeroAddExpMgr, which only ShowHeroData assigns, so ShowHeroData
        // must have run before this component's first frame.
        if( m_goUpgrade != null ) {
            Destroy( m_goUpgrade );
        }
        
        // Click uses one item now; press and release start and stop repeated use; dragging cancels
        // the repetition.
        UIEventListener.Get( gameObject ).onClick   += UseExpItem;
        UIEventListener.Get( gameObject ).onPress   += UseExpItems;
        UIEventListener.Get( gameObject ).onDrag    += NotUseExpItems;

        m_transUIroot = GameObject.FindGameObjectWithTag( "UIRoot" ).transform;

        m_sItemNamea = SCR_HeroAddExpMgr.f_instance.f_sItemName;

        // Shows the bag count of the manager's currently selected item as soon as the row appears.
        int nItemCount = GameLogic.InitData.CSInitHeroData.GetBagItemCount( m_sItemNamea );
        m_labelItem = m_scrHeroAddExpMgr.BagItemNum[m_sItemNamea].GetComponent<UILabel>();
        m_labelItem.text = nItemCount.ToString();
    }

    //---------------------------------------------
    private void ItemNameInDex()
    {

        // Re-reads the selection each time, because the manager's chosen item can change between
        // uses.
        m_sItemNamea = SCR_HeroAddExpMgr.f_instance.f_sItemName;
        m_labelItem = m_scrHeroAddExpMgr.BagItemNum[m_sItemNamea].GetComponent<UILabel>();
    }

    public void HeroExpYaoFXs()
    {
        GameObject goHeroExpYaoFX = GameLogic.Common.CSPrefabMgr.CreateGameObject("HeroExpYaoFX");
        goHeroExpYaoFX.transform.parent = gameObject.transform;
        goHeroExpYaoFX.transform.localScale = Vector3.one;
        // Starts at (-180, 0, 0) and is shifted to (-143, 2, 0) in local space.
        goHeroExpYaoFX.transform.localPosition = Vector3.left * 180f;
        Vector3 localPosition = goHeroExpYaoFX.transform.localPosition;
        localPosition.x += 37f;
        localPosition.y += 2f;
        goHeroExpYaoFX.transform.localPosition = localPosition;

        // The effect object is removed one second after it is spawned.
        GameObject.Destroy( goHeroExpYaoFX, 1f );
    }


    //---------------------------------------------
    void Update() 
    {
        if (m_bOnPress) 
        {
            // Cleared first so each repeat tick from UseItems is consumed at most once.
            m_bOnPress = false;
            // Returns while any row, this one included, holds the manager's slot.
            if ( m_scrHeroAddExpMgr.f_scrHeroAddExp != null ) 
            {
                return;
            }

            // Heroes at their configured maximum level raise the level-limit message shown further
            // down in Update.
            if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel 
                >= GameLogic.Config.CSSoldierCfg.GetData(m_sHeroName).f_uMaxLevel ) 
            {
                m_bLevelLimit = true;
                return;
            }
            else 
            {
                m_bLevelLimit = false;
                // A hero already at the player's level may only fill its experience bar; e.g. hero
                // level 20, player level 20, experience 99 of 100 gives 99 + 1 >= 100, so the
                // capped message is queued and no item is used.
                if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel 
                    >= GameLogic.InitData.CSUserData.f_uLevel) 
                {
                    if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevelExp + 1 
                        >= GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uMaxHeroLevelExp ) 
                    {
                        m_bWaveCon = true;
                        m_bOnPress = false;
                        return;
                    }

                }
                else 
                {
                    m_bWaveCon = false;
                }
            }
            // Claims the manager's slot for this row before consuming anything.
            m_scrHeroAddExpMgr.f_scrHeroAddExp = this;

            ClickCount++;
            ItemNameInDex();
            int nItemCount = GameLogic.InitData.CSInitHeroData.GetBagItemCount( m_sItemNamea );

            // With 3 items in the bag, the first use shows 2 before the server call is even made.
            if( ClickCount == 1 ) 
            {
                if( nItemCount - 1 < 0 ) 
                {
                    m_labelItem.text = "0";
                }else
                {
                    m_labelItem.text = (nItemCount-1).ToString();
                }
            }
            if( nItemCount - 1 >= 0 )
            {
                m_bBagItem = true;
            }

            // An empty bag releases the manager's m_scrHeroAddExp, and a floating message naming
            // the item's display name is shown at this row's position converted into UIRoot space.
            if( nItemCount - 1 < 0 )
            {
                m_bBagItem = false;
                m_scrHeroAddExpMgr.m_scrHeroAddExp = null;
                string sItemName = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemNamea).f_sDisPlayName;
                string sMessage = sItemName + "已经吃完，换一种试试吧";

                Vector3 wavepos = m_transUIroot.InverseTransformPoint(transform.position);
                GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel(sMessage, wavepos ); 

                return;
            }


            // Consumes the item for this hero; the bag count is read again afterwards, and the
            // label shows that count minus one, clamped at 0.
            GameLogic.Framework.I_Unity2Dll.UseExpItem( m_sItemNamea, m_sHeroName );

            int nshengyuItemCount = GameLogic.InitData.CSInitHeroData.GetBagItemCount( m_sItemNamea );
            if( nshengyuItemCount - 1 < 0 ) 
            {
                m_labelItem.text = "0";
            }else
            {
                m_labelItem.text = (nshengyuItemCount-1).ToString();
            }

            // Tells the manager a held press consumed items, which UseExpItem and NotUseExpItems
            // later read and reset.
            m_scrHeroAddExpMgr.m_uUseItemNum++;
            m_scrHeroAddExpMgr.m_bUseItems = true;
        }

        //wave
        
        if( m_bWaveCon)
        {
            // Messages are placed by converting this object's world position into UIRoot local
            // space.
            Vector3 wavepos = m_transUIroot.InverseTransformPoint(transform.position);
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel( "兵种等级不能高于玩家等级", wavepos ); 
            m_bWaveCon = false;
        }

        
        if ( m_bLevelLimit )  
        {
            Vector3 wavepos = m_transUIroot.InverseTransformPoint(transform.position);
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel( "已达到该兵种最大等级", wavepos ); 
            m_bLevelLimit = false;
        }

        // Sound and effect are played here rather than inside the use paths, once for each frame
        // that a use succeeded.
        if ( m_bBagItem )
        {
            GameLogic.Framework.I_Unity2Dll.PlaySound("使用食物时");
            ItemNameInDex();
            HeroExpYaoFXs();
            m_bOnPress = false;
            m_bBagItem = false;
        }

        //----------------------------
        if (m_bUpgrade) 
        {
            GameObject UpGrade = GameLogic.Common.CSPrefabMgr.CreateGameObject( "HeroUpgrade" );
            // The popup is parented beside this row, not under it.
            UpGrade.transform.parent        = gameObject.transform.parent;

            UpGrade.transform.localScale    = new Vector3( 1f, 1f, 1f );
            m_spriteUpgrade = UpGrade.GetComponent<UISprite>();

            GameObject goLeftLabel  = UpGrade.transform.GetChild(1).FindChild("Label1").gameObject;
            GameObject goright      = UpGrade.transform.GetChild(1).FindChild("Label2").gameObject;

            UILabel _Label1 = goLeftLabel.GetComponent<UILabel>();
            UILabel _Label2 = goright.GetComponent<UILabel>();

            // Reads the level from the portrait's label text, so that text must be a plain
            // integer; the property change is computed from the level below it to the shown level.
            int nHeroLevel = int.Parse( m_heroLevelLabel.text );
            int nHeroFromLevel = nHeroLevel - 1;

            Dictionary<string, string> data = GameLogic.InitData.CSHeroProperyData.GetData(m_sHeroName).GetChangPro(nHeroFromLevel, nHeroLevel, "Upgrade");
            // The two labels show the health and attack entries of the change dictionary; a
            // dictionary without those keys throws here.
            _Label1.text = ""+data["生命值"];
            _Label2.text = ""+data["攻击"];

            // Only one popup is kept per row; a previous one is destroyed before the new one is
            // stored.
            if ( m_goUpgrade != null ) 
            {
                Destroy( m_goUpgrade );
            }
            m_goUpgrade = UpGrade;

            m_bTrans    = true;
            m_bUpgrade  = false;
        }

        if ( m_bTrans && m_goUpgrade != null ) 
        {
            m_goUpgrade.transform.localPosition = VecPos;
            // Rises 0.05 units per frame; starting at m_fPosY + 50, it passes the 60-unit limit
            // after about 200 frames.
            VecPos.y += 0.05f;
            if ( VecPos.y - m_fPosY > 60 )
            {
                Destroy( m_goUpgrade );
                m_bTrans    = false;
                // Resets the start height so a later popup begins at the same place.
                VecPos.y    = m_fPosY + 50f;
            }
        }
    }

    //-----------------
    public void ShowHeroData( 
        SCR_HeroAddExpMgr scrHeroAddExpMgr
        , string sHeroName, string sHeroImg, string sHeroQuality, int uHeroLevel, int uHeroStarLevel
        , float uHeroCurExp, float uHeroMaxExp, int lstHeroStage, Vector3 VecPos 
        ) 
    {
        
        // The portrait is created once and reused when the row is shown again.
        if (m_heroPic == null)
        {
            m_heroPic = GameLogic.Common.CSPrefabMgr.CreateGameObject("HeroPicture");
        }
        m_heroPic.transform.parent = _goHeroPicParent.transform;
        m_heroPic.transform.localPosition = Vector3.zero;
        m_heroPic.transform.localScale = Vector3.one;

        float scale = GameLogic.Config.CSBaseScaleValueCfg.GetData("英雄列表头像缩放").f_fItemScale;

        SCR_HeroPicture SCR_HeroPic = m_heroPic.GetComponent<SCR_HeroPicture>();
	    SCR_HeroPic.InitHeroPicture(sHeroImg, sHeroQuality, uHeroLevel, uHeroStarLevel, scale);
        m_heroLevelLabel = SCR_HeroPic.f_goLevelLabel;

        m_scrHeroAddExpMgr = scrHeroAddExpMgr;
        m_sHeroName = sHeroName ;
        _HeroName.text = m_sHeroName ;
        // A zero uHeroMaxExp makes this float division non-finite.
        _HeroExpBar.fillAmount = uHeroCurExp / uHeroMaxExp;

        int nHeroMaxLevel = GameLogic.Config.CSSoldierCfg.GetData( sHeroName ).f_uMaxLevel;
        // The highest level the hero can reach now is the lower of the player level and the
        // configured cap; e.g. player 30 and cap 40 gives 30.
        int nMaxHeroLevel = GameLogic.InitData.CSUserData.f_uLevel >= nHeroMaxLevel ? nHeroMaxLevel : GameLogic.InitData.CSUserData.f_uLevel;
        m_sItemNamea = SCR_HeroAddExpMgr.f_instance.f_sItemName;
        // A hero at that reachable level with a full bar is shown as finished: yellow bar and the
        // "MAX" text.
        if(  (uHeroLevel == nMaxHeroLevel) && (uHeroCurExp + 1f >= uHeroMaxExp ) )
        {
             _HeroExpBar.color = Color.yellow;

             _ItemNum.gameObject.SetActive(true);
             _ItemNum.text = "MAX";

        }
    }
    //-----------------
    void NotUseExpItems( GameObject go, Vector2 delta) {
       
        // Dragging stops repetition and resets the manager's held-use counters so a later click is
        // not swallowed.
        m_bOnPress = false;
        m_scrHeroAddExpMgr.m_bUseItems = false;
        m_scrHeroAddExpMgr.m_uUseItemNum = 0;
        CancelInvoke("UseItems");        
    }

    //-----------------
    void UseExpItems(GameObject go, bool bPressed) {

        // Both anchor points are derived from the pressed object; VecPos ends up at (x + 42, y),
        // the object's own height.
        m_fPosX = go.transform.localPosition.x - 230;
        m_fPosY = go.transform.localPosition.y - 50;

        VecAPos.x = m_fPosX;
        VecAPos.y = m_fPosY;
        VecPos.x = m_fPosX +272;
        VecPos.y = m_fPosY +50;

        if ( bPressed ) {
            // The first repeat arrives 0.5 s after the press and then every 0.5 s; each only sets
            // a flag that Update consumes.
            InvokeRepeating( "UseItems", 0.5f, 0.5f );
            return;
        }else {
            CancelInvoke( "UseItems" );
            m_bOnPress = false;
        }
    }
    //-------------------
    
    void UseItems()  
    {
        // Does no work itself, so every consumption during a hold runs inside Update.
        m_bOnPress = true;
    }

    //-----------------------
    void UseExpItem(GameObject go) {

        // Performs the same level checks as Update, but a click is handled immediately instead of
        // through a flag.
        ItemNameInDex();

        if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel 
            >= GameLogic.Config.CSSoldierCfg.GetData(m_sHeroName).f_uMaxLevel ) 
        {
            m_bLevelLimit = true;
            return;
        }
        else 
        {
            m_bLevelLimit = false;
            if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel 
                >= GameLogic.InitData.CSUserData.f_uLevel ) 
            {
                if ( GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevelExp + 1 
                    >= GameLogic.InitData.CSHeroData.GetHeroData(m_sHeroName).f_uMaxHeroLevelExp ) 
                {
                    m_bWaveCon = true;
                    return;
                }
                
            }
            else {
                m_bWaveCon = false;
            }
        }

        m_fPosX = go.transform.localPosition.x - 230;
	    m_fPosY = go.transform.localPosition.y - 50;

        VecAPos.x = m_fPosX;
        VecAPos.y = m_fPosY;
        VecPos.x = m_fPosX + 272;
        VecPos.y = m_fPosY + 50;

        // If a hold already consumed items, the click raised when that hold is released only
        // resets the manager's counters and uses nothing.
        if( m_scrHeroAddExpMgr.m_uUseItemNum > 0) 
        {
            m_scrHeroAddExpMgr.m_bUseItems = false;
            m_scrHeroAddExpMgr.m_uUseItemNum = 0;
            return;
        }
        // Another row, or this one, already holds the slot, so no item is used.
        if( m_scrHeroAddExpMgr.m_scrHeroAddExp != null ) {
            return;
        }
        m_scrHeroAddExpMgr.f_scrHeroAddExp = this;

        ItemNameInDex();
        int nItemCount = GameLogic.InitData.CSInitHeroData.GetBagItemCount( m_sItemNamea );


        ClickCount++;
        if( ClickCount == 1 ) 
        {
            if( nItemCount - 1 < 0 ) 
            {
                m_labelItem.text = "0";
            }else
            {
                m_labelItem.text = (nItemCount-1).ToString();
            }
        }
        if( nItemCount - 1 >= 0 )
        {
            m_bBagItem = true;
        }
       


        if( nItemCount - 1 < 0 )
        {
            m_bBagItem = false;
            m_scrHeroAddExpMgr.m_scrHeroAddExp = null;
            string sItemName = GameLogic.Config.CSBaseItemCfg.GetData(m_sItemNamea).f_sDisPlayName;
            string sMessage = sItemName + "已经吃完，换一种试试吧";

            Vector3 wavepos = m_transUIroot.InverseTransformPoint(transform.position);
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel(sMessage, wavepos );   
            return;
        }

       


        // After this call the label is refreshed the same way as in Update; unlike Update, a click
        // does not bump the manager's m_uUseItemNum.
        GameLogic.Framework.I_Unity2Dll.UseExpItem( m_sItemNamea, m_sHeroName );

        int nshengyuItemCount = GameLogic.InitData.CSInitHeroData.GetBagItemCount( m_sItemNamea );

        if( nshengyuItemCount - 1 < 0 ) 
        {
            m_labelItem.text = "0";
        }else
        {
            m_labelItem.text = (nshengyuItemCount-1).ToString();
        }
        
        
    }


    
    public string f_sHeroName {
        get { return m_sHeroName; }
    }

    public GameObject f_goUpGrade {
        get { return m_goUpgrade; }
    }

    public string f_sItemName {
        get { return m_sItemNamea; }
    }
}
