/*
 * Runs a hero's four-slot skill panel and a local count of skill points. SetHeroSkillData, hooked
 * to a static SCR_Dll2Unity event in Awake and unhooked in OnDestroy, fills each slot with its
 * name, texts, lock state, gold cost and upgrade button, capped by the hero's level. OnEnable asks
 * the server for the point state, and InitSkillPointNum seeds the counter from it. Update then
 * counts the regeneration interval down once per whole second, and SkillLabel redraws the label
 * and decides whether the timer keeps running. GetSKillFlyEndPos must run before AdvanceSkillAni,
 * because it picks the slot that the animation plays on.
 */
using GameLogic.Common;
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using GameLogic.Rpc;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine;
/// <summary>
/// Attached once per panel; Awake stores it in the static ms_instance that f_instance returns, and
/// OnDestroy clears it.
/// </summary>
public class SCR_HeroMainSkill : MonoBehaviour
{
    //武将技能
    public GameObject _goSkillConl;
    /// <summary>
    /// The inspector arrays below are indexed by skill slot. The private per-slot arrays are
    /// allocated with four entries in Awake, so loops driven by inspector array lengths must not
    /// run past four.
    /// </summary>
    public GameObject[] _arrGoSkillBase;
    public UISprite[] _arrSkillImg;
    public UISprite[] _arrskillmoneyPic;
    public GameObject[] _arrgoSkillName;
    public UILabel[] _arrSkillDescription;
    public UILabel[] _arrSkillUpgradeDes;
    public GameObject[] _arrgoBattonBase;
    public GameObject[] _arrGoMask;
    public GameObject[] _arrGoUpgrade;
    public UILabel[] _arrLabelMoney;
    public static SCR_HeroMainSkill ms_instance;
    public GameObject[] _skillObj;
    public GameObject[] _arrgoskillDescription;
    public GameObject[] _arrSkillLevel;
    public GameObject[] _arrgoGoldTips;

    private UILabel m_SkillConlabel;
    private UILabel[] m_arrSkillNamelabel;
    private UISprite[] m_arrSpriteUp;
    private UISprite[] m_arrSpriteSkill;
    private BoxCollider[] m_arrBoxSkillUpgrade;
    private string[] m_arrSkillName;
    private int[] m_arrSkillLevel;
    private int[] m_arrMoney;
    private string m_sShowHeroName;
    private string m_sShowTime;
    /// <summary>
    /// Sprite names shown on locked slots by SetHeroSkillData, one per slot index.
    /// </summary>
    private string[] m_arrSkillStageImg = new string[]{"英雄进阶技能_白_正常","英雄进阶技能_绿_正常",
        "英雄进阶技能_蓝_正常","英雄进阶技能_紫_正常"};
    /// <summary>
    /// Maps each upgrade button to its slot index so OnBtnPress can find the slot from the pressed
    /// object.
    /// </summary>
    private Dictionary<GameObject, int> m_dicSkillIndex = new Dictionary<GameObject, int>();
    private Transform m_transUIRoot;
    private int m_uCurStage;
    private int m_uAdvanceStage;
    /// <summary>
    /// Slot chosen by GetSKillFlyEndPos and read later by AdvanceSkillAni and SkillAniReverse.
    /// </summary>
    private int m_uCurSkillIndex;
    private float m_fCountIndex;
    /// <summary>
    /// Cap on stored skill points, read from config in Awake.
    /// </summary>
    private int m_fNumSkillMax;
    /// <summary>
    /// Current point count; the value 5 holds only until InitSkillPointNum sets the server's count.
    /// </summary>
    private float m_uSkillPointNum = 5;
    /// <summary>
    /// Seconds already elapsed toward the next point.
    /// </summary>
    private float m_fCurTime;
    /// <summary>
    /// Length in seconds of one regeneration interval.
    /// </summary>
    private float m_fNumTime;
    /// <summary>
    /// True while the regeneration countdown should tick in Update; SkillLabel turns it on below
    /// the cap and off at the cap.
    /// </summary>
    private bool m_bConSkill;
    private bool[] m_barrIsPlay;

