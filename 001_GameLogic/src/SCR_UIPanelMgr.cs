/*
 * Subscribes to static battle events from SCR_Dll2Unity between Awake and OnDestroy and builds the
 * end-of-battle screen. On BattleOver it restores the time scale. After a win on a normal or elite
 * field in guide mode, it advances the tutorial state. It then spawns a win or fail window under
 * the object tagged UIRoot, marks awards as over and blurs the scene. SetPVPBattleOver is a static
 * variant that builds the win window in PVP mode with score details. OnDie only records the real
 * time of death.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.UI.MainlineScene.PVP;
using GameLogic.Config;
using GameLogic.Scene;

public class SCR_UIPanelMgr : MonoBehaviour 
{
    Transform m_transParent;

    private float m_fEndTime;

    void Awake() 
    {
        // The events are static, so the matching removal in OnDestroy stops a destroyed instance
        // from still being called.
        SCR_Dll2Unity.OnDieEvent += OnDie;
        SCR_Dll2Unity.BattleOverEvent += BattleOver;
            
    }

    void OnDie()
    {
        m_fEndTime = Time.realtimeSinceStartup;
    }

    void BattleOver(bool bIsWin)
    {
        SCR_SelectCounsellorMgr.isCreateCounsellor = false;
        Time.timeScale = 1;

        #region 指引的一些代码
        if (bIsWin)
        {
            if (SCR_GuideMgr.m_bGuideState)
            {
                // Only field ids containing one of these two markers take part in the battle
                // guide.
                if(CSSceneMgr.f_sCurFieldId.Contains("普通") || CSSceneMgr.f_sCurFieldId.Contains("竞技精英"))
                {
                    CSTemporaryGuideCfg.currentEndChapter = CSSceneMgr.f_sCurFieldId;

                    CSGuideCfg._bIsFromBattle = true;
                    
                    // Removes finished guides and steps i back so the element shifted into slot i
                    // is checked; the first unfinished entry equal to the current guide is removed
                    // and the scan stops.
                    for (int i = 0; i < SCR_GuideMgr.BattleGuideNameList.Count; i++)
                    {
                        if (I_Unity2Dll.CheckFinished(SCR_GuideMgr.BattleGuideNameList[i]))
                        {
                            SCR_GuideMgr.BattleGuideNameList.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            if (SCR_GuideMgr.m_sCurGuide == SCR_GuideMgr.BattleGuideNameList[i])
                            {
                                SCR_GuideMgr.BattleGuideNameList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    
                    string sFieldId = CSSceneMgr.f_sCurFieldId;
                    string sBattleGuideName = sFieldId + "战斗";

                    // Splits an id such as "X_3" at its first underscore into "X_" and "3", giving
                    // next key "X_4"; with no underscore the prefix is empty and the whole id is
                    // parsed, which throws if it is not numeric.
                    int index = sFieldId.IndexOf('_');
                    string sIdPrefix = sFieldId.Substring(0, index + 1);
                    string sLevelNum = sFieldId.Substring(index + 1, sFieldId.Length - index - 1);
                    int uNextLevel = int.Parse(sLevelNum) + 1;
                    string mapKey = sIdPrefix + uNextLevel;
                    // When the following level has no config entry, the guide does not send the
                    // player back to the level selection panel.
                    if (CSBattlefieldSceneCfg.GetData(mapKey) == null)
                    {
                        CSGuideCfg._bIsBackToSelectLevelPanel = false;
                    }

                    if (SCR_GuideMgr.m_sCurGuide == sBattleGuideName)
                    {
                        // An empty SIsExitGuide leaves _bIsGuideBack unchanged; "Y" sets it to
                        // true and any other value sets it to false.
                        if (CSGuideCfg.GuideInfoDict[SCR_GuideMgr.m_sCurGuide].SIsExitGuide != "")
                        {
                            if (CSGuideCfg.GuideInfoDict[SCR_GuideMgr.m_sCurGuide].SIsExitGuide == "Y")
                            {
                                CSGuideCfg._bIsGuideBack = true;
                            }
                            else
                            {
                                CSGuideCfg._bIsGuideBack = false;
                            }
                        }


                        // Completes the guide only when the current guide is this field's battle
                        // guide.
                        SCR_GuideMgr.CanFinishGuide();
                        SCR_GuideMgr.FinishedGuide();
                    }
                    
                    
                    
                    
                }
                
            }
        }
        #endregion

        #region 战斗结束界面的显示与隐藏
        // Looked up by tag on each battle end; HideOther walks this transform, so it must be set
        // first.
        m_transParent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        if (bIsWin)
        {
            I_Unity2Dll.FbWinHeroAward();
            I_Unity2Dll.PlaySound("游戏胜利结束");

            // The player wall's current HP, truncated to int, is passed to the win animation.
            int uLifePercent = (int)CSBattleMgr.f_instance.RetPlayerWallCurHp();

            GameObject goWin = I_Unity2Dll.CreateGameObject("GameOverWin");
            goWin.name = "GameOverWin";
            goWin.transform.parent = m_transParent;
            goWin.transform.localPosition = Vector3.zero;
            goWin.transform.localScale = Vector3.one;

            SCR_GameWinWnd scriptWin = goWin.GetComponent<SCR_GameWinWnd>();
            scriptWin._AniWin.SetActive(true);
            scriptWin.SucceedLabelAni(uLifePercent, bIsWin);
        }
        else
        {
            I_Unity2Dll.PlaySound("游戏失败结束");

            // On a loss, everything under UIRoot except Camera and PlayerUpLevel is hidden before
            // the fail window is added, so only the new window shows.
            HideOther();
            GameObject goWin = I_Unity2Dll.CreateGameObject("GameOverFail");
            goWin.name = "GameOverFail";
            goWin.transform.parent = m_transParent;
            goWin.transform.localPosition = Vector3.zero;
            goWin.transform.localScale = Vector3.one;
        }

        // Set for both outcomes.
        CSBattleMgr.f_instance.f_bAwardOver = true;

        I_Unity2Dll.SetSceneBlur(true);
        #endregion
    }

    //设置PVP战斗结果,pvp结束后的ACcountWnd的显示
    public static void SetPVPBattleOver(bool bIsWin, int uPVPScoreChange, int uPVPLevel, int uPVPPos, int uPVPScoreBefore)
    {
        Time.timeScale = 1;
        I_Unity2Dll.PlaySound(bIsWin ? "战斗胜利" : "游戏失败结束");

        Transform transParent = GameObject.FindGameObjectWithTag("UIRoot").transform;

        GameObject goWin = I_Unity2Dll.CreateGameObject("GameOverWin");
        goWin.transform.parent = transParent;
        goWin.transform.localPosition = Vector3.zero;
        goWin.transform.localScale = Vector3.one;
        SCR_GameWinWnd scriptWin = goWin.GetComponent<SCR_GameWinWnd>();
        scriptWin.bIsPVP = true;
        scriptWin._goAccountWnd.SetActive(true);
        // One window type serves both outcomes: bIsWin picks the win or fail animation, and the
        // life value is passed as 0.
        scriptWin._AniFail.SetActive(!bIsWin);
        scriptWin._AniWin.SetActive(bIsWin);
        scriptWin.SucceedLabelAni(0, bIsWin);

        scriptWin.SetPVPOverPanel(bIsWin, uPVPScoreChange, uPVPLevel, uPVPPos, uPVPScoreBefore);
        I_Unity2Dll.SetSceneBlur(true);

    }// end: SetPVPBattleOver(给PVP战斗设置信息)

    void HideOther()
    {
        foreach (Transform child in m_transParent)
        {
            // Names are compared exactly; any other child is deactivated, including windows
            // already open.
            if (child.gameObject.name != "Camera" && child.gameObject.name != "PlayerUpLevel")
                child.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.OnDieEvent -= OnDie;
        SCR_Dll2Unity.BattleOverEvent -= BattleOver;
    }

}
