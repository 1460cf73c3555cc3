/*
 * Drives the battle task-goal banner through a fixed sequence. ShowTaskGoal fills the labels.
 * After m_fShowTime (1.5 s), TaskGoalFly plays the scale and position tweens over m_fFlyTime (0.2
 * s). BattleStart then shrinks the banner into its in-battle form and starts the battle through
 * SCR_Demo2SceneObj. During battle, RetTaskGoalInfo receives progress for each task type and
 * updates the text, the countdown and m_bCompleteTask. GameOverAccount turns the final flag into
 * the complete or failed mark and, 1.5 s later, requests the award; the most recently awakened
 * instance is reachable through f_instance.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic;

class SCR_TaskGoalStar : MonoBehaviour
{ 
    public GameObject       _goTaskTitle;
    public UILabel          _TaskNameLabel;
    public UILabel          _GoalValueLabel;

    public GameObject       _goCompleteMark;
    public GameObject       _goFailedMark;

    public GameObject       _goTweenBg;

    static SCR_TaskGoalStar ms_instance = null;
    static public SCR_TaskGoalStar f_instance
    {
        get { return ms_instance; }
    }

    TweenPosition   m_tweenPos = null;
    TweenScale      m_tweenScale = null;

    string          m_sTaskType;
    /// <summary>
    /// Pass/fail state. ShowTaskGoal starts "时间", "死亡" and "伤害统计" as passed, so only a later event
    /// can lose them, while the other types start as failed until their goal is reached.
    /// </summary>
    bool            m_bCompleteTask;

    bool            m_bIsWin = false;

    float           m_fShowTime = 0;
    float           m_fFlyTime = 0;

    /// <summary>
    /// Countdown shown by MilliSecond: whole seconds, plus hundredths ticking from 99 down to 0.
    /// </summary>
    int             m_uSecond = 0;
    int             m_uMilliSecond = 0;

    void Awake()
    {
        ms_instance = this;
        m_bIsWin = false;
        m_fShowTime = 1.5f;
        m_fFlyTime = 0.2f;

        m_tweenScale = _goTweenBg.GetComponent<TweenScale>();
        m_tweenPos = GetComponent<TweenPosition>();

        _goCompleteMark.SetActive(false);
        _goFailedMark.SetActive(false);

        _goTaskTitle.SetActive(true);
        
        _GoalValueLabel.gameObject.SetActive(false);

        _TaskNameLabel.fontSize = 60;
    }

    /// <summary>
    /// Kill-style types show "0/goal" and timed types show the goal as seconds. m_sTaskType is kept
    /// because BattleStart and TimeOver branch on it later. An unlisted type changes no label but
    /// still starts the fly sequence.
    /// </summary>
    public void ShowTaskGoal(string sTaskType, int uGoalValue)
    {
        m_sTaskType = sTaskType;

        switch(sTaskType)
        {
            case "时间":
                m_bCompleteTask = true;
                _TaskNameLabel.text = GameLogic.Config.CSBattleTaskGaolCfg.GetData(GameLogic.Scene.CSSceneMgr.f_sCurFieldId).f_sTaskDesc;
                _GoalValueLabel.text = "( " + uGoalValue.ToString() + " ''00 )";
                break;

            case "逆时间":
            case "基地升级":
                m_bCompleteTask = false;
                _TaskNameLabel.text = GameLogic.Config.CSBattleTaskGaolCfg.GetData(GameLogic.Scene.CSSceneMgr.f_sCurFieldId).f_sTaskDesc;
                _GoalValueLabel.text = "( " + uGoalValue.ToString() + " ''00 )";
                break;

            case "杀敌":
            case "召唤":
            case "限时杀敌":
                m_bCompleteTask = false;
                _TaskNameLabel.text = GameLogic.Config.CSBattleTaskGaolCfg.GetData(GameLogic.Scene.CSSceneMgr.f_sCurFieldId).f_sTaskDesc;
                _GoalValueLabel.text = "0/" + uGoalValue;
                break;

            case "死亡":
                m_bCompleteTask = true;
                _TaskNameLabel.text = GameLogic.Config.CSBattleTaskGaolCfg.GetData(GameLogic.Scene.CSSceneMgr.f_sCurFieldId).f_sTaskDesc;
                _GoalValueLabel.text = "0/" + uGoalValue;
                break;

            case "伤害统计":
                m_bCompleteTask = true;
                _TaskNameLabel.text = GameLogic.Config.CSBattleTaskGaolCfg.GetData(GameLogic.Scene.CSSceneMgr.f_sCurFieldId).f_sTaskDesc;
                _GoalValueLabel.text = "0";
                break;
        }

        // 2. 移动   
        Invoke("TaskGoalFly", m_fShowTime);       
    }

    void TaskGoalFly()
    {
        // 2. 缩放
        m_tweenScale.duration = m_fFlyTime;
        m_tweenScale.PlayForward();


        // 3. 移动   
        m_tweenPos.duration = m_fFlyTime;
        m_tweenPos.PlayForward();

        // The battle starts as the tweens end, since both use m_fFlyTime.
        Invoke("BattleStart", m_fFlyTime);
    }

    void BattleStart()
    {
        // 7. 变换 文字
        switch (m_sTaskType)
        {
            case "伤害统计":
                {
                    _TaskNameLabel.text = "获得金币";
                }
                break;

            case "限时杀敌":
                {
                    _TaskNameLabel.text = "杀敌数量";
                }
                break;
        }

        _goTaskTitle.SetActive(false);
        _GoalValueLabel.gameObject.SetActive(true);

        UISprite uiSprite = _goTweenBg.GetComponent<UISprite>();

        // 3. 消息 消息内容 设置好遮罩大小
        uiSprite.height = (int)(uiSprite.height * m_tweenScale.to.y);
        _goTweenBg.transform.localScale = Vector3.one;

        // 7. 变换字体大小 
        _TaskNameLabel.fontSize = 30;

        SCR_Demo2SceneObj.f_instance.ShowDown();
    }

    /// <summary>
    /// uGoalValue defaults to -1, so callers of count-type tasks must pass it. For kill-style
    /// types, 5 against goal 5 completes. "死亡" passes only while the count stays at or below the
    /// goal, so 2 against 1 fails.
    /// </summary>
    public void RetTaskGoalInfo(string sTaskType, int uCount, int uGoalValue = -1)
    {
        switch(sTaskType)
        {
            case "时间":
            case "逆时间":
                _GoalValueLabel.text = "( " + uCount.ToString() + " '' 00 )";
                ShowMilliSecond(uCount);
                break;

            case "杀敌":
            case "召唤":
            case "限时杀敌":
                _GoalValueLabel.text = uCount + "/" + uGoalValue;
                m_bCompleteTask = (uCount >= uGoalValue); 
                if (m_bCompleteTask)
                    TaskCompleted();
                break;

            case "死亡":
                _GoalValueLabel.text = uCount + "/" + uGoalValue;
                m_bCompleteTask = (uCount <= uGoalValue); 
                if (!m_bCompleteTask)
                    TaskFaild();
                break;

            case "基地升级":
                if (!m_bCompleteTask)
                {
                    if (GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.f_playerTeam.f_fort != null)
                    {
                        // Completion needs the fort level at or above the goal while uCount is not
                        // negative; otherwise uCount is shown as remaining seconds and the
                        // countdown restarts. Once the task is completed, later calls are ignored.
                        if (uCount >= 0 && GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.f_playerTeam.f_fort.f_fFortLevel >= uGoalValue)
                        {
                            m_bCompleteTask = true;
                            CancelInvoke("MilliSecond");
                            TaskCompleted();
                        }
                        else
                        {
                            _GoalValueLabel.text = "( " + uCount.ToString() + " '' 00 )";
                            ShowMilliSecond(uCount);
                        }
                    }
                }
                break;

            case "伤害统计":
                _GoalValueLabel.text = uCount.ToString();
                break;
        }
    }

    /// <summary>
    /// Runs a 0.01 s repeating hundredths display for the current second: uSecond 5 shows 4 '' 99
    /// down to 4 '' 0, holding at 0 until the next call restarts it. Nothing changes during the
    /// battle manager's rest time, and zero seconds schedules TimeOver instead.
    /// </summary>
    void ShowMilliSecond(int uSecond)
    {
        if (GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.f_bIsRestTime)
            return;

        if (uSecond == 0)
        {
            Invoke("TimeOver", 0.01f);
            return;
        }

        CancelInvoke("MilliSecond");
        m_uSecond = uSecond - 1;
        m_uMilliSecond = 99;
        InvokeRepeating("MilliSecond", 0.01f, 0.01f);
    }

    void MilliSecond()
    {
        _GoalValueLabel.text = "( " + m_uSecond + " '' " + m_uMilliSecond + " )";
        m_uMilliSecond--;
        if (m_uMilliSecond <= 0)
            m_uMilliSecond = 0;
    }

    /// <summary>
    /// Running out of time fails "时间" and completes "逆时间"; other types ignore it.
    /// </summary>
    void TimeOver()
    {
        switch (m_sTaskType)
        {
            case "时间":
                m_bCompleteTask = false;
                TaskFaild();
                break;
            case "逆时间":
                m_bCompleteTask = true;
                TaskCompleted();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The mark reflects m_bCompleteTask at this moment; bIsWin is stored for FbAward, which runs
    /// m_fShowTime later.
    /// </summary>
    public void GameOverAccount(bool bIsWin)
    {
        if(m_bCompleteTask)
        {
            TaskCompleted();
        }
        else
        {
            TaskFaild();
        }

        m_bIsWin = bIsWin;
        Invoke("FbAward", m_fShowTime);
    }

    void FbAward()
    {
        GameLogic.Fb.CSFbItemAward.FbWinAward(m_bIsWin);
    }  

    public bool HasCompleteTask()
    {
        return m_bCompleteTask;
    }
     
    void TaskCompleted()
    {
        // The visible mark guards against repeats, so the effect prefab and sound appear only
        // once, however many progress updates complete the task.
        if (_goCompleteMark.activeSelf)
            return;

        GameObject go = GameLogic.Common.CSPrefabMgr.CreateGameObject("TaskComplete");
        GameLogic.Framework.I_Unity2Dll.PlaySound("任务完成");
        go.transform.position = transform.position;

        _goCompleteMark.SetActive(true);
        _TaskNameLabel.color = Color.green;
        _GoalValueLabel.color = Color.green;
    }

    void TaskFaild()
    {
        if (_goFailedMark.activeSelf)
            return;

        _goFailedMark.SetActive(true);
        _TaskNameLabel.color = Color.red;
        _GoalValueLabel.color = Color.red;
    }
}
