/*
 * Collects hero experience rows in a UIGrid and plays them together. Each RetHeroUpgradeInfo call
 * spawns an UpgradeHero prefab under this object and initialises it. RetHeroUpgradeInfoEnd then
 * plays the sound and starts every row's animation, and after that any new single-finger touch
 * snaps all rows to their final state. RetBattleHeroInfo builds the pre-battle snapshot string of
 * names, levels and experience from client data.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCR_UpgradeHeroMgr : MonoBehaviour {

    private List<SCR_UpgradeHero> m_lstUpgradeHero = new List<SCR_UpgradeHero>();

    static SCR_UpgradeHeroMgr ms_instance = null;
    static public SCR_UpgradeHeroMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    UIGrid m_grid;
    bool m_bIsShow;
    /// <summary>
    /// Becomes true with the first row and is read through f_bIsShowUpgradeInfo; OnDestroy clears
    /// it.
    /// </summary>
    bool m_bIsShowUpgradeInfo;
    void Awake()
    {
        ms_instance = this;
        m_bIsShow = false;
        m_bIsShowUpgradeInfo = false; 
        m_grid = GetComponent<UIGrid>();
    }

    public void RetHeroUpgradeInfo(string sHeroName, int uPreLevel, int uPreExp, int uCurLevel, int uCurExp, int uAddExp)
    {
        m_bIsShowUpgradeInfo = true; 
        GameObject go = GameLogic.Framework.I_Unity2Dll.CreateGameObject("UpgradeHero");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        SCR_UpgradeHero scrUpgradeHero = go.GetComponent<SCR_UpgradeHero>();
        scrUpgradeHero.Init(sHeroName, uPreLevel, uPreExp, uCurLevel, uCurExp, uAddExp);

        m_lstUpgradeHero.Add(scrUpgradeHero);

        // Asks the grid to lay out the new child on its next update.
        m_grid.repositionNow = true;
    }

    public void RetHeroUpgradeInfoEnd()
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("兵种升级");

        m_bIsShow = true;
        for(int i=0; i < m_lstUpgradeHero.Count; i++)
        {
            m_lstUpgradeHero[i].SetExp();
        }
    }

    void Update()
    {
        // Only a single touch counts, and only in the frame it begins; multi-touch input is
        // ignored.
        if(Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if(touch.phase == TouchPhase.Began)
            {
                ClickEvent();
            }
        }
    }

    void ClickEvent()
    {
        // Touches before RetHeroUpgradeInfoEnd are ignored, so rows are never snapped before their
        // animation has started.
        if(!m_bIsShow)
        {
            return;
        }

        for(int i=0; i < m_lstUpgradeHero.Count; i++)
        {
            m_lstUpgradeHero[i].UpgradeEndState();
        }
    }

    public string RetBattleHeroInfo()
    {
        string sHeroLevelInfo = "";
        string sBattleHeroInfo = GameLogic.Framework.I_Unity2Dll.RetClientDataInfo("上阵英雄");
        if (sBattleHeroInfo.Length != 0)
        {
            string[] sTempBattleHeroInfo = sBattleHeroInfo.Split(',');

            for (int i = 0; i < sTempBattleHeroInfo.Length - 1; i++)
            {
                string sHeroName = sTempBattleHeroInfo[i];
                int uHeroLevel = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevel;
                int uHeroExp = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevelExp;
                sHeroLevelInfo += sHeroName + "," + uHeroLevel + "," + uHeroExp + "@";
            }

            string sFinalHeroName = sTempBattleHeroInfo[sTempBattleHeroInfo.Length - 1];

            int uHeroLevelOver = GameLogic.InitData.CSHeroData.GetHeroData(sFinalHeroName).f_uCurHeroLevel;
            int uHeroExpLevelOver = GameLogic.InitData.CSHeroData.GetHeroData(sFinalHeroName).f_uCurHeroLevelExp;
            sHeroLevelInfo += sFinalHeroName + "," + uHeroLevelOver + "," + uHeroExpLevelOver;
        }

        string sBattleSystemSladerInfo = GameLogic.Framework.I_Unity2Dll.RetClientDataInfo("系统兵种上阵");
        if (sBattleSystemSladerInfo.Length != 0)
        {
            string[] sTempBattleSystemSladerInfo = sBattleSystemSladerInfo.Split(',');

            for (int i = 0; i < sTempBattleSystemSladerInfo.Length - 1;i++ )
            {
                string sHeroName = sTempBattleSystemSladerInfo[i];
                int uHeroLevel = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevel;
                int uHeroExp = GameLogic.InitData.CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevelExp;
                // The first system item from the loop needs a separator when hero records already
                // exist.
                if (sHeroLevelInfo != "" && i == 0)
                {
                    sHeroLevelInfo += "@" + sHeroName + "," + uHeroLevel + "," + uHeroExp + "@";
                }
                else
                    sHeroLevelInfo +=  sHeroName + "," + uHeroLevel + "," + uHeroExp + "@";
            }

            string sFinalHeroName = sTempBattleSystemSladerInfo[sTempBattleSystemSladerInfo.Length-1];

            int uHeroLevelOver = GameLogic.InitData.CSHeroData.GetHeroData(sFinalHeroName).f_uCurHeroLevel;
            int uHeroExpLevelOver = GameLogic.InitData.CSHeroData.GetHeroData(sFinalHeroName).f_uCurHeroLevelExp;
            // With a single system item the loop does not run, so the separator must be added here
            // instead.
            if (sHeroLevelInfo != "" && sTempBattleSystemSladerInfo.Length == 1)
            {
                sHeroLevelInfo += "@" + sFinalHeroName + "," + uHeroLevelOver + "," + uHeroExpLevelOver;
            }
            else
                sHeroLevelInfo += sFinalHeroName + "," + uHeroLevelOver + "," + uHeroExpLevelOver;
        }

        return sHeroLevelInfo;
    }

    public bool f_bIsShowUpgradeInfo
    {
        get
        {
            return m_bIsShowUpgradeInfo; 
        }
    }
    void OnDestroy()
    {
        m_bIsShowUpgradeInfo = false;
    }
}
