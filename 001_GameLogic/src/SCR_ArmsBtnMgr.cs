/*
 * Builds and drives one side's row of summon card buttons in battle, either the player's or the
 * enemy's depending on _bIsPlayer. InitArmsBtnPanel reads a comma-separated lineup from the client
 * data, the enemy data or a guide config, and creates one SCR_ArmsBtn per name under a UIGrid.
 * Most other public methods then apply the same change to every button: magic affordability,
 * visibility, masks, click locks and animations. SCR_Dll2Unity events drive buttons from outside,
 * by name for the player and by list index for the enemy. Awake must run first to set up
 * components and the grid cell width, and Start must run before InitArmsBtnPanel to supply the UI
 * root and field id.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Framework;
using GameLogic.UI.Demo2Scene.Guide;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_ArmsBtnMgr : MonoBehaviour
{

    /// <summary>
    /// Each static slot is filled by the first instance of its side to wake. A later instance of
    /// the same side logs an error and leaves the slot unchanged, but it still subscribes to that
    /// side's click event.
    /// </summary>
    public static SCR_ArmsBtnMgr InstancePlayer;
    public static SCR_ArmsBtnMgr InstanceEnemy;
    public SCR_SetCurMagicValue _scrSetMagic;     //设置MP的ScriptS
    public GameObject _NotAllowChange;
    public GameObject _ChangeIsplayer;       //教程：该上场战士是否正确
        
        
    public GameObject _goProgress;           //电脑黄条的父类
    public GameObject _goLabel;              //战斗力的label
    public UISprite _spriteBar;              //电脑黄条

    /// <summary>
    /// Chooses the instance slot, the subscribed click event, the lineup source, the button scale
    /// and the grid layout.
    /// </summary>
    public bool _bIsPlayer;

    /// <summary>
    /// Button order matches creation order. A button's position here is the index used by the CD
    /// manager's list, by SCR_AutoArmsBtn.m_lstAutoArmsIndex and by enemy click events.
    /// </summary>
    List<SCR_ArmsBtn> m_lstArmsBtn  = new List<SCR_ArmsBtn>();
    /// <summary>
    /// Maps a soldier name to its button index. It is filled only in InitArmsBtnWnd, so cards added
    /// later through AddArmsCard cannot be reached by name, and for a repeated name the last index
    /// wins.
    /// </summary>
    Dictionary<string, int> m_dictSoliderIndex = new Dictionary<string, int>();
    List<int> m_CountSoliderlst = new List<int>();
    /// <summary>
    /// Pool of button indices that FindNextArmsBtn draws from. ResetArmsCountList refills it
    /// starting at 1, so 0 can serve as the "nothing left" result.
    /// </summary>
    List<int> m_bCount = new List<int>();
    Vector3 slidingpos = new Vector3(0, 0, 0);
    SCR_ArmsBtnCDMgr m_ArmsBtnCDMgr;
    SCR_PopulationMaskMgr m_PopulationMaskMgr;

    string[] m_arrArmsName;      //数组
    string m_sFieldType;                     //战斗关卡类型
    /// <summary>
    /// Shared and mutable: GetEndPos overwrites its x on every call and keeps y = -75.
    /// </summary>
    Vector3 m_vecEndPos = new Vector3(-50, -75, 0);  //最终位置

    int m_uCount;

    int m_uCurMagic;

    bool m_bHasNextArmBtn;                   //是否还有下一个召唤卡牌
    bool m_bDoMagicAlpha;
    bool m_bBattery;
    /// <summary>
    /// One-shot guard, so the lineup buttons are built at most once per instance.
    /// </summary>
    bool m_bInitArmsBtnWnd;

    UIGrid m_ArmsBtnWndgrid;
    TweenPosition m_tweenPosition;
    TweenScale m_tweenScale;

    /// <summary>
    /// Scratch vector reused by the position helpers. Vector3 is a struct, so each caller receives
    /// its own copy.
    /// </summary>
    Vector3 m_vecTempPos;
    /// <summary>
    /// Grid position in UIRoot space, set by SetHeroGridPos. It is the base for all card end and
    /// wireframe positions.
    /// </summary>
    Vector3 m_vecGridLocalPos;

    Transform m_transUIRoot;

    void Awake()
    {
        m_CountSoliderlst.Clear();
        m_bInitArmsBtnWnd = true;
        m_bHasNextArmBtn = true;
        m_bDoMagicAlpha = false;
        m_bBattery = false;
        SCR_Dll2Unity.CollectGuideEvent += CollectGuide;
        SCR_Dll2Unity.ShowTaskGoalEvent += ShowTaskGoal;

        
        if(_bIsPlayer)  
        {
            if(InstancePlayer == null)
            {
                InstancePlayer = this;
            }
            else
            {
                Debug.LogError("InstancePlayer已存在");
            }
            SCR_Dll2Unity.ClickPlayerArmsBtnEvent += ClickPlayerArmsBtn;
        }
        else
        {
            if (InstanceEnemy == null)
            {
                InstanceEnemy = this;
            }
            else
            {
                Debug.LogError("InstanceEnemy已存在");
            }
            SCR_Dll2Unity.ClickEnemyArmsBtnEvent += ClickEnemyArmsBtn;
        }

        m_ArmsBtnCDMgr = GetComponent<SCR_ArmsBtnCDMgr>();
        m_PopulationMaskMgr = GetComponent<SCR_PopulationMaskMgr>();
        m_tweenPosition = GetComponent<TweenPosition>();
        m_tweenScale = GetComponent<TweenScale>();
        m_ArmsBtnWndgrid = GetComponent<UIGrid>();
        // The cell width must be set here, before any layout. SetHeroGridPos, the enemy bar anchor
        // and the position helpers all read it.
        m_ArmsBtnWndgrid.cellWidth = 122; //处理遮罩问题

    }


    
	void Start () 
    {
        // Needs an object tagged "UIRoot". SetHeroGridPos depends on this transform, and the pvp
        // check depends on m_sFieldType, so InitArmsBtnPanel must run after Start.
        m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        m_sFieldType = CSSceneMgr.f_sCurFieldId;
	}

    void CollectGuide()
    {
    }

    public void InitArmsBtnPanel() 
    {
        CSSoldierClickGuide.Init();
        string sArms = _bIsPlayer ? I_Unity2Dll.RetClientDataInfo("上阵英雄") : I_Unity2Dll.RetEnemySoliders();
        if (m_bInitArmsBtnWnd)
        {
            // During this guide the lineup comes from the "普通0_0" config entry instead of sArms.
            // The early return below also skips the pvp hiding step.
            if(SCR_GuideMgr.m_sCurGuide == "0_0战斗")
            {
                CSBattleStrValueCfg battleStrValueCfg = CSBattleStrValueCfg.GetData("普通0_0");
                string sBatttleArms = battleStrValueCfg.Value;
                // Drops the first and last character before splitting. For example, a value
                // "(A,B)" becomes "A,B" and then ["A","B"].
                sBatttleArms = sBatttleArms.Remove(0, 1);
                sBatttleArms = sBatttleArms.Remove(sBatttleArms.Length - 1, 1);
                m_arrArmsName = sBatttleArms.Split(new char[] { ',' });

                if(m_arrArmsName.Length != 0)
                {
                    SetHeroGridPos(m_arrArmsName.Length);
                    InitArmsBtnWnd();
                    return;
                }
            }
            

            // If the lineup string is empty, no buttons are built and m_bInitArmsBtnWnd stays
            // true, so a later call can still build them.
            if (sArms.Length != 0)
            {
                m_arrArmsName = sArms.Split(new char[] { ',' });
                SetHeroGridPos(m_arrArmsName.Length);
               
                InitArmsBtnWnd();
            }

            
        }
        
        // In a pvp field the enemy row's parent is hidden entirely, whether or not its buttons
        // were built.
        if (m_sFieldType.Contains("pvp") && !_bIsPlayer)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
        }       
    }

    void SetHeroGridPos(int uHeroNum)
    {
        if (_bIsPlayer)
        {
            // Centres the row for the tween start. With 5 heroes and cellWidth 122, (1280 - 4*122)
            // * 0.5 = 396, so the grid tweens from x = 396.
            int halfLeap = Mathf.CeilToInt((1280 - (uHeroNum - 1) * m_ArmsBtnWndgrid.cellWidth) * 0.5f);
            Vector3 gridPos = m_ArmsBtnWndgrid.transform.localPosition;
            gridPos.x = halfLeap;
            m_tweenPosition.from = gridPos;

            // The grid is moved only after the tween's start point has been captured. The
            // UIRoot-space position is then taken from this new spot.
            m_ArmsBtnWndgrid.transform.localPosition = new Vector3(64, -265, 0);
            m_vecGridLocalPos = m_transUIRoot.InverseTransformPoint(m_ArmsBtnWndgrid.transform.position);
        }
        else
        {
            // The enemy grid keeps its scene position; only its UIRoot-space position is recorded.
            m_vecGridLocalPos = m_transUIRoot.InverseTransformPoint(m_ArmsBtnWndgrid.transform.position);
        }
    }

    /// <summary>
    /// 创建一个召唤卡牌的按钮 
    /// sName：卡牌名称；uIndex：卡牌索引；bShowMagic：是否显示魔法值；bHasMagic：是否有魔法值，比如自动添加兵卡牌是没有魔法值的
    /// </summary>
    SCR_ArmsBtn AddArmsItem(string sName, int uIndex, bool bShowMagic, bool bHasMagic = true)
    {
        GameObject goArmsBtn = I_Unity2Dll.CreateGameObject("ArmsHero");
        // The name comes from the index. Cards added through AddArmsCard or AddArmsCards are all
        // passed index 0 and are named "A0".
        goArmsBtn.name = "A" + uIndex;
        goArmsBtn.transform.parent = this.gameObject.transform;
        goArmsBtn.transform.localPosition = Vector3.zero;
        goArmsBtn.transform.localScale = _bIsPlayer ? Vector3.one : Vector3.one * 0.6f;

        SCR_ArmsBtn scrArmsBtn = goArmsBtn.GetComponent<SCR_ArmsBtn>();

        CSHeroData heroData = CSHeroData.GetHeroData(sName);
        // Falls back to star level 1 when no hero data exists for the name.
        int nHeroStarLevel = heroData != null ? heroData.f_uStarLevel : 1;
        scrArmsBtn.InitArmsBtn(sName, uIndex, bShowMagic, nHeroStarLevel);

        m_lstArmsBtn.Add(scrArmsBtn);
        // Each new button's CD and population-mask children are handed to their managers, in
        // creation order.
        m_ArmsBtnCDMgr.f_ArmsBtnCD = goArmsBtn.GetComponentInChildren<SCR_ArmsBtnCD>();
        m_PopulationMaskMgr.f_PopulationMask = goArmsBtn.GetComponentInChildren<SCR_PopulationMask>();
        m_ArmsBtnWndgrid.repositionNow = true;
        // Repositioning places the new button in its grid cell before its local position is read.
        m_ArmsBtnWndgrid.Reposition();
        slidingpos = goArmsBtn.transform.localPosition;
        // In pvp fields the button's collider is disabled. SetCanRefreshSoldier is the method here
        // that turns it back on.
        if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            scrArmsBtn._goSelfChild.GetComponent<BoxCollider>().enabled = false;
        }
        return scrArmsBtn;
    }

    public void SoliderControl(bool IsPlay)
    {
        // The argument is overwritten, so every button's disabled overlay is hidden whatever the
        // caller passes.
        IsPlay = false;		//倒计时不会锁住按钮
        for (int i = 0; i < m_lstArmsBtn.Count; i++)
        {
            m_lstArmsBtn[i]._goArmsBtnDisabled.SetActive(IsPlay);
        }
    }
    
    public void CheckSoliderCount()
    {
    }

    public void RefreshArms()
    {
        for (int i = 0; i < m_lstArmsBtn.Count; ++i)
        {
            m_lstArmsBtn[i].RefreshArms();
        }
    }

    /// <summary>
    /// 初始化所有英雄按钮
    /// </summary>
    void InitArmsBtnWnd()
    {
        if (!m_bInitArmsBtnWnd)
        {
            return;
        }

        // Passes the lineup to the fish-reset helper when one exists, before the buttons are
        // created.
        if(SCR_AutoFightFishResetSolider.f_instance != null)
        {
            SCR_AutoFightFishResetSolider.f_instance.InitFishSolider(m_arrArmsName);
        }

        m_bInitArmsBtnWnd = false;
        m_dictSoliderIndex.Clear();

        for (int i = 0; i < m_arrArmsName.Length; ++i)
        {
            AddArmsItem(m_arrArmsName[i], i, true);
            m_dictSoliderIndex[m_arrArmsName[i]] = i;
        }

        if (!_bIsPlayer)
        {
            // Anchors the enemy bar's right edge at the middle of the last cell. With 3 cards,
            // 122*3 - 61 = 305.
            float fXPos = m_ArmsBtnWndgrid.cellWidth * m_lstArmsBtn.Count - m_ArmsBtnWndgrid.cellWidth / 2 ;
            _spriteBar.rightAnchor.SetHorizontal(this.gameObject.transform, fXPos);
            _spriteBar.gameObject.SetActive(true);
            _goProgress.SetActive(true);
            _goLabel.SetActive(true);
        }
        _NotAllowChange.SetActive(false);
        // Plays the fall animation on every button, including any that existed before this build.
        ArmsHeroFallAni();
    }

    void ArmsHeroFallAni()
    {
        for(int nIndex = 0; nIndex < m_lstArmsBtn.Count; nIndex++)
        {
            m_lstArmsBtn[nIndex].f_aniArmsHero.Play("ArmsHeroFall_Ani");
        }
    }

    public void Translucent()
    {
        for (int nIndex = 0; nIndex < m_lstArmsBtn.Count; nIndex++)
        {
            // Blocks clicks and applies the mask colour. CancelTranslucent restores clicks and
            // hides _goMark.
            m_lstArmsBtn[nIndex].f_bArmBtnCanClick = false;
            m_lstArmsBtn[nIndex].InitMaskColor();
        }
    }

    public void CancelTranslucent()
    {
        for (int nIndex = 0; nIndex < m_lstArmsBtn.Count; nIndex++)
        {
            m_lstArmsBtn[nIndex].f_bArmBtnCanClick = true;
            m_lstArmsBtn[nIndex]._goMark.SetActive(false);
        }
    }

    public void Hide()
    {
        HideTogether();
    }

    public void Show()
    {
        for (int uIndex = 0; uIndex < m_lstArmsBtn.Count; ++uIndex)
        {
            m_lstArmsBtn[uIndex].Show();
        }
    }

    public void HideTogether()
    {
        for (int uIndex = 0; uIndex < m_lstArmsBtn.Count; ++uIndex)
        {
            // Each button is given its own end slot, spaced by index.
            m_lstArmsBtn[uIndex].HideTogether(GetEndPos(uIndex));
        }
    }

    Vector3 GetEndPos(int uIndex)
    {
        // Slots are 32 units apart. For index 3 this returns (96, -75, 0).
        int x = 32;
        m_vecEndPos.x = x * uIndex;
        return m_vecEndPos;
    }

    /// <summary>
    /// Stores the current MP and restyles each button by comparing its cost with uCurMP. Affordable
    /// buttons get a cyan cost, a full magic fill and f_bIsEnable = true. Unaffordable ones are
    /// greyed out.
    /// </summary>
    public void SetButtonMagicState(int uCurMP)
    {
        m_uCurMagic = uCurMP;
        for (int uIndex = 0; uIndex < m_lstArmsBtn.Count; ++uIndex)
        {
            float fMagicConsume = m_lstArmsBtn[uIndex].f_uMagicConsume;
            if (m_lstArmsBtn[uIndex] != null)
            {
                if (fMagicConsume <= uCurMP)
                {
                    // The coloured icon is restored only when the CD overlay is not shown,
                    // f_bIsLock is true, and the icon is currently inactive.
                    if (!m_ArmsBtnCDMgr.f_lstArmsBtnCD[uIndex].f_bCDIsShow && m_lstArmsBtn[uIndex].f_bIsLock && !m_lstArmsBtn[uIndex]._goArmsIcon.activeSelf)
                    {
                        m_lstArmsBtn[uIndex]._goArmsIcon.SetActive(true);
                        m_lstArmsBtn[uIndex]._goArmsIconGrey.SetActive(false);
                        switch(SCR_GuideMgr.m_sCurGuide)
                        {
                            case "普通1_1战斗":
                            case "普通1_2战斗":
                                // During these two guide battles, the player CD manager's
                                // CreateWireFrameClearCD is also called for the newly affordable
                                // button, with 3.0f as its second argument.
                                SCR_ArmsBtnCDMgr._PlayerInstance.CreateWireFrameClearCD(uIndex, 3.0f);
                                break;
                        }

                        m_lstArmsBtn[uIndex].f_spriteBottonBase.spriteName = m_lstArmsBtn[uIndex].f_sNormalBottonBase;
                    }
                   
                    m_lstArmsBtn[uIndex]._uMagicConsume.color = new Color(13 / 255f, 240 / 255f, 1, 1);
                    m_lstArmsBtn[uIndex]._spriteBlueLittlemagic.fillAmount = 1;
                    m_lstArmsBtn[uIndex].f_bIsEnable = true;
                    if (m_bBattery)
                    {
                        m_lstArmsBtn[uIndex]._goNotEnoughMP.SetActive(false);
                    }
                    // Once a button is affordable, any open magic-shortage bubble is dismissed.
                    if(CSBubble.g_eBubbleType == eBubbleType.eBT_Magic)
                    {
                        CSBubble.DestoryBubble();
                    }
                }
                else
                {
                    // When f_bIsLock is false, the button is also masked and disabled. Enemy
                    // buttons keep f_bIsEnable true so they can still be triggered.
                    if (!m_lstArmsBtn[uIndex].f_bIsLock)
                    {
                        m_lstArmsBtn[uIndex]._goArmsIcon.SetActive(false);
                        m_lstArmsBtn[uIndex]._goArmsIconGrey.SetActive(true);
                        m_lstArmsBtn[uIndex].f_spriteBottonBase.spriteName = m_lstArmsBtn[uIndex].f_sDisabledBottonBase;
                        m_lstArmsBtn[uIndex]._uMagicConsume.color = Color.grey;
                        m_lstArmsBtn[uIndex]._spriteBlueLittlemagic.fillAmount = 0;
                        m_lstArmsBtn[uIndex].SetDisableMask();
                        m_lstArmsBtn[uIndex].f_bIsEnable = _bIsPlayer ? false : true;
                    }
                    else         
                    {
                        // When f_bIsLock is true, only the visuals are greyed; the mask and
                        // f_bIsEnable are left untouched.
                        m_lstArmsBtn[uIndex]._goArmsIcon.SetActive(false);
                        m_lstArmsBtn[uIndex]._uMagicConsume.color = Color.grey;
                        m_lstArmsBtn[uIndex]._goArmsIconGrey.SetActive(true);
                        m_lstArmsBtn[uIndex].f_spriteBottonBase.spriteName = m_lstArmsBtn[uIndex].f_sDisabledBottonBase;
                        m_lstArmsBtn[uIndex]._spriteBlueLittlemagic.fillAmount = 0;
                    }

                }
            }
        }
    }

    public Vector3 RetCardEndPos(string sCardName, int uIndex = 0)
    {
        m_vecTempPos = m_vecGridLocalPos;
        // Points just past the row. With 4 buttons and uIndex 1, x grows by 122 * 5 = 610. The
        // name argument is not read.
        m_vecTempPos.x += m_ArmsBtnWndgrid.cellWidth * (m_lstArmsBtn.Count + uIndex );
        return m_vecTempPos;
    }

    Vector3 GetWireFramePos()
    {
        m_vecTempPos = m_vecGridLocalPos;
        // Points to the slot of the last button, which is the one just added when called from
        // AddArmsCard.
        m_vecTempPos.x += m_ArmsBtnWndgrid.cellWidth * (m_lstArmsBtn.Count - 1);
        return m_vecTempPos;
    }

    public Vector3 RetCardEndPos(int id)
    {
        m_vecTempPos = m_vecGridLocalPos;
        // Like the other overload, but starts two cells further right. With 4 buttons and id 0, x
        // grows by 122 * 6 = 732.
        m_vecTempPos.x += m_ArmsBtnWndgrid.cellWidth * (m_lstArmsBtn.Count + id + 2);
        return m_vecTempPos;
    }

    public void AddArmsCard(string sName, string sFinalCard)
    {
        AddArmsItem(sName, 0, false);

        // A "采矿兵" card gets a centred wireframe over its slot. Adding the final card homes the
        // camera and starts the magic zoom on every button.
        if(sName == "采矿兵")
        {
            CSWireFrame.CreateWireFrame(GetWireFramePos(), m_ArmsBtnWndgrid.cellWidth, m_ArmsBtnWndgrid.cellHeight, CSWireFrame.TipPos.Center, "");
        }
        else if (sName == sFinalCard)
        {
            I_Unity2Dll.CameraHoming();
            DoAllMagicZoom();
        }
    }

    public void AddArmsCards(string sName)
    {
        // Added with the magic value hidden and with bHasMagic set to false.
        AddArmsItem(sName, 0, false, false);
    }

    void ShowTaskGoal()
    {
    }

    void DoAllMagicZoom()
    {
        for (int index = 0; index < m_lstArmsBtn.Count; ++index )
        {
            m_lstArmsBtn[index]._goBottonBase.SetActive(true);
            m_lstArmsBtn[index].DoMagicZoom();
        }
    }

    public int f_uCurMagic
    {
        get { return m_uCurMagic; }
    }

    public bool f_bHasNextArmBtn
    {
        get { return m_bHasNextArmBtn; }
        set { m_bHasNextArmBtn = value; }
    }

    public void FindNextArmsBtn() 
    {
        int uIndex = Find();
        // Index 0 means the pool is empty, which clears f_bHasNextArmBtn. Otherwise the drawn
        // button restarts its bounce from time 0.
        if (uIndex != 0)
        {
            m_lstArmsBtn[uIndex].ResetScale();
            m_lstArmsBtn[uIndex]._aniBounce["Bounce"].time = 0.0f;
            m_lstArmsBtn[uIndex]._aniBounce.Play("Bounce");
        }
        else
        {
            m_bHasNextArmBtn = false;
        }
    }

    int Find()
    {
        if (m_bCount.Count > 0)
        {
            // Draws a position with the integer overload of Random.Range, whose upper bound is
            // exclusive. The value at that position is returned and removed from the pool.
            int A = Random.Range(0, m_bCount.Count - 2);
            m_uCount = m_bCount[A];
            m_bCount.Remove(m_bCount[A]);           
        }
        else
        {
            m_uCount = 0;
        }
        return m_uCount;
    }

    public void ResetArmsCountList()
    {
        m_bCount.Clear();
        // Starts at 1, so button 0 is never in the pool.
        for (int i = 1; i < m_lstArmsBtn.Count; i++)
        {
            m_bCount.Add(i);
        }
    }

    public void MagicAlpha()
    {       
        m_bDoMagicAlpha = false;
        for (int nIndex = 0; nIndex < m_lstArmsBtn.Count; nIndex++)
        {
            TweenAlpha tweenAlpha = m_lstArmsBtn[nIndex].f_MagicAlpha;

            tweenAlpha.duration = 0.2f;
            tweenAlpha.PlayForward();
        }
    }
    
    
    public void ClickPlayerArmsBtn(bool bIsPlayer, string sSoliderName)
    {
        if (m_dictSoliderIndex.ContainsKey(sSoliderName))
        {
            // Names that are not in m_dictSoliderIndex are ignored.
            m_lstArmsBtn[m_dictSoliderIndex[sSoliderName]].AutoFightClickBtn(bIsPlayer, false);
        }
    }

    public void ClickEnemyArmsBtn(bool bIsPlayer, int index)
    {
        // Indices at or beyond the button count are ignored.
        if (index < m_lstArmsBtn.Count)
        {
            m_lstArmsBtn[index].AutoFightClickBtn(bIsPlayer, false);
        }
        
    }

    public void BatteryAddArms(bool bIsPlayer, int index, bool bUseMp= true)
    {
        m_lstArmsBtn[index].BatteryAddArms(bIsPlayer, bUseMp);
    }

    public void SetArmsStateInvoke(int index)
    {
        m_lstArmsBtn[index].SetArmsStateInvoke();
    }

    //更新自动上兵下标队列
    public void UpdateAutoIndex(int uIndex)
    {
        // Decrements the order label of every queued button from position uIndex onward. For
        // example, with queue [2,5,7] labelled 1,2,3, removing 5 leaves [2,7]; UpdateAutoIndex(1)
        // then changes 7's label from 3 to 2.
        for (int i = uIndex; i < SCR_AutoArmsBtn.m_lstAutoArmsIndex.Count; ++i)
        {
            int uNewCount = int.Parse(m_lstArmsBtn[SCR_AutoArmsBtn.m_lstAutoArmsIndex[i]]._AutoIndex.text);
            m_lstArmsBtn[SCR_AutoArmsBtn.m_lstAutoArmsIndex[i]]._AutoIndex.text = (--uNewCount).ToString();
        }
    }

    //从自动上兵下标队列中移除某一值
    public int RemoveNumIndex(int m_uIndex)
    {
        // Only finds a value's position and does not remove it; returns -1 when the value is
        // absent. Callers must use it before removing the value.
        for (int i = 0; i < SCR_AutoArmsBtn.m_lstAutoArmsIndex.Count; ++i)
        {
            if (SCR_AutoArmsBtn.m_lstAutoArmsIndex[i] == m_uIndex)
            {
                return i;
            }
        }
        return -1;
    }

    //战斗结算完后重置建造个数
    public void ResetAllArmBtnBuildCount()
    {
        for (int i = 0; i < m_lstArmsBtn.Count; ++i)
        {
            m_lstArmsBtn[i].ResetBuildCount();
        }
    }
     
    public void SetRestTipActive(bool bIsActive)
    {
        for (int i = 0 ; i < m_lstArmsBtn.Count ;++i)
        {
                m_lstArmsBtn[i]._goRestTip.SetActive(bIsActive);
        }
    }

    public int f_ArmsCount
    {
        get { return m_lstArmsBtn.Count; }
    }

    /// <summary>
    /// Returns the live list, not a copy. SCR_AutoArmsBtn keeps this reference and indexes into it.
    /// </summary>
    public List<SCR_ArmsBtn> f_lstArmsBtn
    {
        get { return m_lstArmsBtn; }
    }

    //显示人口消耗列表
    public void ShowPopulationConsume()
    {
        for (int i = 0; i < m_lstArmsBtn.Count; ++i)
        {
            SCR_ShowArmsPopulation scrShowPopulation = m_lstArmsBtn[i]._populationConsume.GetComponent<SCR_ShowArmsPopulation>();
            if (scrShowPopulation != null)
            {
                scrShowPopulation.ShowPopulationConsume();
            }
        }
    }

    public void SetCanRefreshSoldier(bool bCanRefresh)
    {
        for (int i = 0; i < m_lstArmsBtn.Count; ++i)
        {
            // Enables every button's collider, undoing the pvp disable in AddArmsItem. bCanRefresh
            // is not read.
            m_lstArmsBtn[i]._goSelfChild.GetComponent<BoxCollider>().enabled = true;
        }
    }

    //隐藏人口消耗列表
    public void HidePopulationConsume()
    {
        for (int i = 0; i < m_lstArmsBtn.Count; ++i)
        {
            SCR_ShowArmsPopulation scrShowPopulation= m_lstArmsBtn[i]._populationConsume.GetComponent<SCR_ShowArmsPopulation>();
            if (scrShowPopulation != null)
            {
                scrShowPopulation.HidePopulationConsume();
            }
        }
    }

    void OnDestroy()
    {
        // Handlers are removed from all four events. C# ignores removing a handler that was never
        // added, so the side-specific events need no check.
        SCR_Dll2Unity.CollectGuideEvent -= CollectGuide;
        SCR_Dll2Unity.ShowTaskGoalEvent -= ShowTaskGoal;
        SCR_Dll2Unity.ClickPlayerArmsBtnEvent -= ClickPlayerArmsBtn;
        SCR_Dll2Unity.ClickEnemyArmsBtnEvent -= ClickEnemyArmsBtn;
    }

    public string[] f_arrArmsName
    {
        get { return m_arrArmsName; }
    }

    public TweenPosition f_ArmsMgrTweenPos
    {
        get { return m_tweenPosition; }
    }

    public TweenScale f_ArmsMgrTweenScale
    {
        get { return m_tweenScale; }
    }

    public bool f_bDoMagicAlpha
    {
        get { return m_bDoMagicAlpha; }
        set { m_bDoMagicAlpha = value; }
    }

    public bool f_bBattery
    {
        get { return m_bBattery; }
        set { m_bBattery = value; }
    }

    public Vector3 f_vecGridLocalPos
    {
        get { return m_vecGridLocalPos; }
    }

    /// <summary>
    /// Cleared only in Awake and otherwise only exposed through this property.
    /// </summary>
    public List<int> f_CountSoliderlst
    {
        get { return m_CountSoliderlst; }
    }
}
