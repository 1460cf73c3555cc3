/*
 * Holds the battle scene's UI object references behind a static instance and runs the board-fall
 * intro. Awake hides the fort and the board. ShowDown later reveals them: the board animation
 * plays at once, and the fort panels open 0.5 s later. After 0.2 s it runs either the enemy icon
 * and blood sequence or the battle start animation, depending on
 * SCR_BattleStartEffect.ms_bLookAtPlayerFort.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Config;

public class SCR_Demo2SceneObj : MonoBehaviour {
    public GameObject _goUIText;
    public GameObject _goPlayerMagic;
    public GameObject _goSkillBlack;
    public GameObject _goFort;
    public GameObject _goDown;
    public SCR_ArmsBtnMgr _scrArmsBtnMgr;
    public SCR_SkillBtnMgr _scrSkillBtnMgr;
    public SCR_BattleStartPre _scrBattleStartPre;

    /// <summary>
    /// Set in Awake, so scripts that read f_instance in their own Start, as SCR_FortHP does, find
    /// it already assigned.
    /// </summary>
    private static SCR_Demo2SceneObj ms_instance;
    private SCR_FortLevelTechMgr m_scrFortLevelTechMgr;
    public static bool ms_bIsOpenHeroGuide = false;

    void Awake()
    {
        ms_instance = this;
        _goFort.SetActive(false);
        _goDown.SetActive(false);
        m_scrFortLevelTechMgr = _goFort.GetComponent<SCR_FortLevelTechMgr>();

    }

    void Start()
    {
        // In any field whose id contains "pvp", the player magic object stays hidden.
        if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            _goPlayerMagic.SetActive(false);
        }
    }


    public void ShowDown()
    {
        _goDown.SetActive(true);
        _goDown.GetComponent<Animation>().Play("BoardFall_Ani");
        // Invoke finds ShowFort, ShowBlood and ShowBattleStartAni by their string names, so
        // renaming those methods quietly stops the delayed calls.
        Invoke("ShowFort", 0.5f);
        if (SCR_BattleStartEffect.ms_bLookAtPlayerFort)
        {
            SCR_BattleStartPre.f_instance.SetEnemyIcon(CSSceneMgr.f_sCurFieldId);
            Invoke("ShowBlood", 0.2f);
        }
        else
        {
            Invoke("ShowBattleStartAni", 0.2f);
        }
    }

    private void ShowFort()
    {
        _goFort.SetActive(true);
        _scrArmsBtnMgr.InitArmsBtnPanel();
        _scrSkillBtnMgr.ShowSkillBtns();
        m_scrFortLevelTechMgr.ShowFortSprite();
    }

    private void ShowBlood()
    {
        SCR_BattleStartPre.f_instance.DoBlood();
    }

    private void ShowBattleStartAni()
    {
        SCR_BattleStartPre.f_instance.BattleStartAni(CSSceneMgr.f_sCurFieldId);
    }

    public static SCR_Demo2SceneObj f_instance
    {
        get
        {
            return ms_instance;
        }
    }
}