    private Animation m_ani;
    void Awake()
    {
        // Kept hidden until SkillConNow runs after the first InitSkillPointNum, so no default
        // count is shown.
        _goSkillConl.SetActive(false);
        m_bConSkill = false;
        m_transUIRoot = SCR_MainLineRoot.f_instance.f_transfrom;
        m_arrSkillName = new string[4];
        m_arrSkillLevel = new int[4];
        m_arrMoney = new int[4];
        m_arrSpriteUp = new UISprite[4];
        m_barrIsPlay = new bool[4];
        m_arrSpriteSkill = new UISprite[4];
        m_arrBoxSkillUpgrade = new BoxCollider[4];
        m_arrSkillNamelabel = new UILabel[4];
        m_SkillConlabel = _goSkillConl.GetComponent<UILabel>();
        m_dicSkillIndex.Clear();

        // Each upgrade button gets press and click handlers, and the gold-tip object in the same
        // slot gets OnGoldClick. Adding the same button twice to the dictionary would throw.
        for (int i = 0; i < _arrGoUpgrade.Length; i++)
        {
            m_arrSpriteUp[i] = _arrGoUpgrade[i].GetComponent<UISprite>();
            m_arrBoxSkillUpgrade[i] = _arrGoUpgrade[i].GetComponent<BoxCollider>();
            UIEventListener.Get(_arrGoUpgrade[i]).onClick = OnBtnClick;
            UIEventListener.Get(_arrGoUpgrade[i]).onPress = OnBtnPress;
            UIEventListener.Get(_arrgoGoldTips[i]).onClick = OnGoldClick;
            m_dicSkillIndex.Add(_arrGoUpgrade[i], i);
        }

        for (int i = 0; i < _arrgoskillDescription.Length; i++)
        {
            UIEventListener.Get(_arrgoskillDescription[i]).onPress = OnSkillDesBtn;
        }

        for (int i = 0; i < _skillObj.Length; i++)
        {
            m_arrSpriteSkill[i] = _skillObj[i].GetComponent<UISprite>();
        }

        for (int i = 0; i < _arrgoSkillName.Length; i++)
        {
            m_arrSkillNamelabel[i] = _arrgoSkillName[i].GetComponent<UILabel>();
        }
        ms_instance = this;
        //装载事件	
        SCR_Dll2Unity.SetHeroSkillDataEvent += SetHeroSkillData;
        // Config values are read once per panel, so changes to them need a new panel instance.
        m_fNumSkillMax = CSBattleValueCfg.GetData("技能点上限").num;
        // The config value is in minutes; for example 10 becomes 600 seconds.
        m_fNumTime = CSBattleValueCfg.GetData("技能点回复时间").num*60;
    }

    void OnEnable()
    {
        // Runs each time the panel is enabled, so the point state is refreshed on every reopen.
        CSGac2GasShellCall.RetSkillPointNum();
    }

    void SkillConNow()
    {
        _goSkillConl.SetActive(true);
    }

    void Update()
    {
        if (m_bConSkill)
        {
            // Compares whole seconds before and after adding deltaTime, so the text is rebuilt
            // once per second; for example 74.98 to 75.01 crosses from 74 to 75.
            int iCurTime = (int)m_fCurTime;
            m_fCurTime += Time.deltaTime;
            int iCurseconds = (int)m_fCurTime;

            if (iCurTime != iCurseconds)
            {
                // Remaining time as mm:ss. With a 600 s interval and 75.3 s elapsed, 524.7 s
                // remain, giving 8 minutes and 44 seconds, shown as "08:44".
                int tmin = (int)((m_fNumTime - m_fCurTime)/60);
                int sec = (int)((m_fNumTime - m_fCurTime) % 60);
                m_sShowTime = tmin.ToString("00") + ":" + sec.ToString("00"); 
                // When the interval ends, the timer restarts and one point is added locally, so
                // the label again shows the full interval.
                if (m_fCurTime >= m_fNumTime)
                {
                    m_fCurTime = 0;
                    m_uSkillPointNum++;
                    tmin = (int)((m_fNumTime - m_fCurTime) / 60);
                    sec = (int)((m_fNumTime - m_fCurTime) % 60);
                    m_sShowTime = tmin.ToString("00") + ":" + sec.ToString("00"); 
                }
                SkillLabel();
            }
        }
    }

