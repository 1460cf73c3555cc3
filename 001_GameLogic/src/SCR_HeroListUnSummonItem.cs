/*
 * Displays one not-yet-summoned hero in the list: its name, soul stone progress and a shared hero
 * icon. A click advances the soul stone unlock tutorial, requests the summon, and releases the
 * list's guide lock. If the player lacks enough stones, it also opens a single HeroStoneWay window
 * showing where to get them. It also listens for the win-hero background event and attaches a
 * SCR_WinHeroBGMgr to the given object once.
 */
using UnityEngine;
using GameLogic.Common.Icon;
using GameLogic.Common.Audio;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Framework;

public class SCR_HeroListUnSummonItem : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored. SCR_HeroListWnd reads f_goHeroObj from it.
    /// </summary>
    static SCR_HeroListUnSummonItem ms_instance;
    public static SCR_HeroListUnSummonItem f_instance{ get { return ms_instance; } }

    public Transform _goHeroPicParent;
    public UILabel _DisName;
    public UILabel _Level;
    public UILabel _SliderLabel;

    public UISlider _SoulStone;


    /// <summary>
    /// Holds the stone-way window created by CreatGui. SCR_HeroListWnd.GetStoneWay records it.
    /// </summary>
    private GameObject m_goHeroObj;
    public GameObject f_goHeroObj
    {
        get { return m_goHeroObj; }
    }

    private string m_sHeroName;
    private int m_uStone;
    private int m_uNeed;
    private GameObject m_goCommonHero;

    void Awake()
    {
        if(ms_instance == null)ms_instance = this;
        UIEventListener.Get(gameObject).onClick += OnBtnClick;
        // Every instance subscribes here; OnDestroy removes the handler again.
        SCR_Dll2Unity.SetWinHeroBgEvent += SetWinHeroBg;
    }
    /// <summary>
    /// 显示英雄item
    /// </summary>
    public void ShowItem(string sHeroName,string sHeroDisname,string sImgId,int uStone,int uNeedStone)
    {
        m_sHeroName = sHeroName;
        _DisName.text = sHeroDisname;
        // Float division, so 3 of 10 stones fills the slider to 0.3.
        _SoulStone.value = (float)uStone / uNeedStone;
        m_uStone = uStone;
        m_uNeed = uNeedStone;
        _SliderLabel.text = uStone + "/" + uNeedStone;
        float fScale = CSBaseScaleValueCfg.GetData("英雄列表头像缩放").f_fItemScale;
        // The icon object is created on the first call only and reinitialized on later calls.
        if(m_goCommonHero == null)m_goCommonHero = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goHeroPicParent,fScale);
        // The icon quality always comes from stage 1's out-of-battle quality.
        string sQuality = CSStageCfg.GetData(1).f_sOutBattleQuality;
        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_goCommonHero,sQuality, sImgId, 1,false);
    }

    private void OnBtnClick(GameObject go)
    {
        CSAudioMgr.PlaySound("点击界面正确响应");
        if (SCR_GuideMgr.m_sCurGuide == "灵魂石解锁")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide("灵魂石解锁");
            // Sets the next tutorial step to whatever follows the "加成就" entry in the guide config.
            SCR_GuideMgr.m_sCurGuide = CSGuideCfg.GuideInfoDict["加成就"].SNextGuideName;
        }
        I_Unity2Dll.SummonHero(m_sHeroName);
        // Expects the list scroll component two levels up the hierarchy.
        transform.parent.parent.GetComponent<SCR_HeroListScroll>().GuideFinish();
        // Stones below the requirement open the acquisition window.
        if (m_uStone < m_uNeed ) CreatGui();
    }
    private void CreatGui()
    {
        // Opens at most one window while the list window's record is empty; closing it clears that
        // record.
        if (SCR_HeroListWnd.f_instance.f_lstStoneway.Count == 0)
        {
            GameObject gui = I_Unity2Dll.CreateGameObject("HeroStoneWay");
            gui.transform.parent = SCR_HeroListWnd.f_instance.gameObject.transform;
            gui.transform.localPosition = Vector3.zero;
            gui.transform.localScale = Vector3.one;
            GameObject ob = gui.transform.GetChild(0).gameObject;
            // Hides the window's first child right after creation.
            ob.SetActive(false);
            SCR_HeroStoneWay commonBase = gui.GetComponent<SCR_HeroStoneWay>();
            commonBase.SetHeroStoneInfo(m_sHeroName,false);
            m_goHeroObj = gui;
            // Called after SetHeroStoneInfo, so the summon-stone requirement is chosen while the
            // record is still empty.
            SCR_HeroListWnd.f_instance.GetStoneWay();
        }
    }
    void SetWinHeroBg(string sHeroName, string sHeroCard,GameObject winHeroBg)
    {
        // Skips objects that already have the component, so repeated events do not stack managers.
        if (!winHeroBg.GetComponent<SCR_WinHeroBGMgr>())
        {
            SCR_WinHeroBGMgr cs = winHeroBg.AddComponent<SCR_WinHeroBGMgr>();
            cs.SetValueWinHeroBg(sHeroName, sHeroCard);
        }
    }
    void OnDestroy()
    {
        SCR_Dll2Unity.SetWinHeroBgEvent -= SetWinHeroBg;
        m_goCommonHero = null;
    }
}
