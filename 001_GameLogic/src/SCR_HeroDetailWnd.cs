/*
 * Fills the hero detail panel for one hero name: display name, a portrait, a five-axis radar graph
 * of property scales and labels for attack, HP, recovery, MP cost, damage per second, attack way
 * and description. SetHeroDetailInfo activates the panel and runs Draw, which then calls
 * ShowSelectWnd. CloseDetailWnd hides the panel and restores the hero model when the hero main
 * manager exists.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Item.Equip;
using GameLogic.InitData;
using GameLogic.Framework;
using System.Collections.Generic;

class SCR_HeroDetailWnd : MonoBehaviour
{
    public GameObject _property;
    public GameObject _closeDetailWnd;
    public GameObject _heroPicParent;

    public UILabel _heroName;
    public UILabel _HPValue;
    public UILabel _attackValue;
    public UILabel _recoveryValue;
    public UILabel _mpConsumeValue;
    public UILabel _hurtSecondValue;
    public UILabel _attackWay;
    public UILabel _heroDescValue;
    private string m_sHeroName;
    /// <summary>
    /// Reset to an empty list on each SetHeroDetailInfo; CloseDetailWnd destroys whatever objects
    /// it holds.
    /// </summary>
    private List<GameObject> m_skillList = new List<GameObject>();
    private GameObject m_heroPicObj;
    private List<float> m_fColorScale = new List<float>();

    public void SetHeroDetailInfo(string sHeroName)
    {
        m_skillList = new List<GameObject>();
        gameObject.SetActive(true);
        // Assigned on every call; the assignment replaces the handler rather than adding another.
        UIEventListener.Get(_closeDetailWnd).onClick = CloseDetailWnd;

        m_sHeroName = sHeroName;
        //英雄名字
        string sDisplayName = CSSoldierCfg.GetData(sHeroName).f_sDisplayName;
        _heroName.text = sDisplayName;

        // The portrait is created once, then re-parented and reset to zero local position and unit
        // scale on each call.
        if (m_heroPicObj == null)
        {
            m_heroPicObj = CSPrefabMgr.CreateGameObject("HeroPicture");
        }
        m_heroPicObj.transform.parent = _heroPicParent.transform;
        m_heroPicObj.transform.localPosition = Vector3.zero;
        m_heroPicObj.transform.localScale = Vector3.one;
        SCR_HeroPicture heroPic = m_heroPicObj.GetComponent<SCR_HeroPicture>();
        CSCardSpriteCfg spriteCfg = CSCardSpriteCfg.GetData(m_sHeroName);
        CSHeroData heroData = CSHeroData.GetHeroData(m_sHeroName);
        // Stage, level and star each fall back to 1 when there is no hero data for the name.
        int iStage = heroData != null ? heroData.f_uHeroStage : 1;
        string sSkinName = spriteCfg.f_sSelectSprite;
        string sColor = CSStageCfg.GetData(iStage).f_sOutBattleQuality;
        int iLevel = heroData != null ? heroData.f_uCurHeroLevel : 1;
        int iStar = heroData != null ? heroData.f_uStarLevel : 1;
        float fScaleValue = CSBaseScaleValueCfg.GetData("英雄列表头像缩放").f_fItemScale;
        heroPic.InitHeroPicture(sSkinName, sColor, iLevel, iStar, fScaleValue);
        Draw();
    }

    private void Draw()
    {
        // The list must hold at least five values; the first five replace any previous radar
        // values.
        List<float> color = I_Unity2Dll.GetPropertyScale(m_sHeroName);
        RadarGraph radarGraph = _property.GetComponent<RadarGraph>();
        if (radarGraph.m_fNum.Count != 0)
        {
            radarGraph.m_fNum.Clear();
        }
        for (int i = 0; i < 5; i++)
        {
            radarGraph.m_fNum.Add(color[i]);
        }
        // The graph draws with true in the main-line scene, with false in the level select scene,
        // and not at all in any other scene.
        if (SCR_InitGame.LoadedLevelName == "mainlineScene")
        {
            radarGraph.Draw(true);
        }
        else if (SCR_InitGame.LoadedLevelName == "selectLevelScene")
        {
            radarGraph.Draw(false);
        }
        m_fColorScale = color;
        ShowSelectWnd();
    }

    private void ShowSelectWnd()
    {
        string sSkillDesc = I_Unity2Dll.GetHeroSkillDesc(m_sHeroName);

        CSHeroProperyData herostarpro = CSHeroProperyData.GetData(m_sHeroName, true);

        List<float> curPropertyValue = I_Unity2Dll.GetCurProperty(m_sHeroName);

        _attackValue.text = herostarpro.f_fATK.ToString("#0.0");
        _HPValue.text = herostarpro.f_fMaxHP.ToString("#0.0");
        // Recovery is index 5 of the current property list, so that list needs at least six
        // entries; attack and HP come from the star property data.
        _recoveryValue.text = curPropertyValue[5].ToString("#0.0");
        _mpConsumeValue.text = CSSoldierCfg.GetData(m_sHeroName).f_uArmsDamageFortMP.ToString();
        int iCount = CSHeroProperyData.GetData(m_sHeroName,true).f_uHurtCount;
        // Damage per second = ATK × (hurt count ÷ attack speed) × 1000; the float cast avoids
        // integer division, e.g. ATK 20, count 2, speed 1000 gives 20 × 0.002 × 1000 = 40.0.
        _hurtSecondValue.text = (herostarpro.f_fATK * (iCount /
                                                       (float)CSHeroProperyData.GetData(m_sHeroName, true).f_uAttackSpeed) * 1000).ToString("#0.0");
        _attackWay.text = CSSoldierCfg.GetData(m_sHeroName).f_sAttackWay;
        _heroDescValue.text = CSSoldierCfg.GetData(m_sHeroName).f_sDescribe;
    }

    void CloseDetailWnd(GameObject go)
    {
        for (int i = 0; i < m_skillList.Count; i++)
        {
            Destroy(m_skillList[i]);
        }
        gameObject.SetActive(false);
        if (SCR_HeroMainMgr.f_instance != null)
        {
            SCR_HeroMainMgr.f_instance.ShowOrHideModel(true);
        }
    }
}