    void SkillLabel()
    {
        // The previous running state is kept so that a change from stopped to running (for
        // example, spending a point at the cap) restarts the countdown below.
        bool tempIsNoFull = m_bConSkill;
        m_SkillConlabel.color = new Color(0/255f, 49/255f, 90/255f);
        // Three exclusive cases: at or above the cap the timer stops; between zero and the cap it
        // shows the count and time; at zero only the wait is shown, in red. A negative count
        // matches none, so the text is left as it was.
        if (m_uSkillPointNum >= m_fNumSkillMax)
        {
            m_SkillConlabel.text = "剩余技能点:" + m_uSkillPointNum + "(MAX)";
            m_bConSkill = false;
        }
        if (m_uSkillPointNum > 0 && m_uSkillPointNum < m_fNumSkillMax)
        {
            m_SkillConlabel.text = "剩余技能点:" + m_uSkillPointNum + "(" + m_sShowTime + ")";
            m_bConSkill = true;
        }
        if (m_uSkillPointNum == 0)
        {
            m_SkillConlabel.text = m_sShowTime + " 后获取1技能点";
            m_SkillConlabel.color = Color.red;
            m_bConSkill = true;
        }

        // Restarts from a full interval only on the stopped-to-running change, so spending a point
        // while already below the cap keeps the current countdown.
        if (tempIsNoFull == false && m_bConSkill)
        {
            m_fCurTime = 0;
            int tmin = (int)((m_fNumTime - m_fCurTime) / 60);
            int sec = (int)((m_fNumTime - m_fCurTime) % 60);
            m_sShowTime = tmin.ToString("00") + ":" + sec.ToString("00");
        }
    }

