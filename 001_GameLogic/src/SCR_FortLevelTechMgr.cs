/*
 * Drives the base-upgrade button in a battle's HUD as a scene singleton. Start shows only the
 * fifth of six child indicators and takes the level cap from user-owned tech keys or the map. It
 * loads the next level's cost, cooldown and sprites from CSFortLevelCfg and wires the lock
 * button's click. Each frame, an upgrade in progress fills the cooldown sprite at 1/CD per second,
 * and an idle button shows whether the externally set MP covers the next level. A click spends MP
 * and starts the fill. AutoUpgradeLevel starts the fill without spending MP and waits for
 * AutoUpgradeLevelFinish. The class also creates progress bars and answers order checks for
 * SCR_FortLevelItem.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Guide;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Framework;

public class SCR_FortLevelTechMgr : MonoBehaviour
{
    public UIGrid _progressGrid;
    public GameObject _notClickSprite;
    public UILabel _upgradeConsume;
    public UISprite _cdSprite;
    public UISprite _LittleMagic;
    public UISprite _FortButtonbase;
    public GameObject _unlockObj;
    public UIButton _lockUIButton;
    /// <summary>
    /// Set in Awake by the first instance; SCR_FortLevelItem.Init reads it, so it needs Awake to
    /// have run first.
    /// </summary>
    public static SCR_FortLevelTechMgr ms_instance;

    public UILabel _showLevel;
    public GameObject _goFortControlDisabled;  //基地控制

    /// <summary>
    /// Looked up by IsOrderUpgrade with level minus two; a missing key makes the Dictionary indexer
    /// throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, GameObject> m_dicFortLevelItem;   //从0~255的基地强化技能预制集合
    private Dictionary<string, int> m_dicStudiedTech;         //已研究项

    private List<SCR_FortLevelItem> m_lstFortLevelItem;       //已激活基地升级项
    private List<SCR_FortTechItem> m_lstFortTechItem;       

    /// <summary>
    /// Written from outside through f_uCurMP; SetSprite compares it with the next level's consume
    /// cost.
    /// </summary>
    private int m_uCurMP = 0;          //当前魔法值
    /// <summary>
    /// Farmer count taken from the "初始农民" tech value; it scales the per-collection MP in the
    /// recovery speed.
    /// </summary>
    private int m_uCount = 0;       //当前农民数
    private float m_fHeight;    //自身高度
    private float m_fWidth;     //自身宽度
    private float m_fUpgradSpeed;   //基地升级速度

    private SCR_ArmsBtnMgr m_csArmsBtnMgr;

    private GameObject m_tipsObj;
    private GameObject m_goFortFX;
    private GameObject[] m_arrgoFortLittleMagic;
    private GameObject m_goFortpick;
    private GameObject[] m_goFortIndex;



    /// <summary>
    /// Next level's per-second recovery plus per-collection MP times farmers, e.g. 5 + 2 × 3 = 11.
    /// </summary>
    private int m_uValueSpeed = 10;
    private float m_fTimeCount = 0;
    private float m_fCurLevel;    //当前基地等级
    /// <summary>
    /// Starts at 1 and is overwritten in Start by break-limit tech values or by the fixed cap of 8
    /// on two maps.
    /// </summary>
    private float m_fMaxFortLevel = 1;    //最大基地等级
    private bool m_bIsUpgradeing = false;
    private bool m_bIsPress = false;
    public  bool m_bIsGuide = false;
    private bool m_bIsClick = true;
    /// <summary>
    /// While set, Update leaves a full cooldown sprite alone and waits for AutoUpgradeLevelFinish
    /// instead of finishing itself.
    /// </summary>
    private bool m_bIsAutoUpgrade = false;    //是否自动升级
    private bool m_bIsFort = false;
    private string m_sNormalSprite;
    private string m_sPressedSprite;
    private string m_sDisabledSprite;
    private string m_sNormalBottonBase = "魔法底盘01";
    private string m_sDisabledBottonBase = "魔法底盘01灰";
    private string m_sNormalLittleMagic = "小魔法";
    private string m_sDisabledLittleMagic = "小魔法灰";

    void Awake()
    {
        // The static event holds a reference to this object, so OnDestroy removes the handler
        // again.
        SCR_Dll2Unity.OnDieEvent += OnDie;
        // A second instance logs an error but keeps the first as the singleton; it is still
        // subscribed to OnDie.
        if (ms_instance == null)
        {
            ms_instance = this;
        }
        else
        {
            Debug.LogError("已存在SCR_FortLevelTechMgr");
        }
        
    }

	// Use this for initialization
    void Start()
    {
        // Needs at least six children, or GetChild throws; only the child at index 4 stays active.
        m_goFortIndex = new GameObject[6];
        gameObject.SetActive(true);
        UISprite uisprite = gameObject.GetComponent<UISprite>();
        uisprite.spriteName = "透明贴图";
        for (int i = 0; i < 6; i++)
        {
			m_goFortIndex[i] = gameObject.transform.GetChild(i).gameObject;
			if (i != 4)
			{
				m_goFortIndex[i].SetActive(false);
			}
			if (i == 4)
			{
				m_goFortIndex[i].SetActive(true);
			}
        }
		m_bIsFort = false;
        m_dicFortLevelItem = new Dictionary<int, GameObject>();
        m_dicStudiedTech = new Dictionary<string, int>();   

        m_lstFortLevelItem = new List<SCR_FortLevelItem>();
        m_lstFortTechItem = new List<SCR_FortTechItem>();

         Vector4 vec4 = gameObject.GetComponent<UISprite>().drawingDimensions;

        m_fHeight = vec4.w - vec4.y;
        m_fWidth = vec4.z - vec4.x;

        Dictionary<string, string> dicUserOwn = SCR_AccountDataMgr.f_dicUserFinalOwn;

        m_fCurLevel = CSBattleMgr.f_instance.GetFortLevel(true);
        string strMapId = CSSceneMgr.f_sCurFieldId;
        if (m_bIsFort == true)
        {
            string strKaiQipKeys = SCR_AccountDataMgr.f_dicUserFinalOwn["开启经济"];//解锁上限键
            m_fMaxFortLevel = CSTechnologyCfg.GetData(strKaiQipKeys).f_fValue;//上限其实为具体配置表值
        }
        // The three break-limit keys are checked in order, and each one found overwrites the cap,
        // so the highest one present wins.
        if (dicUserOwn.ContainsKey("突破上限1"))
        {
            
            string strKaiQipKeys = dicUserOwn["突破上限1"];//解锁上限键
            m_fMaxFortLevel = CSTechnologyCfg.GetData(strKaiQipKeys).f_fValue;//上限其实为具体配置表值
        }

        if (dicUserOwn.ContainsKey("突破上限2"))
        {

            string strKaiQipKeys = dicUserOwn["突破上限2"];//解锁上限键
            m_fMaxFortLevel = CSTechnologyCfg.GetData(strKaiQipKeys).f_fValue;//上限其实为具体配置表值
        }

        if (dicUserOwn.ContainsKey("突破上限3"))
        {

            string strKaiQipKeys = dicUserOwn["突破上限3"];//解锁上限键
            m_fMaxFortLevel = CSTechnologyCfg.GetData(strKaiQipKeys).f_fValue;//上限其实为具体配置表值
        }

        // These two maps use a fixed cap of 8 whatever tech the user owns.
        if (strMapId.Contains("FightGoldHill")  //当前地图是黄金山
            || strMapId.Contains("FightThreeHeadsDragon"))
        {
            m_fMaxFortLevel = 8;
        }
		
		// One slot per level up to the cap, truncated to an int; slots stay null unless
		// BuildFortMagic fills them.
		m_arrgoFortLittleMagic = new GameObject[(int)m_fMaxFortLevel];
        if (m_bIsFort == true)
        {
            BuildFortMagic(m_fCurLevel, m_fMaxFortLevel);
        }

        // Hides the upgrade control at the start when the base is already at its cap or on the two
        // fixed-cap maps.
        if (m_fCurLevel == m_fMaxFortLevel || strMapId.Contains("FightGoldHill")
            || strMapId.Contains("FightThreeHeadsDragon"))
        {
            _unlockObj.SetActive(false);
        }

        // Config rows are keyed by level, and RefreshFortState takes the row for the level that
        // comes after the current one.
        float fNextFortLevel = CSFortLevelCfg.GetData(m_fCurLevel).f_fNextFortLevel;

        RefreshFortState(fNextFortLevel);

        m_csArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();
        // Plain assignment replaces any click handlers already on the button instead of adding to
        // them.
        UIEventListener.Get(_lockUIButton.gameObject).onClick = OnClickLock;
    }

    /// <summary>
    /// Picks the label from the population ratio: [0,1] white high, (1,2] green medium, (2,3]
    /// yellow low, above 3 red zero, so 1.5 shows green. A negative value leaves the text as it
    /// was. The label is visible only while the player magic object is active.
    /// </summary>
    public void limitPopulation(float CurPopDex)
    {
       
        if (CurPopDex >= 0 && CurPopDex <= 1)
        {
            _showLevel.color = Color.white;
            _showLevel.text = "高";
        }
        if (CurPopDex >1 && CurPopDex <=2)
        {
            _showLevel.color = Color.green;
            _showLevel.text = "中";
        }
        if (CurPopDex > 2 && CurPopDex <= 3)
        {
            _showLevel.color = Color.yellow;
            _showLevel.text = "低";
        }
        if (CurPopDex > 3)
        {
            _showLevel.color = Color.red;
            _showLevel.text = "零";
        }
        if (SCR_SetCurMagicValue.f_instance != null)
        {
            if (SCR_SetCurMagicValue.f_instance._playerMagic.activeSelf == true)
            {
                _showLevel.gameObject.SetActive(true);
            }
            else
            {
                _showLevel.gameObject.SetActive(false);
            }
        }
        else
        {
            _showLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 构造基地魔法强化
    /// </summary>
    /// <param name="fCurFort"></param>
    /// <param name="fMaxFort"></param>
    public void BuildFortMagic(float fCurFort, float fMaxFort)
    {
        // Lays the dots 12 units apart along the lower half of a circle with radius 55 centred at
        // (-570, -266). Each y is the centre minus the square root, so the formula needs |x + 570|
        // ≤ 55.
        float fLonGap = 12;
        float fx = -564;
        float fy = -320.67f;
        float fox = fx - fLonGap / 2;
        float foy = -321;

        for (int i = 0; i < (int)fMaxFort; i++)
        {
            GameObject goLittleMagic = CSPrefabMgr.CreateGameObject("FortLittleMagica");
            UISprite uiLittle = goLittleMagic.GetComponent<UISprite>();
            goLittleMagic.transform.parent = gameObject.transform.parent;

			//修改缩放大小，尽量不要在预设上修改 
            goLittleMagic.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            goLittleMagic.SetActive(false);

            // Dots below the current level are lit and the rest are grey, so level 3 lights dots 0
            // to 2.
            if (i < fCurFort)
            {
                uiLittle.spriteName = m_sNormalLittleMagic;

            }
            if (i >= fCurFort)
            {
                uiLittle.spriteName = m_sDisabledLittleMagic;

            }
           
            // With an even count of 4, dots 1 and 2 sit at x = -576 and -564, and dots 0 and 3 at
            // -588 and -552 with y ≈ -317.97. The fixed y of -320.67 lies on the same circle.
            if (fMaxFort % 2 != 1)
            {
                if (i == (int)(fMaxFort / 2))
                {
                    goLittleMagic.transform.localPosition = new Vector3(fx, fy, 0);
                }
                if (i == -1 + (int)(fMaxFort / 2))
                {
                    goLittleMagic.transform.localPosition = new Vector3(fx - fLonGap, fy, 0);
                }
                if (i < -1 + (int)(fMaxFort / 2))
                {
                    float fPosx = fx - fLonGap - fLonGap * (-1 + (int)(fMaxFort / 2) - i);
                    float fPosy = Mathf.Abs(Mathf.Sqrt(((55 * 55) - ((fPosx + 570) * (fPosx + 570))))) * -1f - 266;
                    goLittleMagic.transform.localPosition = new Vector3(fPosx, fPosy, 0);
                }
                if (i > fMaxFort / 2)
                {
                    float fPosx = fx + fLonGap * (i - (int)(fMaxFort / 2));
                    float fPosy = Mathf.Abs(Mathf.Sqrt(((55 * 55) - ((fPosx + 570) * (fPosx + 570))))) * -1f - 266;
                    goLittleMagic.transform.localPosition = new Vector3(fPosx, fPosy, 0);
                }
            }


            // With an odd count, the middle dot sits at the circle's bottom (-570, -321). For a
            // count of 3, dots 0 and 2 go to x = -582 and -558 with y ≈ -319.68.
            if (fMaxFort % 2 == 1)
            {
                if (i == (int)(fMaxFort / 2))
                {
                    goLittleMagic.transform.localPosition = new Vector3(fox, foy, 0);
                }

                if (i < (int)(fMaxFort / 2))
                {
                    float fPosx = fox - fLonGap * ((int)(fMaxFort / 2) - i);
                    float fPosy = Mathf.Abs(Mathf.Sqrt(((55 * 55) - ((fPosx + 570) * (fPosx + 570))))) * -1f - 266;
                    goLittleMagic.transform.localPosition = new Vector3(fPosx, fPosy, 0);
                }
                if (i > (int)(fMaxFort / 2))
                {
                    float fPosx = fox + fLonGap * (i - (int)(fMaxFort / 2));
                    float fPosy = Mathf.Abs(Mathf.Sqrt(((55 * 55) - ((fPosx + 570) * (fPosx + 570))))) * -1f - 266;
                    goLittleMagic.transform.localPosition = new Vector3(fPosx, fPosy, 0);
                }
            }

            m_arrgoFortLittleMagic[i] = goLittleMagic;
        }
    }

    /// <summary>
    /// Applies the same lighting rule as BuildFortMagic, skips slots that were never built and
    /// leaves every dot inactive.
    /// </summary>
    public void ChangeFortMagic(float fCurFort,float fMaxFort)
    {

        for (int i = 0; i < m_arrgoFortLittleMagic.Length; i++)
        {

            if (m_arrgoFortLittleMagic[i] == null)
            {
                continue;
            }
            UISprite uilittle = m_arrgoFortLittleMagic[i].GetComponent<UISprite>();
            m_arrgoFortLittleMagic[i].SetActive(false);

            if (i < fCurFort)
            {
                uilittle.spriteName = m_sNormalLittleMagic;
            }
            if (i >= fCurFort)
            {
                uilittle.spriteName = m_sDisabledLittleMagic;
            }
        }
    }

    /// <summary>
    /// Sets the guide flag so the next lock click restores time scale 1; the frame is placed in
    /// UIRoot-local coordinates.
    /// </summary>
    public void CreateFortTechWireFrame()
    {
        m_bIsGuide = true;
        UISprite uisprite = transform.GetComponent<UISprite>();
        UIRoot uiroot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
        CSWireFrame.CreateWireFrame(uiroot.transform.InverseTransformPoint(uisprite.transform.position), uisprite.width, uisprite.height, CSWireFrame.TipPos.Up, "升级基地");

    }

    /// <summary>
    /// 刷新基地强化状态
    /// </summary>
    /// <param name="level"></param>
    public void RefreshFortState(float level)
    {
        _upgradeConsume.text = CSFortLevelCfg.GetData(level).f_uConsume.ToString();
        m_fUpgradSpeed = 1.0f / CSFortLevelCfg.GetData(level).f_uUpgradeCD;
        m_sNormalSprite = CSFortLevelCfg.GetData(level).f_sNormalSprite;
        m_sPressedSprite = CSFortLevelCfg.GetData(level).f_sPressSprite;
        m_sDisabledSprite = CSFortLevelCfg.GetData(level).f_sUnlockedSprite;
    }

    public void ShowFortSprite()
    {
        _notClickSprite.SetActive(false);
    }
    /// <summary>
    /// While this overlay is active, PlayFortEffect also refuses to create the ready effect.
    /// </summary>
    void OnDie()
    {
        _notClickSprite.SetActive(true);
    }

    void Update()
    {
        // Fill grows by speed × deltaTime. On the frame it reaches 1, the logic side is told to
        // finish, and UpGradeLevelFinish resets the fill so this runs once.
        if (m_bIsUpgradeing)
        {
            if (_cdSprite.fillAmount < 1)
            {
                _cdSprite.fillAmount += (m_fUpgradSpeed * Time.deltaTime);
            }
            else
            {
                if (!m_bIsAutoUpgrade)
                {
                    GameLogic.Framework.I_Unity2Dll.FortUpgradeFinish();
                    UpGradeLevelFinish();
                }
            }
        }
        // Runs after the block above, so a finish in this frame already refreshes the sprites in
        // the same frame.
        if (!m_bIsUpgradeing)
        {
            SetSprite();
        }
        // A press held for 0.5 seconds shows the tips panel once.
        if (m_bIsPress)
        {
            m_fTimeCount += Time.deltaTime;
            if (m_fTimeCount >= 0.5f)
            {
                m_bIsPress = false;
                ShowTips();
            }
        }

        
    }

    public void FortControl(bool IsPlay)
    {
        _goFortControlDisabled.SetActive(IsPlay);     
    }
    //升级顺序与魔法值判定
    private void SetSprite()
    {
        // At the cap, the sprites keep whatever state they were last given.
        if (m_fCurLevel >= m_fMaxFortLevel)
        {
            return;
        }
        float fNextFortLevel = CSFortLevelCfg.GetData(m_fCurLevel).f_fNextFortLevel;

        if (m_uCurMP >= CSFortLevelCfg.GetData(fNextFortLevel).f_uConsume)
        {
            m_bIsClick = true;
            _LittleMagic.spriteName = m_sNormalLittleMagic;
            _FortButtonbase.spriteName = m_sNormalBottonBase;
            _upgradeConsume.color = new Color(13.0f / 255.0f, 240.0f / 255.0f, 1.0f);
            _lockUIButton.gameObject.GetComponent<UISprite>().spriteName = "链条锁_可用";

            // The ready effect appears only when no dialog is showing and the battle-start
            // animation has ended; otherwise it is removed.
            if (!CSCommunication.isShowDialogFrame && SCR_BattleStartPre.f_instance.m_bBattleStartAniEnd)
            {
                PlayFortEffect("FortFx", _lockUIButton.gameObject.transform);
            }
            else
            {
                DestroyFortEffect();
            }
        }
        else
        {
            m_bIsClick = false;
           _LittleMagic.spriteName = m_sDisabledLittleMagic;
           _FortButtonbase.spriteName = m_sDisabledBottonBase;
            _upgradeConsume.color = Color.grey;
            _lockUIButton.gameObject.GetComponent<UISprite>().spriteName = "链条锁_不可用";

            DestroyFortEffect();
        }
    }

    void PlayFortEffect(string sEffectName, Transform transParent)
    {
        // At most one effect exists at a time, and none is created while the click blocker is
        // showing.
        if (m_goFortFX != null || _notClickSprite.activeSelf)
            return;

        m_goFortFX = GameLogic.Common.CSPrefabMgr.CreateGameObject(sEffectName);
        m_goFortFX.transform.parent = transParent;
        m_goFortFX.transform.localPosition = new Vector3(-5, 0, 0);
        m_goFortFX.transform.localScale = Vector3.one;
    }

    void DestroyFortEffect()
    {
        if (m_goFortFX != null)
        {
            GameObject.Destroy(m_goFortFX);
            m_goFortFX = null;
        }
    }

    void OnClickLock(GameObject go)
    {
        SCR_GuideMgr.DestroyGuideMark();
        //判断引导是否完成    
        if (GameLogic.Framework.I_Unity2Dll.CheckFinished("基地升级") == false)
            SCR_GuideMgr.FinishedGuide("基地升级");

        // Restores normal time once the guide frame from CreateFortTechWireFrame has been shown.
        if (m_bIsGuide == true)
        {//开始流逝时间
            Time.timeScale = 1;
        }
        // A click while upgrading or at the cap does nothing; only an unaffordable level shows the
        // bubble.
        if (!m_bIsUpgradeing && m_fCurLevel < m_fMaxFortLevel && m_bIsClick == true)
        {
            m_bIsUpgradeing = true;
            float fNextFortLevel = CSFortLevelCfg.GetData(m_fCurLevel).f_fNextFortLevel;
            //初始农民
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("初始农民")
                && CSSceneMgr.f_sCurFieldId != "autoTest")
            {
                string strFarmerKey = SCR_AccountDataMgr.f_dicUserFinalOwn["初始农民"];
                m_uCount = (int)CSTechnologyCfg.GetData(strFarmerKey).f_fValue;
            }
            m_uValueSpeed = CSFortLevelCfg.GetData(fNextFortLevel).f_uSecondRecovery 
                            + I_Unity2Dll.RetBattleValueCfgNum("采集兵每次采集魔法值") * m_uCount;

            _unlockObj.gameObject.SetActive(false);
            // MP is spent now, but the level only rises after the fill completes and
            // FortUpgradeFinish is called.
            CSBattleMgr.f_instance.Unity2DllUseMP(CSFortLevelCfg.GetData(fNextFortLevel).f_uConsume);

            // Shows the pick effect after 1 s and hides it at 1.5 s; FortPickFalse needs FortPick
            // to have run first.
            Invoke("FortPick", 1.0f);
            Invoke("FortPickFalse", 1.5f);
        }
        else if (!m_bIsClick)
        {
            float x  = _lockUIButton.GetComponent<UISprite>().height;
            CSBubble.ShowBubble("魔法值不足", _lockUIButton.transform, x, eBubbleType.eBT_FortUpgrade, true, 50f);
        }
    }
    void FortPick()
    {
        GameObject go = CSPrefabMgr.CreateGameObject("Fortpick");
        m_goFortpick = go;
        go.transform.parent = gameObject.transform.parent;
        go.transform.localPosition = new Vector3(-568,-266,0);
        go.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        go.SetActive(true);
    }

    void FortPickFalse()
    {
        m_goFortpick.SetActive(false);
    }

    /// <summary>
    /// Does nothing while the upgrade control is hidden. A press starts the 0.5 s tips timer, and a
    /// release hides the tips.
    /// </summary>
    void OnPressLock(GameObject go, bool bIsPress)
    {
        if (!_unlockObj.activeSelf)
            return;
        if (bIsPress)
        {
            if (IsInvoking("SetCanClick"))
            {
                CancelInvoke("SetCanClick");
            }
            m_fTimeCount = 0;
            m_bIsPress = bIsPress;
        }
        else
        {
            m_bIsPress = false;
            if (m_tipsObj != null && m_tipsObj.activeSelf)
            {
                m_tipsObj.SetActive(false);
            }
            Invoke("SetCanClick", 0.5f);

        }
    }

    void SetCanClick()
    {

    }

    /// <summary>
    /// Created on the first show with the current level's tip text, then reused.
    /// </summary>
    void ShowTips()
    {
        if (m_tipsObj == null)
        {
            m_tipsObj = CSPrefabMgr.CreateGameObject("Tips");
            m_tipsObj.GetComponentInChildren<UILabel>().text = CSFortLevelCfg.GetData(m_fCurLevel).f_sTips;
        }
        m_tipsObj.transform.parent = transform;
        m_tipsObj.transform.localScale = new Vector3(1, 1, 1);
        m_tipsObj.transform.localPosition = new Vector3(0, m_fHeight + 20, 0);
        m_tipsObj.SetActive(true);
    }

    /// <summary>
    /// Reads the new level back from the battle manager and refreshes the arms buttons. Below the
    /// cap, it loads the next level's data and shows the control again. It then redraws the dots
    /// and resets the fill.
    /// </summary>
    void UpGradeLevelFinish()
    {
        m_bIsUpgradeing = false;
        m_bIsAutoUpgrade = false;
        m_fCurLevel = CSBattleMgr.f_instance.GetFortLevel(true);
        m_csArmsBtnMgr.RefreshArms();
        if (m_fCurLevel < m_fMaxFortLevel)
        {
            float fNextFortLevel = CSFortLevelCfg.GetData(m_fCurLevel).f_fNextFortLevel;
            RefreshFortState(fNextFortLevel);
            _unlockObj.SetActive(true);
        }
			ChangeFortMagic(m_fCurLevel, m_fMaxFortLevel);
       
       
        _cdSprite.fillAmount = 0;

    }

    /// <summary>
    /// 制作进度条,下次继续升级
    /// </summary>
    public void CreateBarAddToGridNext(string sSpriteName, float fSpeed, string sLabelText)
    {
        // Same as CreateBarAddToGrid, except it also moves the grid to y = -145.
        _progressGrid.Reposition();
        GameObject goBar = I_Unity2Dll.CreateGameObject("ProgressBar");
        goBar.transform.parent = _progressGrid.transform;
        _progressGrid.transform.localPosition = new Vector3(0, -145, 0);
        goBar.transform.localPosition = Vector3.zero;
        goBar.transform.localScale = Vector3.one;
        _progressGrid.repositionNow = true;
        SCR_ProgressBar csProgressBar = goBar.GetComponent<SCR_ProgressBar>();
        csProgressBar.f_sIconName = sSpriteName;
        csProgressBar.f_fSpeed = fSpeed;
        csProgressBar.f_csFortLevelTechMgr = gameObject.transform.GetComponent<SCR_FortLevelTechMgr>();
        csProgressBar.Init();
        // The label text is set after Init.
        csProgressBar.f_sLabelText = sLabelText;
    }

    /// <summary>
    /// 制作进度条
    /// </summary>
    public void CreateBarAddToGrid(string sSpriteName, float fSpeed, string sLabelText)
    {
        _progressGrid.Reposition();
        GameObject goBar = I_Unity2Dll.CreateGameObject("ProgressBar");
        goBar.transform.parent = _progressGrid.transform;
        goBar.transform.localPosition = Vector3.zero;
        goBar.transform.localScale = Vector3.one;
        _progressGrid.repositionNow = true;
        SCR_ProgressBar csProgressBar = goBar.GetComponent<SCR_ProgressBar>();
        csProgressBar.f_sIconName = sSpriteName;
        csProgressBar.f_fSpeed = fSpeed;
        csProgressBar.f_csFortLevelTechMgr = gameObject.transform.GetComponent<SCR_FortLevelTechMgr>();
        csProgressBar.Init();
        csProgressBar.f_sLabelText = sLabelText;
    }

    //刷新按钮图标
    public void RefreshIcon(string sNormalName, string sPressName)
    {

    }

    //销毁进度条
    public void DestoryBar(GameObject obj)
    {
        // Destroy takes effect at the end of the frame, so the immediate Reposition still counts
        // the bar; repositionNow lays the grid out again afterwards.
        GameObject.Destroy(obj);
        _progressGrid.Reposition();
        _progressGrid.repositionNow = true;
    }

    //按等级升级
    public bool IsOrderUpgrade(int uLevel)
    {
        // Returns false only when uLevel is more than one above the current level and the item
        // stored under uLevel − 2 is not upgrading. With current level 3, uLevel 4 is always
        // allowed.
        SCR_FortLevelItem csFortLevelItem = m_dicFortLevelItem[uLevel - 2].GetComponent<SCR_FortLevelItem>();

        if ((uLevel - I_Unity2Dll.GetFortLevel(true) > 1.0f) && !csFortLevelItem.f_bIsUpgrading)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public Dictionary<string, int> f_dicStudiedTech
    {
        get { return m_dicStudiedTech; }
    }

    public int f_uCurMP
    {
        get { return m_uCurMP; }
        set { m_uCurMP = value; }
    }

    public float f_fHeight
    {
        get { return m_fHeight; }
    }

    public float f_fWidth
    {
        get { return m_fWidth; }
    }

    public SCR_ArmsBtnMgr f_csArmsBtnMgr
    {
        get { return m_csArmsBtnMgr; }
    }

    public void Gradual(bool m_bShowOrHide, UISprite sprite)
    {
        
    }

    public bool f_bIsFort
    {
        get { return m_bIsFort; } 
    }

    /// <summary>
    /// Unlike a click, this spends no MP, does not refresh the farmer count and shows no pick
    /// effect. The caller must later call AutoUpgradeLevelFinish.
    /// </summary>
    public void AutoUpgradeLevel()
    {
        if (!m_bIsUpgradeing)
        {
            m_bIsUpgradeing = true;
            m_bIsAutoUpgrade = true;
            float fNextFortLevel = CSFortLevelCfg.GetData(m_fCurLevel).f_fNextFortLevel;
            m_uValueSpeed = CSFortLevelCfg.GetData(fNextFortLevel).f_uSecondRecovery
                      + I_Unity2Dll.RetBattleValueCfgNum("采集兵每次采集魔法值") * m_uCount;
            _unlockObj.gameObject.SetActive(false);
            
        }
      
    }

    public void AutoUpgradeLevelFinish()
    {
        UpGradeLevelFinish();
    }
    void OnDestroy()
    {
        SCR_Dll2Unity.OnDieEvent -= OnDie;
    }
}
