/*
 * Fills the matchmaking check panel that compares the player with the opponent that was found.
 * Awake stores the instance in a static and subscribes SetPVPCheckPanel to an event on
 * SCR_Dll2Unity, and OnDestroy removes that subscription. SetPVPPlayerInfo sums the fight values
 * of the arms chosen in SCR_SelectHeroMgr. SetPVPEnemyInfo derives the opponent's value from the
 * soldier/level table held by CSRefreshSoldiersMgr. The Change and Fight buttons hand control back
 * to SCR_PVPBtn, and the close button destroys the whole panel.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene.RefreshSoldiers;

public class SCR_PVPCheckMgr : MonoBehaviour
{

    public static SCR_PVPCheckMgr _instance;

    public SCR_PVPBtn _scrPVPBtn;

    //左右面板的兵种等级
    public UISprite _selfLevelSp, _enemyLevelSp;
    //左右面板的兵种队名
    public UILabel _selfPVPPos, _enemyPVPPos;

    public UILabel _playerName, _enemyName;
    public UILabel _playerLevel, _enemyLevel;
    public UILabel _playerScore, _enemyScore;

    public GameObject _Change, _Fight;

    public GameObject _closeBtn;

    void Awake()
    {
        _instance = this;

        // Removing a new delegate in OnDestroy works because delegates for the same method and
        // target compare equal.
        SCR_Dll2Unity.SetPVPCheckPanelEvent += new SCR_Dll2Unity.SetPVPCheckPanelDelegate(SetPVPCheckPanel);

        UIEventListener.Get(_closeBtn).onClick += ClosePVPCheckPanel;
    }

    void SetPVPCheckPanel(int uEnemyPVPPos)
    {
        _selfPVPPos.text = _scrPVPBtn.m_uPVPPos + "";
        _enemyPVPPos.text = uEnemyPVPPos + "";

        string sL = "";

        // A higher level maps to a lower sprite number: level 1 gives "04" and level 4 gives "01".
        // Any other value leaves the sprite name empty.
        switch (_scrPVPBtn.m_uPVPLevel)
        {
            //青铜
            case 1:
                sL = "04";
                break;
            //白银
            case 2:
                sL = "03";
                break;
            //黄金
            case 3:
                sL = "02";
                break;
            //钻石
            case 4:
                sL = "01";
                break;
        }

        _selfLevelSp.spriteName = sL;
        // Both icons take the level stored on _scrPVPBtn.
        _enemyLevelSp.spriteName = sL;
    }

    // Use this for initialization
    void Start()
    {

    }



    void OnDestroy()
    {
        SCR_Dll2Unity.SetPVPCheckPanelEvent -= new SCR_Dll2Unity.SetPVPCheckPanelDelegate(SetPVPCheckPanel);
    }

    public void SetPVPPlayerInfo(string playerName, int playerLevel, int playerScore)
    {
        _playerName.text = playerName;

        _playerScore.text = playerScore.ToString();

        float fight = 0.0f;
        if (SCR_SelectHeroMgr._Instance != null)
        {
            var army = SCR_SelectHeroMgr._Instance.f_lstChooseArms;

            for (int i = 0; i < army.Count; ++i)
            {
                // Entries equal to this string are skipped, so only soldier arms add to the total.
                // The total stays 0 when the hero manager instance is null.
                if (army[i] != "英雄")
                {
                    fight += GameLogic.InitData.CSHeroProperyData.GetSoliderFightValue(army[i]);
                }
            }
        }

        // The total is rounded up, so 123.2 shows as 124.
        _playerLevel.text = "战力：" + Mathf.CeilToInt(fight);
    }

    public void SetPVPEnemyInfo(string enemyName, string sHeroInfo, int enemyLevel, int enemyScore)
    {
        _enemyName.text = enemyName;

        string fight = ((int)Mathf.CeilToInt(GetAllEnemyFightValue(sHeroInfo))).ToString();
        _enemyLevel.text = "战力：" + fight;

        _enemyScore.text = enemyScore.ToString();
    }

    /// <summary>
    /// Each enemy soldier adds (ATK + HP) / (f_uArmsDamageFortMP / f_uRefreshNum) * 10 + 100, plus
    /// another 100 when its stage is above 1. ATK and HP are 0 when no PVE data exists. For
    /// example, ATK 50, HP 150, cost 20 and refresh 2 give 200 / 10 * 10 + 100 = 300.
    /// </summary>
    private float GetAllEnemyFightValue(string sHeroInfo)
    {
        var data = CSRefreshSoldiersMgr.instance.f_dictPvpEnemyPlayerSoldierInfos;

        float fight = 0.0f;

        foreach (var v in data)
        {
            string soldierName = v.Key;
            int level = v.Value;

            float skillDmg = 0;
            float skillHP = 0;
            var soldierData = GameLogic.Config.CSSoldierCfg.GetData(soldierName);

            // A level above the configured maximum is capped before the stage lookup, which is the
            // only place level is used.
            if (level > GameLogic.Config.CSSoldierCfg.GetData(soldierName).f_uMaxLevel)
                level = GameLogic.Config.CSSoldierCfg.GetData(soldierName).f_uMaxLevel;

            GameLogic.InitData.CSHeroProperyData skillData = GameLogic.InitData.CSHeroProperyData.GetPveEnemyData(soldierName);
            if (skillData != null)
            {
                skillDmg = skillData.f_fATK;
                skillHP = skillData.f_fMaxHP;
            }


            float fBuff = 0;
            int uStar = GameLogic.Config.CSHeroFightSkillStageCfg.GetStage(soldierName, level);
            if (uStar > 1)
            {
                fBuff = 100;
            }
            //兵种战力计算
            fight += ((skillDmg + skillHP) / (soldierData.f_uArmsDamageFortMP / soldierData.f_uRefreshNum)) * 10.0f + fBuff + 100;
        }
        return fight;
    }

    private int GetEnemyFight(string sName)
    {
        return 100;
    }

    public void OnClickChange()
    {
        GameLogic.Common.Audio.CSAudioMgr.PlaySound("换对手按钮");
        _scrPVPBtn.StartPVPCheck(false);
    }

    public void OnClickFight()
    {
        _scrPVPBtn.InvokeCheck();
    }

    void ClosePVPCheckPanel(GameObject go)
    {
        GameLogic.Common.Audio.CSAudioMgr.PlaySound("关闭界面");
        // Destroying the object triggers OnDestroy, which unhooks the event handler.
        Destroy(gameObject);
    }
}