    /// <summary>
    /// Pressing shows the pressed sprite. Releasing resets the button from the skill level against
    /// the cap set by the hero's level: below the cap the button is enabled; at or above it the
    /// button is disabled and the gold tip shown.
    /// </summary>
    void OnBtnPress(GameObject go, bool isPressed)
    {
        if (isPressed == true)
        {
            // Lookup throws for objects not registered in Awake; only upgrade buttons are wired to
            // this handler.
            int index = m_dicSkillIndex[go];
            for (int i = 0; i < m_dicSkillIndex.Count; i++)
            {
                if (i == index)
                {
                    m_arrSpriteUp[i].spriteName = "英雄进阶加号_按下";
                }
            }
        }

        else
        {
            int index = m_dicSkillIndex[go];
            for (int i = 0; i < m_dicSkillIndex.Count; i++)
            {
                if (i == index)
                {
                    // A hero with no data is treated as level 1.
                    int iHeroLevel =  CSHeroData.GetHeroData(m_sShowHeroName)!=null? CSHeroData.GetHeroData(m_sShowHeroName).f_uCurHeroLevel:1;
                    // Slot indexes are passed 1-based to the skill config, so slot 0 is skill 1.
                    int iSkillLevel = CSHeroSkillData.RetSkillMaxLevel(iHeroLevel, i + 1);
               
                    if (m_arrSkillLevel[i] < iSkillLevel)
                    {
                        m_arrSpriteUp[i].spriteName = "英雄进阶加号_正常";
                        _arrgoGoldTips[i].SetActive(false);
                        m_arrBoxSkillUpgrade[i].enabled = true;
                    }
                    if (m_arrSkillLevel[i] >= iSkillLevel)
                    {
                        m_arrSpriteUp[i].spriteName = "英雄进阶加号_不可用";
                        _arrgoGoldTips[i].SetActive(true);
                        m_arrBoxSkillUpgrade[i].enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the panel for the pressed description entry and hides every other one; on release
    /// every panel is hidden.
    /// </summary>
    void OnSkillDesBtn(GameObject go, bool isPressed)
    {
        for (int i = 0; i < _arrgoskillDescription.Length; i++)
        {
            if (go == _arrgoskillDescription[i]&&isPressed!=false)
            {
                _arrgoBattonBase[i].SetActive(true);
            }
            else
            {
                _arrgoBattonBase[i].SetActive(false);
            }
        }
    }

    void OnBtnClick(GameObject go)
    {
        // If the skill-upgrade guide step is active, any upgrade click closes that step before the
        // upgrade is tried.
        if (SCR_GuideMgr.m_sCurGuide == "英雄技能升级")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
            SCR_TournamentShiftBtn.ms_instace.CheckGuideofElitebtn();
        }
        for (int i = 0; i < _arrGoUpgrade.Length; i++)
        {
            if (go == _arrGoUpgrade[i])
            {
                int iGoldCount = CSInitIntegral.f_uGoldCoin;
                // Needs both enough gold for this slot's cached cost and at least one point.
                if (iGoldCount >= m_arrMoney[i] && m_uSkillPointNum > 0)
                {
                    I_Unity2Dll.PlaySound("兵种技能升级");
                    // The point is spent locally before the server answers; SkillLabel may start
                    // the countdown if the count drops below the cap.
                    m_uSkillPointNum--;
                    SkillLabel();
                    CSGac2GasShellCall.UpgradeHeroSkillLevel(m_sShowHeroName, m_arrSkillName[i], i + 1);

                    CSHeroFightSkillCfg tempFightSkillCfg = CSHeroFightSkillCfg.GetData(m_arrSkillName[i]);
                    string strtemp = tempFightSkillCfg != null ? tempFightSkillCfg.f_sSkillUpgradeDescription : "";
                    CSShowWaveLabel.ShowWaveLabel(strtemp, new Vector3(430, 0, 0), false, 1f, false);

                }
                else
                {
                    if (iGoldCount < m_arrMoney[i])
                    {
                        SCR_HeroMainMgr.f_instance.GoldAdd(go);
                        CSShowWaveLabel.ShowWaveLabel("当前金钱不足", new Vector3(430, 0, 0), false, 1f, true);
                    }
                    if (m_uSkillPointNum == 0)
                    {
                        SkillPointAdd();
                        CSShowWaveLabel.ShowWaveLabel("技能点数不足", new Vector3(430, 0, 0), false, 1f, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recolours each cost label for the given gold amount, yellow if affordable and red if not.
    /// The cost is looked up again from the current skill level instead of the cached m_arrMoney.
    /// </summary>
    public void SetGoldState(int GoldCount)
    {
        for (int i = 0; i < m_arrSkillName.Length; i++)
        {
            int i_SkillLevel = CSHeroSkillData.GetSkillLevel(m_arrSkillName[i]);
            int i_SkillMoney = CSUpgradeHeroSkillMoneyCfg.GetMoney(i_SkillLevel, i + 1);

            if (GoldCount >= i_SkillMoney)
            {
                _arrLabelMoney[i].color = Color.yellow;
            }
            else
            {
                _arrLabelMoney[i].color = Color.red;
            }
        }
    }

    /// <summary>
    /// Hides the hero model and opens the point-purchase window as a child of the hero main
    /// manager, resetting its local position and scale so it sits at the parent's origin.
    /// </summary>
    public void SkillPointAdd()
    {

        SCR_HeroMainMgr.f_instance.ShowOrHideModel(false);
        GameObject goBuySkillPointWnd = GameLogic.Common.CSPrefabMgr.CreateGameObject("BuySkillPointWnd");
        goBuySkillPointWnd.transform.parent = SCR_HeroMainMgr.f_instance.gameObject.transform;
        goBuySkillPointWnd.transform.localPosition = Vector3.zero;
        goBuySkillPointWnd.transform.localScale = Vector3.one;
    }
    public static SCR_HeroMainSkill f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    public int f_uCurStage
    {
        get
        {
            return m_uCurStage;
        }
        set
        {
            m_uCurStage = value;
        }
    }
    /// <summary>
    /// Clicking the gold tip over a capped slot shows a message that a skill's level may not exceed
    /// the hero's level.
    /// </summary>
    void OnGoldClick(GameObject go)
    {
        Vector3 v3 = new Vector3(350, 180, 0);
        CSShowWaveLabel.ShowWaveLabel("技能等级不可超过英雄等级", v3, false, 1f, true);
    }

    /// <summary>
    /// Maps an advance stage to a slot: 1 to 0, 2 to 1, 4 to 2, and any other value (such as 3 or
    /// 5) to 3. It returns that slot image's world position and remembers the slot for
    /// AdvanceSkillAni.
    /// </summary>
    public Vector3 GetSKillFlyEndPos(int uStage)
    {
        switch (uStage)
        {
            case 1: m_uCurSkillIndex = 0; break;
            case 2: m_uCurSkillIndex = 1; break;
            case 4: m_uCurSkillIndex = 2; break;
            default: m_uCurSkillIndex = 3; break;
        }
        m_uAdvanceStage = uStage;
        return _arrSkillImg[m_uCurSkillIndex].gameObject.transform.position;
    }
    /// <summary>
    /// Plays the enter clip on the remembered slot and schedules the return clip for when the enter
    /// clip ends.
    /// </summary>
    public void AdvanceSkillAni()
    {
        Animation tempAni = _skillObj[m_uCurSkillIndex].GetComponent<Animation>();
        tempAni.Play("HeroMainSkill_Enter");
        Invoke("SkillAniReverse", tempAni["HeroMainSkill_Enter"].clip.length);
    }
    void SkillAniReverse()
    {
        Animation tempAni = _skillObj[m_uCurSkillIndex].GetComponent<Animation>();
        tempAni.Play("HeroMainSkill_Return");
    }
    void OnDestroy()
    {
        //卸载事件	
        SCR_Dll2Unity.SetHeroSkillDataEvent -= SetHeroSkillData;
        ms_instance = null;
    }
    /// <summary>
    /// The caller's arrays are indexed by slot up to the lengths of the label, image and mask
    /// arrays, so each needs at least that many entries.
    /// </summary>
    public void SetHeroSkillData(string sHeroName, string[] arrSkillName, string[] arrSkillImg, string[] arrSkillDescription, bool[] arrSkillState)
    {
        m_sShowHeroName = sHeroName;
        // Stores the caller's array reference; SetGoldState and OnBtnClick read names from it
        // later.
        m_arrSkillName = arrSkillName;
        int iCoinCount = CSInitIntegral.f_uGoldCoin;
        for (int i = 0; i < m_arrSkillNamelabel.Length; i++)
        {

            CSHeroFightSkillCfg tempFightSkillCfg = CSHeroFightSkillCfg.GetData(arrSkillName[i]);
            // A skill with no fight config gets empty name and texts instead of failing.
            string sSkillDescription = tempFightSkillCfg != null ? tempFightSkillCfg.f_sSkillDescription : "";
            string sSkillUpgrade = tempFightSkillCfg != null ? tempFightSkillCfg.f_sSkillUpgrade : "";
            string sSkillName = tempFightSkillCfg != null ? tempFightSkillCfg.f_sSkillName : "";
            _arrSkillDescription[i].text = sSkillDescription;
            _arrSkillUpgradeDes[i].text = sSkillUpgrade;
            _arrSkillUpgradeDes[i].color = new Color(245f / 255f, 1f, 2f / 255f);
            int iTmpSkillLevel = CSHeroSkillData.GetSkillLevel(arrSkillName[i]);
            // Cost is looked up from the skill's current level and its 1-based slot, and cached
            // for OnBtnClick.
            int iTmpMoney = CSUpgradeHeroSkillMoneyCfg.GetMoney(iTmpSkillLevel, i + 1);
            m_arrSkillLevel[i] = iTmpSkillLevel;
            m_arrMoney[i] = iTmpMoney;
            // Unlocked skills show their level after the name, for example "name LV 3"; locked
            // ones show only the name.
            if (arrSkillState[i])
            {
                m_arrSkillNamelabel[i].text = sSkillName + " LV " + m_arrSkillLevel[i];
            }
            if (!arrSkillState[i])
            {
                m_arrSkillNamelabel[i].text = sSkillName;
            }
            _skillObj[i].transform.localScale = Vector3.one;
        }

        for (int j = 0; j < _arrSkillImg.Length; j++)
        {
            _arrSkillImg[j].spriteName = arrSkillImg[j];
        }

        int iHeroLevel = CSHeroData.GetHeroData(sHeroName) != null ? CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevel : 1;

        for (int i = 0; i < _arrGoMask.Length; ++i)
        {
            int iSkillLevel = CSHeroSkillData.RetSkillMaxLevel(iHeroLevel, i + 1);

            // A locked slot shows its mask, its base and its stage sprite, and hides the upgrade
            // button and gold tip.
            _arrGoMask[i].SetActive(!arrSkillState[i]);
            _arrSkillLevel[i].SetActive(false);
            _arrGoUpgrade[i].gameObject.SetActive(arrSkillState[i]);
            _arrgoGoldTips[i].SetActive(arrSkillState[i]);
            _arrGoSkillBase[i].SetActive(!arrSkillState[i]);
            if (!arrSkillState[i])
            {
                m_arrSpriteSkill[i].spriteName = m_arrSkillStageImg[i];
            }
            // Cost and button state are set only for unlocked slots whose level does not exceed
            // the hero-level cap. Any other slot, including one above the cap, gets its cost
            // hidden.
            if (arrSkillState[i] && m_arrSkillLevel[i] <= iSkillLevel)
            {

                if (m_arrSkillLevel[i] < iSkillLevel)
                {
                    m_arrSpriteUp[i].spriteName = "英雄进阶加号_正常";
                    m_arrBoxSkillUpgrade[i].enabled = true;
                    _arrgoGoldTips[i].SetActive(false);
                    // While a guide runs and the skill-upgrade guide is not finished, buttons are
                    // disabled; CreateWireFrame later enables slot 0 for that guide.
                    if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished("英雄技能升级"))
                    {
                        m_arrSpriteUp[i].spriteName = "英雄进阶加号_不可用";
                        m_arrBoxSkillUpgrade[i].enabled = false;
                        _arrgoGoldTips[i].SetActive(false);
                    }
                }
                if (m_arrSkillLevel[i] >= iSkillLevel)
                {
                    m_arrSpriteUp[i].spriteName = "英雄进阶加号_不可用";
                    m_arrBoxSkillUpgrade[i].enabled = false;
                    _arrgoGoldTips[i].SetActive(true);
                }
                _arrskillmoneyPic[i].spriteName = "金币";
                _arrLabelMoney[i].gameObject.SetActive(true);
                // Custom "#" format: 12500 shows as "12,500", while a cost of 0 gives an empty
                // string.
                _arrLabelMoney[i].text = m_arrMoney[i].ToString("###,###,###");

                if (m_arrMoney[i] > iCoinCount)
                {
                    _arrLabelMoney[i].color = Color.red;
                }
                else
                {
                    _arrLabelMoney[i].color = Color.yellow;
                }
            }
            else
            {
                _arrskillmoneyPic[i].spriteName = "";
                _arrLabelMoney[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks the slot whose index equals m_uCurStage. On enter the old animation is cleared first,
    /// so an out-of-range stage plays nothing. On return it is not cleared, so the last chosen
    /// animation is reversed.
    /// </summary>
    public void PlayAni(bool bIsEnter = true)
    {
        if (bIsEnter)
        {
            m_ani = null;
        }
        for (int i = 0; i < _skillObj.Length; ++i)
        {
            if (i == m_uCurStage)
            {
                m_ani = _skillObj[i].GetComponent<Animation>();
                break;
            }
        }

        if (m_ani != null)
        {
            if (bIsEnter)
            {
                m_ani.Play("HeroMainSkill_Enter", PlayMode.StopAll);
            }
            else
            {
                m_ani.Play("HeroMainSkill_Return", PlayMode.StopAll);
            }
        }
    }
    /// <summary>
    /// Only a failure shows a message. In both cases it calls CSHeroMain.GetHeroMainData for the
    /// shown hero, then plays the level-label animation (only when a LevelLabel child exists) and
    /// the cost-label animation for that slot.
    /// </summary>
    public void UpgradeSkillEnd(bool bSuc, int uIndex)
    {
        string str = bSuc ? "   " : "技能升级失败";
        if (!bSuc)
        {
            CSShowWaveLabel.ShowWaveLabel(str, new Vector3(477, 100, 0), bSuc, 1f, true);
        }

        CSHeroMain.GetHeroMainData(m_sShowHeroName);
        Transform tempTran = _arrSkillLevel[uIndex].transform.FindChild("LevelLabel");


        if (tempTran != null)
        {
            Animation tempAni = _arrSkillLevel[uIndex].GetComponent<Animation>();
            if (tempAni != null)
            {
                tempAni.Play();
            }
        }
        Animation VoiceAni = _arrLabelMoney[uIndex].GetComponent<Animation>();
        if (VoiceAni != null)
        {
            if (_arrLabelMoney[uIndex] != null)
                VoiceAni.Play();
        }
    }

    /// <summary>
    /// Seeds the count and elapsed seconds from the server. The display subtracts one more second:
    /// with 600 s and 100 s elapsed, it shows "08:19". The countdown starts only below the cap,
    /// then the label is revealed through SkillConNow.
    /// </summary>
    public void InitSkillPointNum(int uPointNum, int uNextPointTime)
    {
        m_uSkillPointNum = uPointNum;
        m_fCurTime = uNextPointTime;
        int tmin = (int)((m_fNumTime - m_fCurTime-1) / 60);
        int sec = (int)((m_fNumTime - m_fCurTime-1) % 60);
        m_sShowTime = tmin.ToString("00") + ":" + sec.ToString("00");
        if(m_uSkillPointNum < m_fNumSkillMax)
        {
            m_bConSkill = true;
        }
        SkillLabel();
        Invoke("SkillConNow",m_fCountIndex);
    }

    /// <summary>
    /// Finds the Upgrade button under the first child and converts its world position into UIRoot
    /// local space. It draws a guide frame of the sprite's size below it, then enables slot 0,
    /// which SetHeroSkillData disables during guides.
    /// </summary>
    public void CreateWireFrame()
    {
        GameObject goUpgrade = base.gameObject.transform.GetChild(0).Find("Upgrade").gameObject;//unity坐标
        Vector3 v3 = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(goUpgrade.transform.position);

        UISprite spr = goUpgrade.GetComponent<UISprite>();
        CSWireFrame.CreateWireFrame(v3, spr.width, spr.height, CSWireFrame.TipPos.Down, "点击为士兵升级技能", false, true, true, false);

        SetUpgradeSkillBtn();
    }

    private void SetUpgradeSkillBtn()
    {
        m_arrSpriteUp[0].spriteName = "英雄进阶加号_正常";
        m_arrBoxSkillUpgrade[0].enabled = true;
        _arrgoGoldTips[0].SetActive(false);
    }
}
