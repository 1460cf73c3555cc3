/*
 * Animates one hero's experience bar from the pre-battle level and experience to the new ones.
 * Init shows the old state and caches each level's cap. SetExp picks the target fraction and a
 * per-second rate so that the fill takes m_fShowTime (0.4 s), and Update advances the bar until it
 * is done. m_bAddExp and m_bUpgrade act as a small state machine: both set means the first leg of
 * a level-up, only m_bUpgrade means the second leg, and only m_bAddExp means a plain fill.
 * UpgradeEndState skips straight to the final values.
 */
using UnityEngine;

public class SCR_UpgradeHero : MonoBehaviour {

    public UISprite _spriteCard;
    public UILabel _labelExp;
    public UILabel _labelExpLevel;
    public UISlider _sliderExp;
    public GameObject _goExpTips;
    public GameObject _goStar;

    private string m_sHeroName;

    private int m_uPreLevel;
    private int m_uCurLevel;
    private int m_uPreExp;
    private int m_uCurExp;
    private int m_uAddExp;
    private int m_uPreMaxExp;
    private int m_uCurMaxExp;
    private float m_fEndExp;

    private float m_fDeltaExp;
    private float m_fShowTime;

    private bool m_bUpgrade;
    private bool m_bAddExp;

    private void Awake()
    {
        m_bUpgrade = false;
        m_bAddExp = false;
        _goStar.SetActive(false);
        _goExpTips.SetActive(false);

        m_fShowTime = 0.4f;
    }

    public void Init(string sHeroName, int uPreLevel, int uPreExp, int uCurLevel, int uCurExp, int uAddExp)
    {
        m_sHeroName = sHeroName;

        m_uPreLevel = uPreLevel;
        m_uCurLevel = uCurLevel;
        m_uPreExp = uPreExp;
        m_uCurExp = uCurExp;
        m_uAddExp = uAddExp;

        m_uPreMaxExp = GameLogic.Framework.I_Unity2Dll.RetHeroLevelExp(uPreLevel);
        m_uCurMaxExp = GameLogic.Framework.I_Unity2Dll.RetHeroLevelExp(uCurLevel);

        _labelExp.text = "EXP +" + m_uAddExp;
        _labelExpLevel.text = uPreLevel.ToString();
        _sliderExp.value = (float)m_uPreExp / m_uPreMaxExp;
        _spriteCard.spriteName = GameLogic.Framework.I_Unity2Dll.RetDeathSprite(m_sHeroName);
    }

    public void SetExp()
    {
        if (m_uCurLevel > m_uPreLevel)
        {
            m_bAddExp = true; ;
            m_bUpgrade = true;
            m_fEndExp = (float)m_uCurExp / m_uCurMaxExp;
            // The rate covers the rest of the old bar plus the new level's fraction; e.g. 50/100
            // rising to 30/200 gives end 0.15 and rate (0.5 + 0.15) / 0.4 = 1.625 per second. Only
            // one wrap of the bar is animated.
            m_fDeltaExp = ((1 - (float)m_uPreExp / m_uPreMaxExp) + m_fEndExp) / m_fShowTime;
        }
        else
        {
            m_bAddExp = true;
            m_bUpgrade = false;
            m_fEndExp = (float)(m_uPreExp + m_uAddExp) / m_uPreMaxExp;
            // e.g. 50/100 plus 20 gives end 0.7 and rate 0.2 / 0.4 = 0.5 per second.
            m_fDeltaExp = (float)m_uAddExp / m_uPreMaxExp / m_fShowTime;
        }
    }

    public void UpgradeEndState()
    {
        m_bAddExp = false;
        m_bUpgrade = false;
        _labelExpLevel.text = m_uCurLevel.ToString();
        _sliderExp.value = (float)m_uCurExp / m_uCurMaxExp;

        if(m_uCurLevel > m_uPreLevel)
        {
            DoUpgradeTips();
        }
    }

    void Update()
    {
        if(m_bAddExp && m_bUpgrade)
        {
            _sliderExp.value = _sliderExp.value + m_fDeltaExp * Time.deltaTime;

            // Clearing m_bAddExp here lets the second block below start the second leg in the same
            // frame, from 0.
            if(_sliderExp.value >= 1)
            {
                m_bAddExp = false;
                _sliderExp.value = 0;
            }
        }

        if(!m_bAddExp && m_bUpgrade)
        {
            _sliderExp.value = _sliderExp.value + m_fDeltaExp * Time.deltaTime;

            if(_sliderExp.value >= m_fEndExp)
            {
                m_bUpgrade = false;
                _sliderExp.value = m_fEndExp;
                _labelExpLevel.text = m_uCurLevel.ToString();
                DoUpgradeTips();
            }
        }

        if(m_bAddExp && !m_bUpgrade)
        {
            _sliderExp.value = _sliderExp.value + m_fDeltaExp * Time.deltaTime;

            if(_sliderExp.value >= m_fEndExp)
            {
                m_bAddExp = false;
                _sliderExp.value = m_fEndExp;
            }
        }
    }

    void DoUpgradeTips()
    {
        _goExpTips.SetActive(true);
    }  

    /// <summary>
    /// Turns on the first uStarCount children of _goStar in hierarchy order and hides the rest;
    /// e.g. 3 with five children shows three.
    /// </summary>
    void SetStarCount(int uStarCount)
    {
        _goStar.SetActive(true);

        int j = 1;
        foreach(Transform trans in _goStar.transform)
        {
            if(j <= uStarCount)
            {
                trans.gameObject.SetActive(true);
                j++;
            }
            else
            {
                trans.gameObject.SetActive(false);
            }
        }
    }
}
