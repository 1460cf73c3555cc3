/*
 * Plays the star-up result popup. SetHeroRisingStarData fills before and after hero icons, star
 * rows and three property labels, then starts a chain of Invoke steps: success effect, previous
 * hero, arrow, current hero, then the property rows one at a time. Background clicks are ignored
 * until HeroRisingStar runs. The next click skips to the final layout, and a click after that
 * closes the popup, restores the hero model and refreshes hero data. m_bIsEnable marks the
 * sequence as complete, whether it finished by itself or was skipped.
 */
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Item.Hero;
using System.Collections.Generic;
using UnityEngine;

public class SCR_HeroRisingStar : MonoBehaviour
{
    public GameObject[] _goProperty;
    public GameObject _goBackground;
    public GameObject _goSucceedFlag;
    public GameObject _goPreHeroStar;
    public GameObject _goEndHeroStar;
    public GameObject _goPreHero;
    public GameObject _goCurHero;
    public GameObject _goPre;
    public GameObject _goCur;
    public GameObject _goArrow;
    public GameObject _goTips;
    public UILabel[] _labelPreProperty;
    public UILabel[] _labelEndProperty;
    public Transform _goPreCommonHeroParent;
    public Transform _goCurCommonHeroParent;

    /// <summary>
    /// Set in Awake; f_instance returns it for other scripts.
    /// </summary>
    private static SCR_HeroRisingStar ms_instance;
    private string m_sHeroName;
    /// <summary>
    /// Delay before the arrow and before the first property row appears.
    /// </summary>
    private float m_fTime;
    /// <summary>
    /// Property rows appear every 30% of this value, 0.24 s.
    /// </summary>
    private float m_fFlyTime;
    private float m_fFxTime;
    private float m_fSucceedFxTime;
    private int m_uPropertyIndex;
    private bool m_bCanClick;
    /// <summary>
    /// True once every step has shown; until then a click skips ahead instead of closing.
    /// </summary>
    private bool m_bIsEnable;

    private GameObject m_goPreCommonHeroObj;
    private GameObject m_goCurCommonHeroObj;

    void Awake()
    {
        ms_instance = this;
        m_fTime = 0.1f;
        m_fFlyTime = 0.8f;
        m_fFxTime = 1f;
        m_fSucceedFxTime = 3f;
        m_bCanClick = false;
        m_bIsEnable = false;

        UIEventListener.Get(_goBackground).onClick = Exit;
    }

    private void Exit(GameObject go)
    {
        // Clicks before HeroRisingStar runs do nothing, so the opening effect cannot be skipped.
        if (m_bCanClick == false)
        {
            return;
        }
        if (m_bIsEnable)
        {
            I_Unity2Dll.PlaySound("返回关闭按钮");
            Destroy(this.gameObject);

            CSHeroMain.GetHeroMainData(m_sHeroName);
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
            switch (SCR_GuideMgr.m_sCurGuide)
            {
                case "升星":
                    I_Unity2Dll.ShowCommunicationWnd("升星1");
                    break;
            }
        }
        else
        {
            // CancelInvoke stops all pending steps. Every element is then shown at its final
            // state, and each property row is snapped to its tween's end position.
            m_bIsEnable = true;
            CancelInvoke();
            _goTips.SetActive(true);
            _goPreHero.SetActive(true);
            _goCurHero.SetActive(true);
            _goArrow.SetActive(true);
            _goPreHero.transform.localScale = Vector3.one;
            _goCurHero.transform.localScale = Vector3.one;
            _goArrow.GetComponent<Animation>().Stop();
            _goArrow.transform.localPosition = Vector3.zero;
            _goArrow.transform.localScale = Vector3.one;
            for (int i = 0; i < 3; i++)
            {
                _goProperty[i].SetActive(true);
                _goProperty[i].transform.localPosition = _goProperty[i].GetComponent<TweenPosition>().to;
            }
        }
    }

