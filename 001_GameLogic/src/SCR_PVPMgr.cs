/*
 * Runs the main PVP panel: score, remaining challenges, cooldown countdown, rank, award ladder and
 * recent match records. SetPVPPanel is the main entry point. It stores rank, level and count, adds
 * a click blocker, and starts a rolling random rank display. InvokePVPPos stops that display after
 * one second, then either shows a state panel or claims awards, and both paths can remove the
 * blocker through DeleteBackGround. Update counts the static cooldown down and unlocks Fight once
 * it ends while challenges remain. Match records sit in parallel static lists, and their list
 * items are reused between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.UI.MainlineScene.PVP;

public class SCR_PVPMgr : MonoBehaviour
{
    #region 成员变量

    public static SCR_PVPMgr _instace;

    /// <summary>
    /// Static, so the remaining cooldown in seconds persists across panel instances. Update lowers
    /// it each frame while it is above zero.
    /// </summary>
    public static float m_uPVPCD;//冷却时间

    public SCR_PVPBtn _scrPVPBtn;

    public UILabel _Score;//战勋值

    public UILabel _Num;//次数

    public UILabel _Time;//冷却

    public UILabel _NextGroupInfo;

    public UISprite[] _Award;//奖励, 第一个为祝福

    public UISprite _level;//等阶

    public UISprite _FightSp;//“换对手”与“挑战”

    public static string _sPVPEnemyHeroName = "";

    public UILabel _PVPPos;//目标排名

    public UIGrid _Event;//比赛纪录

    public UILabel _GuidePVP;

    public UILabel _AwardPosLabel;

    public GameObject _PVPGroup,
                    _Fight, _Member, _Close, _DayAward;

    public static bool _bOpenPVPGM = false;//打开或关闭PVP GM信息；

    private bool m_bIsPVPGuide = false;

    /// <summary>
    /// Holds the TweenPosition of each _Award[i] parent at index i-1 and is filled in Start.
    /// SetPVPPanel indexes it up to 3, so _Award needs five entries.
    /// </summary>
    public List<TweenPosition> m_lstTweenPosition = new List<TweenPosition>();

    public TweenScale m_TweenScale;

    /// <summary>
    /// This is the top of the award ladder in local space, at y = 149.
    /// </summary>
    private Vector3 m_vecAwordPos = new Vector3(0, 178 - 29, 0);

    //记录PVP结算记录, 显示3个
    public static List<int> _lstPVPEventScore = new List<int>();

    /// <summary>
    /// The four static record lists are read in parallel by index: score, enemy name, time and win
    /// flag of the same match. Each needs an entry at every index below _lstPVPEventScore.Count.
    /// </summary>
    public static List<string> _lstPVPEventEnemy = new List<string>();

    public static List<string> _lstPVPEventTime = new List<string>();

    public static List<bool> _lstPVPEventbIsWin = new List<bool>();

    private int m_uPVPCount;//PVP次数统计

    private int m_uPVPPos;//当前排名

    private int m_uPVPLevel;//PVP等阶 

    /// <summary>
    /// Record label objects created so far. They are hidden, not destroyed, when fewer records
    /// exist.
    /// </summary>
    private List<GameObject> m_lstEventItem = new List<GameObject>();

    /// <summary>
    /// Vertical spacing between award rows in the ladder layout.
    /// </summary>
    private float m_fSpriteHeight = 62f;

    public GameObject _goPVPAwardBtn;

    #endregion

    void Awake()
    {
        _instace = this;
    }

	// Use this for initialization
	void Start()
    {
        // The loop starts at 1 because _Award[0] is the blessing sprite, which uses a TweenScale
        // instead of a position tween.
        for (int i = 1; i < _Award.Length; ++i)
        {
            m_lstTweenPosition.Add(_Award[i].transform.parent.GetComponent<TweenPosition>());
        }

        m_TweenScale = _Award[0].GetComponent<TweenScale>();

        // The daily award button shows only while CSPVPMgr allows a claim, and OnClickDayAward
        // hides it after sending the claim.
        _DayAward.SetActive(GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_bCanDayAward);
        UIEventListener.Get(_Close).onClick = ClosePVP;
        UIEventListener.Get(_Fight).onClick = PVPFight;
        UIEventListener.Get(_DayAward).onClick = OnClickDayAward;

        UIEventListener.Get(_goPVPAwardBtn).onClick = PVPAwardInfoPanel;
    }

    public void OnClickDayAward(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PVPDayAward(GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_sDayAward);

        _DayAward.SetActive(false);
    }

    void ClosePVP(GameObject go)
    {
        GameLogic.Scene.CSSceneMgr.ShowMainCity(true);

        _scrPVPBtn._BtnMenu.SetActive(true);
        _scrPVPBtn._PVPPanelBg.SetActive(false);

        // The whole panel is removed through its parent after the main city, the menu and the
        // background state have been restored.
        Destroy(transform.parent.gameObject);
    }

    void PVPFight(GameObject go)
    {
        GameLogic.Common.Audio.CSAudioMgr.PlaySound("开始匹配");
        // Destroy only takes effect at the end of the frame, so the rest of this method still
        // runs.
        Destroy(transform.parent.gameObject);

        GameLogic.Scene.CSSceneMgr.ShowMainCity(true);

        // With three counsellors to draw from, one is picked first (SCR_SelectCounsellorMgr destroys its window once
        // picked, so each entry builds one); its OK button then opens the team select.
        if (GameLogic.Item.Counsellor.CSCounsellor.OwneredCounsellorList.Count >= 3)
        {
            if (_scrPVPBtn._SelectCounsellorMgr == null)
            {
                GameObject goSelect = GameLogic.Common.CSPrefabMgr.CreateGameObject("SelectCounsellor");
                goSelect.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;
                goSelect.transform.localPosition = Vector3.zero;
                goSelect.transform.localScale = Vector3.one;
                _scrPVPBtn._SelectCounsellorMgr = goSelect.GetComponent<SCR_SelectCounsellorMgr>();
                _scrPVPBtn._SelectCounsellorMgr._scrPVPBtn = _scrPVPBtn;
            }
            _scrPVPBtn._SelectCounsellorMgr.CreateSelectCounsellor();
        }
        else
        {
            _scrPVPBtn.CreatePVPSelectHero();

            _scrPVPBtn._PVPPanelBg.SetActive(false);
        }

        //新手引导
        if (SCR_GuideMgr.m_sCurGuide == "进入PVP")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
        }
    }

    /// <summary>
    /// Locks both buttons while the member list is open; ResetCanClick unlocks them again.
    /// </summary>
    public void SetCanotClick()
    {
        UIButton btn = _Member.GetComponent<UIButton>();
        btn.isEnabled = false;

        UIButton btn1 = _Fight.GetComponent<UIButton>();
        btn1.isEnabled = false;
    }

    public void ResetCanClick()
    {
        // This depends on the prefab layout: the second child, then a child named GroupMember.
        GameObject obj = gameObject.transform.GetChild(1).FindChild("GroupMember").gameObject;
        UIButton btn = _Member.GetComponent<UIButton>();
        // The closing sound plays only when the member button was locked and the member list
        // object is still active.
        if (btn.isEnabled == false && obj.activeSelf)
        {
            GameLogic.Framework.I_Unity2Dll.PlaySound("组内成员列表关闭");
        }

        if (m_bIsPVPGuide == false)
        {
            btn.isEnabled = true;

            // Fight is unlocked only with challenges left and the cooldown over, the same rule
            // Update applies.
            if (m_uPVPCount > 0 && m_uPVPCD <= 0)
            {
                UIButton btn1 = _Fight.GetComponent<UIButton>();
                btn1.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Sets the guide variant of the panel. It shows the guide text instead of the group, locks the
    /// member button, and sets m_bIsPVPGuide so that ResetCanClick keeps the buttons locked. The
    /// award text uses level 1 and rank 201.
    /// </summary>
    public void SetGuidePVPPanel()
    {
        if (SCR_GuideMgr.m_sCurGuide == "进入PVP")
        {
            GameLogic.Framework.I_Unity2Dll.ShowCommunicationWnd("pvp1");
        }

        m_bIsPVPGuide = true;
        _Score.text = "0";
        _PVPGroup.SetActive(false);
        _GuidePVP.gameObject.SetActive(true);

        _Member.GetComponent<UIButton>().isEnabled = false;
        _FightSp.spriteName = "开始匹配";
        _AwardPosLabel.text = GameLogic.Scene.BattleScene.PVP.CSPVPMgr.GetPVPNextAward(1, 201);
    }

	// Update is called once per frame
	void Update () 
    {
        // When the countdown crosses zero with challenges left, Fight unlocks and the value is
        // clamped to 0. If no challenges are left, the value stays at or below zero and this block
        // stops running.
        if (m_uPVPCD > 0)
        {
            m_uPVPCD -= Time.deltaTime;
            if (m_uPVPCD <= 0 && m_uPVPCount > 0)
            {
                _Time.text = "可挑战";
                m_uPVPCD = 0;
                UIButton btn = _Fight.GetComponent<UIButton>();
                btn.isEnabled = true;
            }
            else
            {
                string sScond = GetTime((int)m_uPVPCD) + "后可再次挑战";
                _Time.text = sScond;
            }
        }
	}

    /// <summary>
    /// Formats seconds as mm:ss with zero padding: 125 gives 02:05, and 3725 gives 62:05 because
    /// minutes never wrap into hours. Zero or less gives 00:00.
    /// </summary>
    private string GetTime(int allsScond)
    {
        string sScond = "";
        if (allsScond <= 0)
        {
            sScond = "00:00";
            return sScond;
        }
        int m = allsScond / 60;
        int s = allsScond % 60;
        if (m < 10)
            sScond += "0" + m + ":";
        else
            sScond += m + ":";
        if (s < 10)
            sScond += "0" + s;
        else
            sScond += s;
        return sScond;
    }

    /// <summary>
    /// Maps levels 1 to 4 to the four group names; any other level returns an empty string.
    /// </summary>
    private string GetGroupName(int uPVPLevel)
    {
        string sLevel = "";
        switch (uPVPLevel)
        {
            //青铜
            case 1:
                sLevel = "青铜";
                break;
            //白银
            case 2:
                sLevel = "白银";
                break;
            //黄金
            case 3:
                sLevel = "黄金";
                break;
            //钻石
            case 4:
                sLevel = "钻石";
                break;
        }

        return sLevel;
    }

    public void SetPVPPanel(int uPVPScore, int uPVPLevel, int uPVPPos, int uPVPCount, int uPVPDiffTime)
    {
        m_uPVPPos = uPVPPos;
        m_uPVPLevel = uPVPLevel;
        m_uPVPCount = uPVPCount;
        _Score.text = uPVPScore.ToString();

        _AwardPosLabel.text = GameLogic.Scene.BattleScene.PVP.CSPVPMgr.GetPVPNextAward(uPVPLevel, uPVPPos);

        _level.spriteName = GetGroupName(uPVPLevel) + "级";

        //禁止点击
        m_objBackground = GameLogic.Common.CSPrefabMgr.CreateGameObject("DebugToolBackground");
        // The blocker is parented to this panel's parent. InvokePVPPos or GetPVPAward removes it
        // later.
        m_objBackground.transform.parent = this.transform.parent;

        //根据uPVPDiffTime 确定CD时间
        int uCD = (int)GameLogic.Framework.I_Unity2Dll.GetPVPValue("冷却时间");
        // For example, a configured cooldown of 600 with 150 seconds elapsed leaves m_uPVPCD at
        // 450, while 700 elapsed makes Fight available at once.
        if (uPVPDiffTime > uCD)
        {
            _Time.text = "可挑战";
            m_uPVPCD = 0;
        }
        else
        {
            m_uPVPCD = uCD - uPVPDiffTime;

            // The GM flag keeps Fight enabled even while the cooldown runs.
            if (_bOpenPVPGM == false)
            {
                UIButton btn = _Fight.GetComponent<UIButton>();
                btn.isEnabled = false;
            }
            else
            {
                UIButton btn = _Fight.GetComponent<UIButton>();
                btn.isEnabled = true;
            }
        }

        //玩家已经没有免费次数
        int uNorberOfGame = (int)GameLogic.Framework.I_Unity2Dll.GetPVPValue("挑战次数");
        _Num.text = uPVPCount.ToString() + "/" + uNorberOfGame;
        // With no challenges left, the countdown is dropped and its label replaced, which
        // overrides the cooldown setup above.
        if (m_uPVPCount == 0)
        {
            if (_bOpenPVPGM == false)
            {
                UIButton btn = _Fight.GetComponent<UIButton>();
                btn.isEnabled = false;
            }
            else
            {
                UIButton btn = _Fight.GetComponent<UIButton>();
                btn.isEnabled = true;
            }

            m_uPVPCD = 0;
            _Time.text = "次数已用完";
        }

        //重置PVP CheckPanel
        m_bIsPVPGuide = false;
        _PVPGroup.SetActive(true);
        _GuidePVP.gameObject.SetActive(false);
        // Member follows Fight: it is unlocked only when Fight ended up enabled.
        if (_Fight.GetComponent<UIButton>().isEnabled == true)
        {
            _Member.GetComponent<UIButton>().isEnabled = true;
        }

        // Rolls a random rank every 0.05 seconds. InvokePVPPos cancels the roll one second later
        // and shows the real rank.
        InvokeRepeating("InvokeRepeatPVPPos", 0f, 0.05f);

        Invoke("InvokePVPPos", 1.0f);

        // Level 4 is the top group and gets no next-group info. The config key is the level number
        // followed by INFO.
        if (uPVPLevel != 4)
        {
            _NextGroupInfo.gameObject.SetActive(true);
            _NextGroupInfo.text = GameLogic.Config.CSPVPValueCfg.GetData((uPVPLevel) + "INFO").s_sPVPValue;
        }

        // Lays the award ladder out from m_vecAwordPos downwards. Levels 4 down to the current one
        // stack 62 units apart, the blessing sprite goes below them, and lower levels follow with
        // an extra gap of the blessing's height. At level 3 with blessing height 40: level 4 is at
        // y 149, level 3 at 87, the blessing at 149 - 62 - 51 = 36, level 2 at 149 - (40 + 124) =
        // -15 and level 1 at -77.
        int spritCount = 0;
        //排序
        for(int i = 4; i >= uPVPLevel; --i)
        {
            m_lstTweenPosition[i - 1].to = m_vecAwordPos + Vector3.down * m_fSpriteHeight * spritCount;

            spritCount++;
        }
        _Award[0].transform.localPosition = m_vecAwordPos + Vector3.down * m_fSpriteHeight * (spritCount - 1) + Vector3.down * (m_fSpriteHeight + _Award[0].height) / 2;

        for (int i = (uPVPLevel - 1); i >= 1; --i)
        {
            m_lstTweenPosition[i - 1].to = m_vecAwordPos + Vector3.down * (_Award[0].height + m_fSpriteHeight * spritCount);

            spritCount++;
        }

        // Rows above the blessing start half its height below their target and slide up. Rows
        // under it start half its height above and slide down. At level 3 with height 40, level 4
        // moves from y 129 to 149 and level 2 from 5 to -15.
        for (int i = 4; i >= uPVPLevel; --i)
        {
            _Award[i].transform.parent.localPosition = m_lstTweenPosition[i - 1].to + Vector3.down * (_Award[0].height / 2);
            m_lstTweenPosition[i - 1].from = _Award[i].transform.parent.localPosition;

            m_lstTweenPosition[i - 1].ResetToBeginning();
            m_lstTweenPosition[i - 1].PlayForward();

            spritCount++;
        }

        for (int i = uPVPLevel - 1; i >= 1; --i)
        {
            _Award[i].transform.parent.localPosition = m_lstTweenPosition[i - 1].to + Vector3.up * (_Award[0].height / 2);
            m_lstTweenPosition[i - 1].from = _Award[i].transform.parent.localPosition;

            m_lstTweenPosition[i - 1].ResetToBeginning();
            m_lstTweenPosition[i - 1].PlayForward();

            spritCount++;
        }

        


        //祝福特效播放
        m_TweenScale.ResetToBeginning();
        m_TweenScale.PlayForward();


        // Existing record items are refilled and shown, new ones are created only when records
        // outnumber items, and surplus items are hidden.
        int uCount = _lstPVPEventScore.Count;
        //记录
        if (uCount >= m_lstEventItem.Count)
        {
            for (int i = 0; i < m_lstEventItem.Count; ++i)
            {
                GameObject go = m_lstEventItem[i];
                SetPVPEvent(go, i);
                go.SetActive(true);
            }

            for (int i = m_lstEventItem.Count; i < uCount; ++i)
            {
                GameObject go = GameLogic.Framework.I_Unity2Dll.CreateGameObject("PVPEvent");
                go.transform.parent = _Event.transform;
                go.transform.localScale = Vector3.one;
                SetPVPEvent(go, i);
                m_lstEventItem.Add(go);
            }
        }
        else
        {
            for (int i = 0; i < uCount; ++i)
            {
                GameObject go = m_lstEventItem[i];
                SetPVPEvent(go, i);
                go.SetActive(true);
            }

            for (int i = uCount; i < m_lstEventItem.Count; ++i)
            {
                GameObject go = m_lstEventItem[i];
                go.SetActive(false);
            }
        }

        // Reposition lays the grid out now, and repositionNow asks NGUI for another pass on the
        // grid's next update.
        _Event.Reposition();

        _Event.repositionNow = true;
    }

    private void InvokeRepeatPVPPos()
    {
        // Used only for the rolling effect. Integer Range excludes its maximum, so values run from
        // 1 to 199, and "000" pads them, so 7 shows as 007.
        int i = UnityEngine.Random.Range(1, 200);
        _PVPPos.text = i.ToString("000");
    }

    private void InvokePVPPos()
    {
        CancelInvoke("InvokeRepeatPVPPos");

        _PVPPos.text = m_uPVPPos.ToString("000");
        //获取PVP状态
        if (GameLogic.Scene.BattleScene.PVP.CSPVPMgr._uPlayerPVPState != -1)
        {
            // A pending state (anything but -1) shows the state panel under the object tagged PVP.
            // The state is then reset to -1 so the panel shows once, and the blocker is lifted.
            // Otherwise award claiming runs.
            GameObject go = GameLogic.Common.CSPrefabMgr.CreateGameObject("PVPStatePanel");

            go.transform.parent = GameObject.FindGameObjectWithTag("PVP").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            go.GetComponent<SCR_PVPStatePanel>().Init(GameLogic.Scene.BattleScene.PVP.CSPVPMgr._uPlayerPVPState);

            GameLogic.Scene.BattleScene.PVP.CSPVPMgr._uPlayerPVPState = -1;

            DeleteBackGround();
        }
        else
        {
            GetPVPAward();
        }
    }

    /// <summary>
    /// 领取PVP奖励
    /// </summary>
    public void GetPVPAward()
    {
        if (GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_bCanAward)
        {
            // The flag is cleared before sending so the claim goes out once. Award numbers are
            // joined with commas, so 3, 7 and 9 give "3,7,9". The blocker is not removed on this
            // path.
            GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_bCanAward = false;

            string sNo = string.Empty;

            for (int i = 0, count = GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_lstAward.Count; i < count; ++i)
            {
                sNo += GameLogic.Scene.BattleScene.PVP.CSPVPMgr.ms_lstAward[i];

                if (i < count - 1)
                {
                    sNo += ",";
                }
            }

            GameLogic.Framework.I_Unity2Dll.PVPAward(sNo);
        }
        else
        {
            DeleteBackGround();
        }
    }


    //禁止点击
    private GameObject m_objBackground;

    public void DeleteBackGround()
    {
        // Does nothing when no blocker exists, so repeated calls are harmless.
        if (m_objBackground != null)
        {
            Destroy(m_objBackground);
        }
    }

    private void SetPVPWinEvent(GameObject goPVPEvent, int uIndex)
    {
        UILabel lablePVPEvent = goPVPEvent.GetComponent<UILabel>();

        lablePVPEvent.text = "【" + _lstPVPEventTime[uIndex] + "】你击败了" + _lstPVPEventEnemy[uIndex] + ",获得了" + _lstPVPEventScore[uIndex] + "分";

        lablePVPEvent.color = Color.green;
    }

    private void SetPVPLoseEvent(GameObject goPVPEvent, int uIndex)
    {
        UILabel lablePVPEvent = goPVPEvent.GetComponent<UILabel>();

        // The stored score is negated for display, so a stored -15 reads as a loss of 15.
        lablePVPEvent.text = "【" + _lstPVPEventTime[uIndex] + "】你被" + _lstPVPEventEnemy[uIndex] + "击败,损失了" + -_lstPVPEventScore[uIndex] + "分";

        lablePVPEvent.color = Color.red;
    }

    private void SetPVPEvent(GameObject goPVPEvent, int uIndex)
    {
        // Every win flag is logged on each call before the win or lose text is chosen by index.
        for (int i = 0; i < _lstPVPEventbIsWin.Count; ++i)
        {
            Debug.Log(i + "    " + _lstPVPEventbIsWin[i]);
        }

        if (_lstPVPEventbIsWin[uIndex])
        {
            SetPVPWinEvent(goPVPEvent, uIndex);
        }
        else
        {
            SetPVPLoseEvent(goPVPEvent, uIndex);
        }
    }

    private void PVPAwardInfoPanel(GameObject go)
    {
        // An award panel that was already built is simply shown again. A level below 1 shows a
        // notice and builds nothing.
        if(m_goPvpAwardPanel != null)
        {
            m_goPvpAwardPanel.SetActive(true);
            return;
        }

        if (m_uPVPLevel < 1)
        {
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("请先进行定级赛", Vector3.zero, false, 1f, true);
            return;
        }

        m_goPvpAwardPanel = GameLogic.Common.CSPrefabMgr.CreateGameObject("PVPAwardPanel");

        m_goPvpAwardPanel.transform.parent = GameObject.FindGameObjectWithTag("PVP").transform;
        m_goPvpAwardPanel.transform.localPosition = Vector3.zero;
        m_goPvpAwardPanel.transform.localScale = Vector3.one;

        // Passes the group name, the current rank and a fixed 1000.
        m_goPvpAwardPanel.GetComponent<SCR_PVPAwardPanel>().InitPVPAwardPanel(GetGroupName(m_uPVPLevel), m_uPVPPos, 1000);
    }

    #region 成员变量

    /// <summary>
    /// Cached award panel. PVPAwardInfoPanel creates it once and reactivates it afterwards.
    /// </summary>
    private GameObject m_goPvpAwardPanel;
    #endregion
}
