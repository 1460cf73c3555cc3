/*
 * Handles one passive skill button. A click fires the skill through CSBattleSkillMgr, grays the
 * icon and starts a cooldown, which SCR_PassiveBtnCDMgr runs and ends by calling WarmClick. Press
 * and release send press and put-up calls to CSHeroPassiveSkillOpMgr, and after a click the put-up
 * waits 1 s. In the configured hero level the button stays hidden and unclickable until the hero
 * control guide is finished; CreateWireFrame shows it again with a guide frame.
 */
using UnityEngine;
using GameLogic;
using GameLogic.InitData;
using GameLogic.SuperMan;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Config.PassiveSkill;
using GameLogic.Guide;
using GameLogic.Fight.PassiveSkillOp;
using GameLogic.Framework;

public class SCR_PassiveSkillBtn : MonoBehaviour {
    /// <summary>
    /// Static, so it holds whichever button ran Awake last when several exist.
    /// </summary>
    public static SCR_PassiveSkillBtn _instance;
    public UISprite _goSkillSprite;
    public GameObject _goCDMask;
    public Animation _goaniSkill;
    private string m_sSkillName;
    private string m_sHeroName;
    private string m_sNormalSprite;
    private string m_sGraySprite;
    private bool m_bIsClick;

    /// <summary>
    /// Set in Init; StartSkillBtnCD needs it, so Init must run before the first click.
    /// </summary>
    private SCR_PassiveBtnCD csrPassiveBtnCD;


    public void WarmClick()
    {
        _goaniSkill.Play("CDOver");
        EndSkillBtnCD();
    }


    public string f_sSkillName
    {
        set
        {
            m_sSkillName = value;
        }
    }

    public string f_sHeroName
    {
        set
        {
            m_sHeroName = value;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        UIEventListener.Get(_goSkillSprite.gameObject).onClick = DoClickEvent;
        UIEventListener.Get(_goSkillSprite.gameObject).onPress = this.DoPressEvent;
        string strFieldId = CSBattleStrValueCfg.GetData("可添加英雄").Value;
        string sCurLevel = CSSceneMgr.f_sCurFieldId;
        if (sCurLevel == strFieldId && !I_Unity2Dll.CheckFinished("英雄控制指引"))
        {
            ControlSkillBtn(false);
        }
    }

    /// <summary>
    /// f_sSkillName must be set first, because both sprite names are looked up by it.
    /// </summary>
    public void Init()
    {
        m_sNormalSprite = CSHeroPassiveSkillDetailCfg.GetData(m_sSkillName).f_sNormalSprite;
        m_sGraySprite = CSHeroPassiveSkillDetailCfg.GetData(m_sSkillName).f_sGraySprite;
        _goSkillSprite.spriteName = m_sNormalSprite;
        csrPassiveBtnCD = _goCDMask.GetComponent<SCR_PassiveBtnCD>();
    }

    private void DoClickEvent(GameObject go)
    {
        if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
        {
            SCR_GuideMgr.DestroyGuideMark();
            CSCommunication._isStartCrowdAttackGuide = true;
            _goSkillSprite.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        // m_bIsClick stops a release from putting the skill up early; the DoPutup invoked 1 s
        // later clears it.
        if (I_Unity2Dll.f_bGameStart)
        {
            m_bIsClick = true;
            DoPress();
            Invoke("DoPutup", 1.0f);
            StartSkillBtnCD();
            CSBattleSkillMgr.f_instance.DoPassiveSkill(m_sSkillName, m_sHeroName);
            I_Unity2Dll.PlaySound("点击界面正确响应");
            CSSuperMan.ms_Instance.Clear();
        }
    }

    private void DoPressEvent(GameObject go, bool bIsPress)
    {
        if (I_Unity2Dll.f_bGameStart)
        {
            if (bIsPress)
            {
                DoPress();
                CSSuperMan.ms_Instance.Clear();
            }
        }
        // Releases are handled even before the game starts, so each press is matched by a put-up
        // unless a click's delayed put-up is still pending.
        if (!bIsPress && !m_bIsClick)
        {
            DoPutup();
        }
    }

    private void DoPress()
    {
        CSHeroPassiveSkillOpMgr.DoPassiveSkillPress(m_sSkillName, m_sHeroName);
    }

    public void DoPutup()
    {
        m_bIsClick = false;
        CSHeroPassiveSkillOpMgr.DoPassiveSkillPutup(m_sSkillName);
    }

    private void StartSkillBtnCD()
    {
        _goaniSkill.Play("Button");
        _goCDMask.SetActive(true);
        csrPassiveBtnCD.f_bCDIsShow = true;
        _goSkillSprite.spriteName = m_sGraySprite;
    }

    private void EndSkillBtnCD()
    {
        _goSkillSprite.spriteName = m_sNormalSprite;
    }

    public void CreateWireFrame()
    {
        // The parent's world position is converted into UIRoot local space, where the wire frame
        // is placed.
        Vector3 pos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(transform.parent.position);
        CSWireFrame.CreateWireFrame(pos, _goSkillSprite.width, _goSkillSprite.height, CSWireFrame.TipPos.Up, "使用群攻技能", false, true, true);
        _goSkillSprite.alpha = 1f;
        _goSkillSprite.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    public void ControlSkillBtn(bool isOpen)
    {
        _goSkillSprite.gameObject.GetComponent<BoxCollider>().enabled = isOpen;
        // Alpha is zeroed first, so a closed button is invisible as well as unclickable.
        _goSkillSprite.alpha = 0f;
        if (isOpen)
        {
            _goSkillSprite.alpha = 1f;
        } 
    }

    void OnDestroy()
    {
        // Cancels a pending delayed put-up so it does not run after the button is gone.
        if (IsInvoking("DoPutup"))
        {
            CancelInvoke("DoPutup");
        }
    }
}