    private void HideAll()
    {
        _goTips.SetActive(false);
        _goPreHero.SetActive(false);
        _goCurHero.SetActive(false);
        _goArrow.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            _goProperty[i].SetActive(false);
        }
    }

    /// <summary>
    /// The two hero icon objects are created on the first call and reused on later calls.
    /// </summary>
    public void SetHeroRisingStarData(string sHeroName, string sIcon, int uPreStar, int uCurStar, string sHeroQuality,
        Dictionary<string, string> dicChangePro)
    {
        m_sHeroName = sHeroName;

        SCR_HeroMainMgr.f_instance.ShowOrHideModel(false);
        HideAll();
        SucceedEffect();
        float uitemScale = CSBaseScaleValueCfg.GetData("升星成功英雄头像缩放").f_fItemScale;

        if (m_goPreCommonHeroObj == null)
        {
            m_goPreCommonHeroObj = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goPreCommonHeroParent, uitemScale);
        }
        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_goPreCommonHeroObj, 
            sHeroQuality, sIcon, 1, true);

        if (m_goCurCommonHeroObj == null)
        {
            m_goCurCommonHeroObj = CSCommonBaseHero.f_instance.CreateCommonBaseHero(_goCurCommonHeroParent, uitemScale);
        }
        CSCommonBaseHero.f_instance.InitCommonBaseHero(m_goCurCommonHeroObj, 
            sHeroQuality, sIcon, 1, true);

        foreach (KeyValuePair<string, string> kv in dicChangePro) 
        {
            // Each value holds "old,new" for one property. The previous value shown is the hero's
            // current value minus the change: current HP 1200 with "1000,1150" gives a change of
            // 150, shown as 1050.0 before and 1200.0 after. Keys other than the three handled are
            // ignored.
            string[] pro = kv.Value.Split(','); // 解析 该属性 变化量
            float ChangeVal = float.Parse(pro[1]) - float.Parse(pro[0]);
            CSHeroProperyData data = CSHeroProperyData.GetData(m_sHeroName, true);
            switch (kv.Key)
            {
                case "生命值":
                    _labelPreProperty[0].text = (data.f_fMaxHP - ChangeVal).ToString("#0.0");
                    _labelEndProperty[0].text = data.f_fMaxHP.ToString("#0.0");
                    break;
                case "防御":
                    _labelPreProperty[1].text = (data.f_fAvoid - ChangeVal).ToString("#0.0");
                    _labelEndProperty[1].text = data.f_fAvoid.ToString("#0.0");
                    break;
                case "攻击":
                    _labelPreProperty[2].text = (data.f_fATK - ChangeVal).ToString("#0.0");
                    _labelEndProperty[2].text = data.f_fATK.ToString("#0.0");
                    break;
                
                default:
                    break;
            }
        }

        SetHeroStar(_goPreHeroStar.transform, _goPreHeroStar.GetComponent<UIGrid>(), uPreStar);
        SetHeroStar(_goEndHeroStar.transform, _goEndHeroStar.GetComponent<UIGrid>(), uCurStar);
    }

    private void SetHeroStar(Transform transParent, UIGrid grid, int uCount)
    {
        // Shifts the row left by 15 units for each star after the first to keep it centred (3
        // stars give -30), then creates the stars and asks the grid to lay them out.
        transParent.localPosition = new Vector3(-15 * (uCount - 1), -90f, 0);
        for (int i = 0; i < uCount; ++i)
        {
            GameObject goStar = GameLogic.Common.CSPrefabMgr.CreateGameObject("Star");
            goStar.transform.parent = transParent;
            goStar.transform.localPosition = Vector3.zero;
            goStar.transform.localScale = Vector3.one;
        }
        grid.repositionNow = true;
    }

    private void PlaySuccessEffect(string sEffectName, Transform transParent, float fExistTime)
    {
        GameObject goEffect = GameLogic.Common.CSPrefabMgr.CreateGameObject(sEffectName);
        goEffect.transform.parent = transParent;
        goEffect.transform.localPosition = Vector3.zero;
        goEffect.transform.localScale = Vector3.one;
        // Each effect is destroyed after its given lifetime, so callers need not clean it up.
        Destroy(goEffect, fExistTime);
    }

    public static SCR_HeroRisingStar f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    private void SucceedEffect()
    {
        _goSucceedFlag.SetActive(true);
        PlaySuccessEffect("SusseedAni", _goSucceedFlag.transform, m_fSucceedFxTime);
        // The success effect lives 3 s, and the next step starts 1 s before it ends, at 2 s.
        Invoke("HeroRisingStar", m_fSucceedFxTime - 1f);
    }

    private void HeroRisingStar()
    {
        m_bCanClick = true;
        PlaySuccessEffect("AdvanceSucceedFx", _goPre.transform, m_fFxTime);
        // The previous hero appears 30% into the effect, 0.3 s.
        Invoke("ShowPreHero", m_fFxTime * 0.3f);
    }

    private void ShowPreHero()
    {
        _goPreHero.SetActive(true);
        Invoke("ShowArrow", m_fTime);
    }

    private void ShowArrow()
    {
        _goArrow.SetActive(true);
        Animation tmpAni = _goArrow.GetComponent<Animation>();
        tmpAni.Play("AdvanceArrow");
        // Waits for the full arrow clip before the current hero's effect begins.
        Invoke("ShowCurHeroEffect", tmpAni["AdvanceArrow"].clip.length);
    }

    private void ShowCurHeroEffect()
    {
        PlaySuccessEffect("AdvanceSucceedFx", _goCur.transform, m_fFxTime);
        Invoke("ShowCurHero", m_fFxTime * 0.3f);
    }

    private void ShowCurHero()
    {
        _goCurHero.SetActive(true);
        m_uPropertyIndex = 0;
        // The first row appears after 0.1 s, then one every 0.24 s.
        InvokeRepeating("DataFlyIn", m_fTime, m_fFlyTime * 0.3f);
    }

    private void DataFlyIn()
    {
        // After the third row the repeat is cancelled, and the popup is marked complete so the
        // next click closes it.
        _goProperty[m_uPropertyIndex++].SetActive(true);
        if (m_uPropertyIndex >= 3)
        {
            CancelInvoke("DataFlyIn");
            m_bIsEnable = true;
            _goTips.SetActive(true);
        }
    }

}
