/*
 * Runs the result screen shown after a hero's stage goes up. ShowAdvanceSucceedWnd resets the
 * panel and starts a timed chain of Invoke calls that reveals each part in turn: the success flag,
 * the old portrait, the arrow, the new portrait, three stat rows and, on skill-unlocking stages,
 * the new skill. InitData fills the labels and portraits, and it reads the hero name that
 * ShowAdvanceSucceedWnd stored, so it must run after that call. Clicks on the background go to
 * Exit. A click mid-sequence jumps to the full view. A later click flies the skill icon away or
 * goes straight to the rune check, then closes the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Load;
using GameLogic.Item.Hero;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_HeroAdvanceSucceed : MonoBehaviour {

    public GameObject _goBackground;
    public GameObject _goSucceedFlag;
    public GameObject _goHp;
    public GameObject _goDefence;
    public GameObject _goSpeed;
    public GameObject _goPreHero;
    public GameObject _goCurHero;
    public GameObject _goPre;
    public GameObject _goCur;
    public GameObject _goArrow;
    public GameObject _goSkill;
    public GameObject _goSkillIcon;
    public GameObject _goSkillName;
    public GameObject _goHeroRuneReturn;

    public Transform _goPreHeroPicParent;
    public Transform _goCurHeroPicParent;

    public UILabel _labelPreName;
    public UILabel _labelCurName;
    public UILabel _labelPreHpValue;
    public UILabel _labelCurHpValue;
    public UILabel _labelHpChangeValue;
    public UILabel _labelPreDefenceValue;
    public UILabel _labelCurDefenceValue;
    public UILabel _labelDefenceChangeValue;
    public UILabel _labelPreSpeedValue;
    public UILabel _labelCurSpeedValue;
    public UILabel _labelSpeedChangeValue;
    public UILabel _labelSkillDescription;

    string m_sHeroName;
    string m_sPreColor;
    string m_sCurColor;
    string m_sSkillIndex;
    Color m_colorPre;
    Color m_colorCur;
    string m_sPreLevel;
    string m_sCurLevel;
    UISprite m_spriteSkillIcon;
    UILabel m_labelSkillName;
    TweenScale m_tweenPreHeroScale;
    TweenScale m_tweenCurHeroScale;
    TweenScale m_tweenSkillIconScale;
    TweenPosition m_tweenSkillIconPos;
    TweenPosition m_tweenHpPos;
    TweenPosition m_tweenDefencePos;
    TweenPosition m_tweenSpeedPos;

    SCR_HeroMainSkill m_scrHeroMainSkill;

    /// <summary>
    /// These are delays in seconds used by the Invoke chain: the step gap, the skill icon flight,
    /// the burst effect lifetime and the opening flag effect lifetime.
    /// </summary>
    float m_fTime = 0.1f;
    float m_fFlyTime = 0.3f;
    float m_fFxTime = 1f;
    float m_fSucceedFxTime = 3f;
    int m_uPreStage;
    int m_uCurStage;
    /// <summary>
    /// m_bHasShowAll is set once every part is visible. m_bIsEnable opens the panel to clicks.
    /// m_bNewSkill marks a stage that unlocks a skill.
    /// </summary>
    bool m_bHasShowAll = false;
    bool m_bIsEnable = false;
    bool m_bNewSkill = false;

    Dictionary<int, int> dicRuneStageNext = new Dictionary<int, int>();

    GameObject m_goPreHeroPicObj;
    GameObject m_goCurHeroPicObj;

    static SCR_HeroAdvanceSucceed ms_instance;
    public static SCR_HeroAdvanceSucceed f_instance { get { return ms_instance; } }

    void Awake()
    {
        // The first instance to wake becomes the static instance. Later instances still initialise
        // themselves but do not replace it.
        if (ms_instance == null)
        {
            ms_instance = this;
        }

        m_tweenPreHeroScale = _goPreHero.GetComponent<TweenScale>();
        m_tweenCurHeroScale = _goCurHero.GetComponent<TweenScale>();
        m_tweenSkillIconScale = _goSkillIcon.GetComponent<TweenScale>();
        m_tweenSkillIconPos = _goSkillIcon.GetComponent<TweenPosition>();
        m_tweenHpPos = _goHp.GetComponent<TweenPosition>();
        m_tweenSpeedPos = _goSpeed.GetComponent<TweenPosition>();
        m_tweenDefencePos = _goDefence.GetComponent<TweenPosition>();
        m_spriteSkillIcon = _goSkillIcon.GetComponent<UISprite>();
        m_labelSkillName = _goSkillName.GetComponent<UILabel>();

        // The background is the click target for the whole screen, so HideAll keeps it active
        // while everything else starts hidden.
        UIEventListener.Get(_goBackground).onClick = Exit;
    }

    void HideAll()
    {
        _goBackground.SetActive(true);
        _goHeroRuneReturn.SetActive(false);
        _goSucceedFlag.SetActive(false);
        _goHp.SetActive(false);
        _goDefence.SetActive(false);
        _goSpeed.SetActive(false);
        _goPreHero.SetActive(false);
        _goCurHero.SetActive(false);
        _goPre.SetActive(false);
        _goCur.SetActive(false);
        _goArrow.SetActive(false);
        _goSkill.SetActive(false);
        _goSkillIcon.SetActive(false);
        _goSkillName.SetActive(false);
    }

    /// <summary>
    /// 升阶成功界面调用
    /// </summary>
    /// <param name="sHeroName">英雄名称</param>
    public void ShowAdvanceSucceedWnd(string sHeroName)
    {
        // The effect and timing chain below rely on MonoBehaviour.Invoke, which only fires while
        // this object is active, so the object is activated first.
        gameObject.SetActive(true);

        GameLogic.Framework.I_Unity2Dll.PlaySound("兵种进阶成功");

        //初始化
        m_bIsEnable = false;
        m_bHasShowAll = false;
        m_sHeroName = sHeroName;
        HideAll();

        //播放升阶成功特效
        SucceedEffect();
    }

    /// <summary>
    /// DLL传回数据
    /// </summary>
    /// <param name="dicChangePro"></param>
    public void InitData(Dictionary<string, string> dicChangePro)
    {
        //阶级相关初始化
        m_uCurStage = CSHeroData.GetHeroData(m_sHeroName).f_uHeroStage;
        // The previous stage is taken as one below the current one. The skill key defaults to the
        // hero name plus the current stage. When the stage matches an entry of f_SkillStage, the
        // key becomes the hero name plus that entry's one-based position. For example, a match at
        // index 0 gives name + "1".
        m_uPreStage = m_uCurStage - 1;
        m_sSkillIndex = m_sHeroName + m_uCurStage;
        m_bNewSkill = false;
        for (int i = 0; i < CSHeroMain.f_SkillStage.Length; i++)
        {
            if (m_uCurStage == CSHeroMain.f_SkillStage[i])
            {
                m_bNewSkill = true;
                m_sSkillIndex = m_sHeroName + (i + 1);
                break;
            }
        }

        int uHeroLevel = CSHeroData.GetHeroData(m_sHeroName).f_uCurHeroLevel;

        string sPreSpinBackground = CSStageCfg.GetData(m_uPreStage).f_sOutBattleQuality;
        string sCurSpinBackground = CSStageCfg.GetData(m_uCurStage).f_sOutBattleQuality;
        string sHeroImgName = CSCardSpriteCfg.GetData(m_sHeroName).f_sSelectSprite;

        // The two portrait objects are created once and reused on later shows. Each show only
        // reparents them and resets their position and scale. Both use the same scale config
        // value.
        if (m_goPreHeroPicObj == null)
        {
            m_goPreHeroPicObj = GameLogic.Common.CSPrefabMgr.CreateGameObject("HeroPicture");
        }
        m_goPreHeroPicObj.transform.parent = _goPreHeroPicParent.transform;
        m_goPreHeroPicObj.transform.localPosition = Vector3.zero;
        m_goPreHeroPicObj.transform.localScale = Vector3.one;
        float preWndScale = CSBaseScaleValueCfg.GetData("进阶成功英雄头像缩放").f_fItemScale;
        SCR_HeroPicture preScrHeroPic = m_goPreHeroPicObj.GetComponent<SCR_HeroPicture>();
        preScrHeroPic.InitHeroPicture(sHeroImgName, sPreSpinBackground, uHeroLevel, -1, preWndScale);

        if (m_goCurHeroPicObj == null)
        {
            m_goCurHeroPicObj = GameLogic.Common.CSPrefabMgr.CreateGameObject("HeroPicture");
        }
        m_goCurHeroPicObj.transform.parent = _goCurHeroPicParent.transform;
        m_goCurHeroPicObj.transform.localPosition = Vector3.zero;
        m_goCurHeroPicObj.transform.localScale = Vector3.one;
        SCR_HeroPicture curScrHeroPic = m_goCurHeroPicObj.GetComponent<SCR_HeroPicture>();
        curScrHeroPic.InitHeroPicture(sHeroImgName, sCurSpinBackground, uHeroLevel, -1, preWndScale);

        m_sPreLevel = CSStageCfg.GetData(m_uPreStage).f_slevel;
        m_sCurLevel = CSStageCfg.GetData(m_uCurStage).f_slevel;

        m_sPreColor = CSStageCfg.GetData(m_uPreStage).f_sColor;
        m_sCurColor = CSStageCfg.GetData(m_uCurStage).f_sColor;
        m_colorPre = GetColor(m_sPreColor);
        m_colorCur = GetColor(m_sCurColor);

        // Each title is built from the stage number, the configured colour name and the level
        // text, and it is tinted with GetColor of that colour name.
        _labelPreName.text = m_uPreStage + "阶·" + m_sPreColor + "色品质" + m_sPreLevel;
        _labelPreName.color = m_colorPre;
        _labelCurName.text = m_uCurStage + "阶·" + m_sCurColor + "色品质" + m_sCurLevel;
        _labelCurName.color = m_colorCur;

        if (m_bNewSkill)
        {
            //技能名称初始化
            m_spriteSkillIcon.spriteName = CSHeroFightSkillCfg.GetData(m_sSkillIndex).f_sSkillImg;
            m_spriteSkillIcon.enabled = true;
            string sSkillName = CSHeroFightSkillCfg.GetData(m_sSkillIndex).f_sSkillName;
            CSHeroFightSkillCfg SkillCfg = CSHeroFightSkillCfg.GetData(m_sSkillIndex);
            // A missing skill config yields an empty description. The sprite and name lookups
            // above run GetData again without that null check.
            string sSkillDescription = SkillCfg != null ? SkillCfg.f_sSkillDescription : "";
            m_labelSkillName.text = sSkillName.ToString();
            _labelSkillDescription.text = sSkillDescription.ToString();
            m_labelSkillName.enabled = true;
        }
        else
        {
            m_spriteSkillIcon.enabled = false;
            m_labelSkillName.enabled = false;
        }
        
        string[] strSplit;
        float fChange;
        foreach (KeyValuePair<string, string> kvp in dicChangePro)
        {
            // Each value is expected as "before,after". For example, "100,120" gives fChange 20. A
            // value without a comma throws IndexOutOfRangeException, and a non-numeric part makes
            // float.Parse throw.
            strSplit = kvp.Value.Split(',');
            fChange = float.Parse(strSplit[1]) - float.Parse(strSplit[0]);

            CSHeroProperyData hero = CSHeroProperyData.GetData(m_sHeroName, true);
            float fHpPre = SCR_HeroMainMgr.f_instance.f_fHpPre;
            float fAtkPre = SCR_HeroMainMgr.f_instance.f_fAtkPre;

            switch (kvp.Key)
            {
                // The HP and attack rows take their previous values from SCR_HeroMainMgr and their
                // current values from CSHeroProperyData. They then recompute fChange as current
                // minus previous, so the parsed delta is replaced for these two rows.
                case "生命":
                    _labelPreHpValue.text = fHpPre.ToString("#0.0");
                    _labelPreHpValue.color = m_colorPre;
                    _labelCurHpValue.text = hero.f_fMaxHP.ToString("#0.0");
                    _labelCurHpValue.color = m_colorCur;
                    fChange = hero.f_fMaxHP - fHpPre;
                    _labelHpChangeValue.text = "( + " + fChange.ToString("#0.0") + " )";
                    break;
                case "防御":
                    // The defence row keeps the parsed delta and derives the previous value as the
                    // current avoid value minus that delta. For example, avoid 30 with delta 5
                    // shows 25.0, then 30.0, then "( + 5.0 )".
                    _labelPreDefenceValue.text = (hero.f_fAvoid - fChange).ToString("#0.0");
                    _labelPreDefenceValue.color = m_colorPre;
                    _labelCurDefenceValue.text = hero.f_fAvoid.ToString("#0.0");
                    _labelCurDefenceValue.color = m_colorCur;
                    _labelDefenceChangeValue.text = "( + " + fChange.ToString("#0.0") + " )";
                    break;
                case "攻击":
                    // The attack figures are written into the labels under the speed row
                    // (_labelPreSpeedValue, _labelCurSpeedValue, _labelSpeedChangeValue).
                    _labelPreSpeedValue.text = fAtkPre.ToString("#0.0");
                    _labelPreSpeedValue.color = m_colorPre;
                    _labelCurSpeedValue.text = hero.f_fATK.ToString("#0.0");
                    _labelCurSpeedValue.color = m_colorCur;
                    fChange = hero.f_fATK - fAtkPre;
                    _labelSpeedChangeValue.text = "( + " + fChange.ToString("#0.0") + " )";
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Maps a colour-name string to a display colour. Three names map to custom RGB values, "白"
    /// gives white and "绿" gives green. Any other string, including null, falls through to black.
    /// </summary>
    Color GetColor(string sColor)
    {
        switch (sColor)
        {
            case "白":
                return Color.white;
            case "绿":
                return Color.green;
            case "蓝":
                return new Color(0.4f, 0.7f, 0.9f, 1.0f);
            case "紫":
                return new Color(0.6f, 0.4f, 0.6f, 1.0f);
            case "橙":
                return new Color(1.0f, 0.38f, 0.0f, 1.0f);
        }
        return Color.black;
    }

    void SucceedEffect()
    {
        //播放英雄进阶成功特效
        _goSucceedFlag.SetActive(true);
        PlaySuccessEffect("SusseedAni", _goSucceedFlag.transform, m_fSucceedFxTime);

        //开始播放英雄升级流程
        Invoke("HeroAdvance", m_fSucceedFxTime - 1);
    }

    void PlaySuccessEffect(string sEffectName, Transform transParent, float fExistTime)
    {
        GameObject effect = GameLogic.Common.CSPrefabMgr.CreateGameObject(sEffectName);
        effect.transform.parent = transParent;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        // Each effect instance removes itself after fExistTime seconds, so repeated shows do not
        // pile up effect objects.
        Destroy(effect, fExistTime);
    }

    void HeroAdvance()
    {
        m_bIsEnable = true;
        _goPre.SetActive(true);
        PlaySuccessEffect("AdvanceSucceedFx", _goPre.transform, m_fFxTime);
        // From here each step schedules the next. The portrait appears 0.3 s into its burst
        // effect, and the arrow 0.1 s later.
        Invoke("ShowPreHero", m_fFxTime * 0.3f);
    }

    void ShowPreHero()
    {
        _goPreHero.SetActive(true);
        m_tweenPreHeroScale.ResetToBeginning();
        m_tweenPreHeroScale.PlayForward();
        Invoke("ShowArrow", m_fTime);
    }

    void ShowArrow()
    {
        _goArrow.SetActive(true);
        Animation panimation = _goArrow.GetComponent<Animation>();
        panimation.Play("AdvanceArrow");
        // The new hero's effect waits for the full length of the arrow clip. This needs the
        // Animation component to hold a clip named AdvanceArrow, or the indexer returns null and
        // the lookup throws.
        Invoke("ShowCurHeroEffect", panimation["AdvanceArrow"].clip.length);
    }

    void ShowCurHeroEffect()
    {
        _goCur.SetActive(true);
        PlaySuccessEffect("AdvanceSucceedFx", _goCur.transform, m_fFxTime);
        Invoke("ShowCurHero", m_fFxTime * 0.3f);
    }

    void ShowCurHero()
    {
        _goCurHero.SetActive(true);
        m_tweenCurHeroScale.ResetToBeginning();
        m_tweenCurHeroScale.PlayForward();
        Invoke("AdvanceDataFlyIn", m_fTime);
    }

    void AdvanceDataFlyIn()
    {
        _goHp.SetActive(true);
        m_tweenHpPos.ResetToBeginning();
        m_tweenHpPos.PlayForward();
        // The three stat rows slide in 0.1 s apart: HP, then defence, then speed.
        Invoke("DefenceFlyIn", m_fTime);
    }

    void DefenceFlyIn()
    {
        _goDefence.SetActive(true);
        m_tweenDefencePos.ResetToBeginning();
        m_tweenDefencePos.PlayForward();
        Invoke("SpeedFlyIn", m_fTime);
    }

    void SpeedFlyIn()
    {
        _goSpeed.SetActive(true);
        m_tweenSpeedPos.ResetToBeginning();
        m_tweenSpeedPos.PlayForward();


        // Without a new skill the chain ends here with m_bHasShowAll still false. In that case the
        // first click only runs ShowAll, and a second click continues.
        if (m_bNewSkill)
        {
            Invoke("ShowSkillEffect", m_fTime);
        }
    }

    void ShowSkillEffect()
    {
        _goSkill.SetActive(true);
        PlaySuccessEffect("AdvanceSucceedFx", _goSkill.transform, m_fFxTime);
        Invoke("ShowSkillIcon", m_fFxTime*0.3f);
    }

    void ShowSkillIcon()
    {
        _goSkillIcon.SetActive(true);
        _goSkillIcon.transform.localScale = Vector3.one;
        _goSkillIcon.transform.localPosition = Vector3.zero;
        // The scale tween's from, to and duration are set again on every show because SkillIconFly
        // changes them to shrink the icon during its flight.
        m_tweenSkillIconScale.from = Vector3.one * 0.2f;
        m_tweenSkillIconScale.to = Vector3.one;
        m_tweenSkillIconScale.duration = m_fTime;
        m_tweenSkillIconScale.ResetToBeginning();
        m_tweenSkillIconScale.PlayForward();
        Invoke("ShowSkillName", m_fTime);
    }

    void ShowSkillName()
    {
        _goSkillName.SetActive(true);

        // Only a skill-unlocking sequence reaches this flag by itself. Once it is set, the next
        // click leaves the screen instead of revealing parts.
        m_bHasShowAll = true;
    }

    void SkillIconFly()
    {
        // Hiding the background also stops further clicks from reaching Exit while the icon is in
        // flight.
        HideOther();

        // An object tagged HeroMainSkill must exist in the scene, or FindGameObjectWithTag returns
        // null and the GetComponent call throws.
        m_scrHeroMainSkill = GameObject.FindGameObjectWithTag("HeroMainSkill").GetComponent<SCR_HeroMainSkill>();

        m_tweenSkillIconScale.from = Vector3.one;
        m_tweenSkillIconScale.to = Vector3.one * 0.5f;
        m_tweenSkillIconScale.duration = m_fFlyTime;
        m_tweenSkillIconPos.from = Vector3.zero;
        // The skill slot's end position for this stage comes from SCR_HeroMainSkill, and
        // InverseTransformPoint re-expresses it in _goSkill's local space. Over 0.3 s the icon
        // then moves there from the origin while shrinking from full size to half.
        m_tweenSkillIconPos.to = _goSkill.transform.InverseTransformPoint(m_scrHeroMainSkill.GetSKillFlyEndPos(m_uCurStage));
        m_tweenSkillIconPos.duration = m_fFlyTime;

        m_tweenSkillIconScale.enabled = true;
        m_tweenSkillIconScale.ResetToBeginning();
        m_tweenSkillIconScale.PlayForward();

        m_tweenSkillIconPos.enabled = true;
        m_tweenSkillIconPos.ResetToBeginning();
        m_tweenSkillIconPos.PlayForward();

        Invoke("SkillIconFlyEnd", m_fFlyTime);
    }

    void SkillIconFlyEnd()
    {
        // Both tweens are disabled so they stop driving the icon after the flight. ShowSkillIcon
        // and SkillIconFly enable and restart them when needed.
        m_tweenSkillIconScale.enabled = false;
        m_tweenSkillIconPos.enabled = false;

        m_scrHeroMainSkill.AdvanceSkillAni();
        SetHeroRuneData();
    }


    void Exit(GameObject go)
    {
        //没有直接显示过来，就直接结束触发
        if (!m_bIsEnable)
        {
            return;
        }

        if (m_bHasShowAll)
        {
            if (m_bNewSkill)
            {
                SkillIconFly();
            }
            else
            {
                SetHeroRuneData();
            }
        }
        else
        {
            m_bHasShowAll = true;
            // CancelInvoke drops every pending step of the chain, and ShowAll then sets the final
            // layout at once. Tweens already playing keep running.
            CancelInvoke();
            ShowAll();
        }
    }

    void SetHeroRuneData() 
    {
        bool bIsRuneScenes = false;
        // Rune slots 1 to 4 are checked in order. The first one whose state is 2 opens the rune
        // return window for this hero and ends the search.
        for (int i = 0; i < 4; i++) //状态等于符文状态时 进入符文界面英雄主界面
        {
            if (CSHeroMain.RetRuneState(m_sHeroName, i + 1) ==2) 
            {
                _goHeroRuneReturn.SetActive(true);
                SCR_HeroRuneReturnWnd.f_instance.SetHeroMainRuneData(m_sHeroName);
                bIsRuneScenes = true;
                break;
            }
        }

        // The screen closes in every case. The hero main model is shown again only when no rune
        // window was opened.
        gameObject.SetActive(false);
        CSHeroMain.GetHeroMainData(m_sHeroName);
        SCR_HeroMainMgr.f_instance.ShowOrHideModel(!bIsRuneScenes);
    }

    void HideOther()
    {
        _goBackground.SetActive(false);
        _goHeroRuneReturn.SetActive(false);
        _goSucceedFlag.SetActive(false);
        _goHp.SetActive(false);
        _goDefence.SetActive(false);
        _goSpeed.SetActive(false);
        _goPreHero.SetActive(false);
        _goCurHero.SetActive(false);
        _goPre.SetActive(false);
        _goCur.SetActive(false);
        _goArrow.SetActive(false);
        _goSkillName.SetActive(false);

        _goSkill.SetActive(true);
        _goSkillIcon.SetActive(true);
    }

    void ShowAll()
    {
        _goSucceedFlag.SetActive(true);
        _goHp.SetActive(true);
        _goDefence.SetActive(true);
        _goSpeed.SetActive(true);
        _goPreHero.SetActive(true);
        _goCurHero.SetActive(true);
        _goPre.SetActive(true);
        _goCur.SetActive(true);
        _goArrow.SetActive(true);

        if (m_bNewSkill)
        {
            _goSkill.SetActive(true);
            _goSkillIcon.SetActive(true);
            _goSkillName.SetActive(true);
            // The icon is placed at its resting scale and position, which an interrupted sequence
            // may not have reached.
            _goSkillIcon.transform.localScale = Vector3.one;
            _goSkillIcon.transform.localPosition = Vector3.zero;
        }
    }
}
