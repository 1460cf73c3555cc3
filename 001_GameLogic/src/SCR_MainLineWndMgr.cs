/*
 * Manages the main line window. It opens and closes the hero selection used for activities, and
 * opens the ball game either at once or after asking the server for fresh data. The selection
 * panel is created once and reused until CloseActivitiesSelectHero destroys it, so the next open
 * builds a new one.
 */
using UnityEngine;
using System;
using GameLogic.Engine.DateTimes;
using GameLogic.UI.Activities;
using GameLogic.Common;
using GameLogic.Scene.BattleScene.Activities;

public class SCR_MainLineWndMgr  : MonoBehaviour
{
    public  GameObject   _playInfo;
    public  GameObject   _BtnMenu;

    private SCR_SelectHeroMgr m_scrSelectHeroMgr;


    private static SCR_MainLineWndMgr ms_instance  = null;
    public static SCR_MainLineWndMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }
    void Awake()
    {
        ms_instance = this;
    }

    public void CreateActivitiesSelectHero(string sActivitiesType)
    {
        // 去掉角色信息菜单， 方便输入.
        _playInfo.SetActive(false);
        _BtnMenu.SetActive(false);

        if (m_scrSelectHeroMgr == null)
        {
            m_scrSelectHeroMgr = CSPrefabMgr.CreateGameObject("SelectHero").GetComponent<SCR_SelectHeroMgr>();
        }

        // Each time, the reused panel is reparented under the main line root and its transform is
        // reset. Its return button is pointed at the object tagged SelectLevelMgr, and the type
        // and activity name are set before Init, which comes last.
        m_scrSelectHeroMgr.transform.parent        = SCR_MainLineRoot.f_instance.f_transfrom;
        m_scrSelectHeroMgr.transform.localPosition = Vector3.zero;
        m_scrSelectHeroMgr.transform.localScale    = Vector3.one;
        m_scrSelectHeroMgr.gameObject.SetActive(true);

        m_scrSelectHeroMgr._ReturnBtn.GetComponent<SCR_ReturnSelectLevelBtn>()._SelectLevelWnd = GameObject.FindGameObjectWithTag("SelectLevelMgr");

        m_scrSelectHeroMgr.SelectType   = "ACTIVITY";
        m_scrSelectHeroMgr.sActivityName   = sActivitiesType;

        m_scrSelectHeroMgr.Init();
    }

    public void CloseActivitiesSelectHero()
    {
        // The counsellor's sparring (PVC) opens its own selection, which its return button destroys.
        if (m_scrSelectHeroMgr != null) Destroy(m_scrSelectHeroMgr.gameObject);
        m_scrSelectHeroMgr = null;
        _playInfo.SetActive(true);
        _BtnMenu.SetActive(true);
        GameLogic.Scene.CSSceneMgr.ShowMainCity(true);
    }

    public void OpenBallGame()
    {
        // Elapsed time stays zero when no CD time is stored. For example, a stored time of 1000
        // and a current value of 5000 give 4000, which is above 3600, so data is requested from
        // the server instead of opening the game.
        int byPassedTime = 0;
        if (CSBallGameMgr._uGoldCDTime != 0)
        {
            byPassedTime = (int)(CSDateTimes.ConvertDateTimeInt(DateTime.Now) - CSBallGameMgr._uGoldCDTime);
        }
        if ( CSBallGameMgr._NeedGetBallGameData || byPassedTime > 3600)//重新向服务器要数据
        {
            GameLogic.Rpc.CSGac2GasShellCall.GetBallGameData(byPassedTime);
            CSBallGameMgr._OpenBallGame = true;
        }
        else
        {
            GameObject ball = CSPrefabMgr.CreateGameObject("BallGameBg");
            ball.GetComponent<SCR_BallGameMgr>().OpenBallGame();
        }
    }

}
