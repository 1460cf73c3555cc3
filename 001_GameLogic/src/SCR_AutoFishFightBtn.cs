/*
 * Drives the auto-fight toggle button, a slide-in panel for auto-fight settings, and a vertical
 * knob that picks a fort level. Start wires the button click, the reset-button click and the knob
 * drag, and places the knob. OnClickChangeBtnState switches auto fight on or off when
 * ms_bCanAutoFight allows it, while AutofightResetScene sets one of two direction flags that
 * FixedUpdate uses to slide the panel and its background up or down. The knob moves in steps
 * counted in m_fBuildCount, from which m_fBuildlevel and the f_fFortTechLevel value shown on the
 * label are derived.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.SuperMan;
using UnityEngine;


public class SCR_AutoFishFightBtn : MonoBehaviour
{
    private static SCR_AutoFishFightBtn ms_instance;
    /// <summary>
    /// Gate for the toggle: cleared in Start and on the death event, and the click handler does
    /// nothing while it is false.
    /// </summary>
    public static bool ms_bCanAutoFight = false;
    //自动战斗按钮
    public SCR_AutoFight _scrAutoBtn;
    public GameObject _goAutoFightLabel;
    public GameObject _goAutofightResetScene;
    public GameObject _goAutofightResetBtn;
    public GameObject _goFisheyeBtn;
    public GameObject _goAutoFightBackGround;

    public UILabel _goFisheyeLable;
    private UILabel m_lableAutoFight;
    private static bool m_bAutoFightState;
    private bool m_bAutofightReset;
    private bool m_bAutofight;
    private bool m_bFisheyeDrag;
    /// <summary>
    /// True while the panel rests at the bottom, false at the top; it flips only when a slide
    /// reaches its end, and tells AutofightResetScene which way to slide next.
    /// </summary>
    private bool m_bResetbool = true;
    private float m_fFishMoveSpeed = 20f;
    private float m_fFishFinalPosY = -140f;
    private float m_fFishbackground = -146f;
    /// <summary>
    /// These starting values are replaced in InitFishFortLevel.
    /// </summary>
    private float m_fBuildCount = 48;
    private float m_fBuildlevel = 7;
    private float m_fMaxBuildCount = 48;
    private float m_fMaxBuildlevel = 7; //基地满级
    private float m_fAllLevelDis = 100;   //鱼鳍总长度
    private float m_fPreLevelDis = 14.285714f;    //每个基地等级占鱼鳍比例

    private void Awake()
    {
        ms_instance = this;
    }
    private void Start()
    {
        ms_bCanAutoFight = false;
        m_bAutoFightState = false;
        m_lableAutoFight = _goAutoFightLabel.GetComponent<UILabel>();
        _goAutofightResetBtn.SetActive(true);
        _goAutofightResetScene.SetActive(false);
        _goAutoFightBackGround.SetActive(false);
        InitFishFortLevel();
        _goFisheyeLable.text = f_fFortTechLevel.ToString();
        UIEventListener.Get(gameObject).onClick = OnClickChangeBtnState;
        UIEventListener.Get(_goAutofightResetBtn).onClick = AutofightResetScene;
        UIEventListener.Get(_goFisheyeBtn).onDrag = onDragFisheye;
        SCR_Dll2Unity.OnDieEvent += OnDie;
    }


    private void OnDie()
    {
        ms_bCanAutoFight = false;
    }

    private void FixedUpdate()
    {
        if (m_bAutofightReset == true)
        {
            float fPosY = m_fFishFinalPosY;
            float fBackGroundPosY = m_fFishbackground;
            // The position is written before the step is added, so what is drawn trails the stored
            // value by one fixed step; from -140 the panel reaches 140 after 14 steps of 20.
            _goAutofightResetScene.transform.localPosition = new Vector3(660, fPosY, 0);
            _goAutoFightBackGround.transform.localPosition = new Vector3(640, fBackGroundPosY, 0);
            m_fFishFinalPosY += m_fFishMoveSpeed;
            m_fFishbackground += m_fFishMoveSpeed;

            // The flag stays set after arrival; the clamps then hold the panel and background at
            // their end positions on every step.
            if (m_fFishFinalPosY >= 140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, 140, 0);
                m_fFishFinalPosY = 140;
                m_bResetbool = false;
            }
            if (m_fFishbackground >= 146)
            {
                _goAutoFightBackGround.transform.localPosition = new Vector3(640, 146, 0);
                m_fFishbackground = 146;
            }

        }
        if (m_bAutofight == true)
        {
            float fPosY = m_fFishFinalPosY;
            float fBackGroundPosY = m_fFishbackground;
            _goAutofightResetScene.transform.localPosition = new Vector3(660, fPosY, 0);
            _goAutoFightBackGround.transform.localPosition = new Vector3(640, fBackGroundPosY, 0);
            m_fFishbackground -= m_fFishMoveSpeed;
            m_fFishFinalPosY -= m_fFishMoveSpeed;
            if (m_fFishFinalPosY <= -140)
            {
                _goAutofightResetScene.transform.localPosition = new Vector3(660, -140, 0);
                m_fFishFinalPosY = -140;
                m_bResetbool = true;
            }
            // On the way down the background stops at -167, lower than its starting -146, so after
            // the first slide down it rests at -167.
            if (m_fFishbackground <= -167)
            {
                _goAutoFightBackGround.transform.localPosition = new Vector3(640, -167, 0);
                m_fFishbackground = -167;
            }
        }
       
    }

    /// <summary>
    /// 自动战斗按钮按下事件
    /// </summary>
    void OnClickChangeBtnState(GameObject go = null)
    {
        if (!ms_bCanAutoFight)
        {
            return;
        }          
        if (m_bAutoFightState)
        {
            //关闭自动战斗
            if (CSSuperMan.ms_Instance != null)
            {
                CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);
            }
            m_bAutoFightState = false;

            // go is null when the handler is called without a clicked object, and the button's own
            // sprite is changed instead.
            if (go != null)
            {
                UISprite s = go.GetComponent<UISprite>();
                s.spriteName = "自动战斗_正常";
            }
            if (go == null)
            {
                UISprite s = gameObject.GetComponent<UISprite>();
                s.spriteName = "自动战斗_正常";
            }
            //关闭自动战斗
            I_Unity2Dll.ChangeAutoFightState(false);
            // Label text comes from the static text table by id.
            m_lableAutoFight.text = I_StaticTextCfg.GetStaticText(10006);
            _goAutoFightBackGround.SetActive(false);
            _goAutofightResetScene.SetActive(false);
            // If the panel was sliding up or open, it is switched to the downward slide so it
            // starts from the bottom next time; the panel is hidden either way.
            if (m_bAutofightReset == true)
            {
                m_bResetbool = true;
                m_bAutofightReset = false;
                m_bAutofight = true;
            }
            SCR_SkillBtnMgr.ms_Instance.SkillBtnControl(false);
        }
        else
        {
            //开启自动战斗
            if (CSSuperMan.ms_Instance != null)
            {
                CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);
            }
            m_bAutoFightState = true;
            if (go != null)
            {
                UISprite s = go.GetComponent<UISprite>();
                s.spriteName = "托管_正常";
            }
            if (go == null)
            {
                UISprite s = gameObject.GetComponent<UISprite>();
                s.spriteName = "托管_正常";
            }
            //开启自动战斗
            I_Unity2Dll.ChangeAutoFightState(true);
            m_lableAutoFight.text = I_StaticTextCfg.GetStaticText(10004);
            _goAutoFightBackGround.SetActive(false);
            _goAutofightResetScene.SetActive(false);
            SCR_SkillBtnMgr.ms_Instance.SkillBtnControl(true);
        }
    }

    private void AutofightResetScene(GameObject go = null)
    {
        _goAutoFightBackGround.SetActive(true);
        _goAutofightResetScene.SetActive(true);

        // A press in the middle of a slide repeats the current direction, since m_bResetbool
        // changes only at an end.
        if (m_bResetbool == true)
        {
            m_bAutofightReset = true;
            m_bAutofight = false;
        }
        if (m_bResetbool == false)
        {
            m_bAutofightReset = false;
            m_bAutofight = true;
        }
    }

    private void InitFishFortLevel()
    {
        // With 7 fort levels there are 48 steps at 8 per level and 100 / 48 = 2.083 units per
        // step; level 2 starts at step 8, so the knob sits at -50 + 16.67 = -33.33, and step 48 is
        // at 50.
        m_fMaxBuildlevel = CSFortLevelCfg.f_lstAllFortLevel.Count;
        m_fMaxBuildCount = (m_fMaxBuildlevel - 1) * 8;
        m_fBuildlevel = 2;
        m_fBuildCount = (m_fBuildlevel - 1) * 8;
        m_fPreLevelDis = m_fAllLevelDis / m_fMaxBuildCount;
        _goFisheyeBtn.transform.localPosition = Vector3.up * (-50 + m_fPreLevelDis * m_fBuildCount);
        _goFisheyeLable.text = f_fFortTechLevel.ToString();

    }

    private void onDragFisheye(GameObject obj, Vector2 delta)
    {
        float fDis = Mathf.Abs(delta.y);
        // One level step per 6 units of vertical drag; upward steps stop once the level reaches
        // the maximum, and downward steps stop once it reaches 1.
        for (float i = 0; i < fDis; i += 6)
        {
            if (delta.y > 0 && m_fBuildlevel < m_fMaxBuildlevel)
            {
                m_bFisheyeDrag = false;
                // m_bFisheyeDrag is set just before each call and serves as the direction check
                // inside the add and remove methods.
                AddAutoUpgradeFortLevel();
            }
            else if (delta.y < 0 && m_fBuildlevel > 1)
            {
                m_bFisheyeDrag = true;
                DelAutoUpgradeFortLevel(true);
            }
        }
    }

    private void AddAutoUpgradeFortLevel()
    {
        if (m_bFisheyeDrag == false)
        {
            m_fBuildCount += 1;
            _goFisheyeBtn.transform.localPosition += Vector3.up * m_fPreLevelDis;
            // Level = floor(steps / 8 + 1): 47 steps give 6 and 48 give 7. Going down, step 8
            // gives level 2 and step 7 gives 1, which ends the downward drag at step 7.
            m_fBuildlevel = Mathf.Floor(m_fBuildCount / 8 + 1);
            _goFisheyeLable.text = f_fFortTechLevel.ToString();
        }
    }

    private void DelAutoUpgradeFortLevel(bool bDelLoop)
    {
        if (m_bFisheyeDrag == true)
        {
            m_fBuildCount -= 1;
            _goFisheyeBtn.transform.localPosition -= Vector3.up * m_fPreLevelDis;
            m_fBuildlevel = Mathf.Floor(m_fBuildCount / 8 + 1);
            _goFisheyeLable.text = f_fFortTechLevel.ToString();          
        }
    }
    public static bool f_bAutoFightState
    {
        get { return m_bAutoFightState; }
        set { m_bAutoFightState = value; }
    }

    public float f_fFortTechLevel
    {
        get
        {
            // m_fBuildlevel stays between 1 and the number of fort levels, so the index stays
            // within the list.
            int index = (int)(m_fBuildlevel - 1);
            return CSFortLevelCfg.f_lstAllFortLevel[index];
        }
    }

    public static SCR_AutoFishFightBtn f_instance
    {
        get { return ms_instance; }
    }
}
