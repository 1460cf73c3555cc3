/*
 * Runs a five-card swim race animation and then shows the winner's reward. RiseAni shuffles the
 * five cards and lifts them. About a second later FallInRace builds the race through InitRance.
 * After another second InitGame sets m_bToMove, so Update moves the cards each frame through
 * RemoveRule, shifts MoveObj to follow the leader and scrolls the track left. When the winner gets
 * within 40 units of the finish, or the skip button is pressed, m_bIsStart runs a two-stage fade
 * of the mask and a move of the winner card. Then InvokeShowWinner hands the reward to ShowHero.
 * ShowHeroReturnToMainLine and RaceDisconnection both tear the race down.
 */
using GameEngine;
using GameLogic;
using GameLogic.Rpc;
using GameLogic.Scene;
using UnityEngine;
using System.Collections.Generic;
using System;

public class SCR_RaceMgr : MonoBehaviour
{
    public GameObject _raceWnd;
    public SCR_CardWndMgr _csCardWndMgr;
    public GameObject _drawCardWnd;
    public List<GameObject> _track;
    public GameObject _maskObj;
    public GameObject _skipBtn;
    public GameObject _finishLine;
    public UILabel _ShowDistance;
    public GameObject _parentObj;

    public static SCR_RaceMgr f_instance;
    private List<GameObject> m_displayMemberList;
    private GameObject m_TopFiveObj;
    private GameObject m_winnerObj;
    private GameObject m_trackObj;

    /// <summary>
    /// Length of one speed stage in race units before it is multiplied by m_uMultiple; the course
    /// is seven stages long.
    /// </summary>
    private int m_uStageLen;

    private bool m_bToMove;
    /// <summary>
    /// X of the finish line, equal to m_uStageLen * 7 * m_uMultiple.
    /// </summary>
    private float m_finishPoint;
    /// <summary>
    /// Reference point for picking the leader; InitGame sets it to zero, so the leader is simply
    /// the card with the largest x.
    /// </summary>
    private Vector3 m_changeShotPoint;
    private GameObject m_moveObj;
    private Vector3 m_targetPoint;
    private Vector3 m_targetDir;

    private int m_uMultiple;
    private float m_fShotToStopX;
    /// <summary>
    /// Number of track segments laid per lane, so the scrolling track still covers the screen until
    /// the winner finishes.
    /// </summary>
    private int m_needSplitCount;
    private List<GameObject> m_trackList;

    /// <summary>
    /// Length of each of the two ending stages, the mask fade-in and the winner move.
    /// </summary>
    private float m_fHideOrShowTime;
    /// <summary>
    /// Factor from race units to the distance shown on the label; zero means it is computed again
    /// on the next RemoveRule.
    /// </summary>
    private float m_fShowRaceScale;


    private bool m_bIsStart;
    private float m_fTimeCount;
    private bool m_bIsNext;
    private float m_fGraduallySpeed;

    private float m_fWinnerNeedTime;
    private float m_fSeaMoveSpeed;
    private float m_shotSpeed = 300f;
    /// <summary>
    /// False until the first RemoveRule frame has switched every card to its leaning wave effect.
    /// </summary>
    private bool m_bIsFalg;
    private bool m_bIsClickSkipBtn;
    private float m_fScreenWidth;

    void Start()
    {
        SCR_Dll2Unity.RaceDisconnectionEvent += new SCR_Dll2Unity.RaceDisconnectionDelegate(RaceDisconnection);
        UIEventListener.Get(_skipBtn).onClick += OnclickSkip;
        _skipBtn.GetComponent<UIButton>().isEnabled = false;
        _ShowDistance.text = "";
        f_instance = this;

        _ShowDistance.text = "距离终点  " + GameLogic.Config.CSMainLineValueCfg.GetData("打捞显示的总米数").f_fNum + "  米";
        UIRoot uiRoot = SCR_MainLineRoot.f_instance.f_transfrom.GetComponent<UIRoot>();
        // Converts screen pixels to UI units from the root's active height; for example,
        // activeHeight 640 on a 1280x720 screen gives 0.889, so the width is about 1138.
        float fScale = (float)uiRoot.activeHeight / UnityEngine.Screen.height;
        m_fScreenWidth = UnityEngine.Screen.width * fScale;
    }

    public void RiseAni(List<GameObject> topFive, GameObject liferingObj)
    {
        // Sets the mask's alpha to zero so GraduallyShow can later fade it in from fully clear.
        _maskObj.GetComponent<UISprite>().color = new Color(_maskObj.GetComponent<UISprite>().color.r,
            _maskObj.GetComponent<UISprite>().color.g, _maskObj.GetComponent<UISprite>().color.b, 0);
        m_displayMemberList = new List<GameObject>();
        // RandomOrder takes five cards out of topFive, so the caller's list loses them and must
        // hold at least five.
        RandomOrder(topFive);

        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            TweenPosition.Begin(go, 0.5f, go.transform.localPosition + Vector3.up * 40);
            TweenScale.Begin(go, 0.5f, Vector3.one * 1.4f);

            SCR_CardItem scrCardItem = go.GetComponent<SCR_CardItem>();
            GameObject goCard = scrCardItem._goCard;
            if (goCard != null)
                goCard.transform.parent.FindChild("Wave").gameObject.SetActive(false);

        }
        // The one-second delay matches the 0.5 s rise tweens plus a pause; CancelSomeInvoke can
        // cancel it.
        Invoke("FallInRace", 1f);
    }

    private void FallInRace()
    {
        // If the card window has already been skipped, the race is never built.
        if (_csCardWndMgr.f_bIsClickSkipBtn)
            return;
        _raceWnd.SetActive(true);
        InitRance();
        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            go.transform.parent = m_TopFiveObj.transform;
            // Stacks the cards vertically 124 units apart: i = 0 goes to y 185 and i = 4 to y
            // -311.
            TweenPosition.Begin(go, 0.5f, new Vector3(0, 285 - i * 124 -100, 0f));
            TweenScale.Begin(go, 0.5f, Vector3.one * 1.1f);

            go.SetActive(false);
            go.SetActive(true);
        }
        Invoke("InitGame", 1f);
    }

    private void InitRance()
    {
        m_fSeaMoveSpeed = GameLogic.Framework.I_Unity2Dll.RetMainLineValueCfgFloatNum("整个海浪赛道的移动速度");
        m_uStageLen = GameLogic.Framework.I_Unity2Dll.RetMainLineValueCfgNum("救人范围的单位格子数");
        m_uMultiple = GameLogic.Framework.I_Unity2Dll.RetMainLineValueCfgNum("赛道扩大倍数");
        m_fHideOrShowTime = GameLogic.Framework.I_Unity2Dll.RetMainLineValueCfgFloatNum("抽卡界面的渐隐渐现时间");

        m_fTimeCount = 0;
        // Alpha per second, so the mask goes from 0 to about 1 in m_fHideOrShowTime seconds.
        m_fGraduallySpeed = 1 / m_fHideOrShowTime;
        // For example, m_uStageLen 10 and m_uMultiple 3 put the finish at x 210, and MoveObj may
        // scroll left as far as -210.
        m_finishPoint = m_uStageLen * 7 * m_uMultiple;
        m_fShotToStopX = -m_finishPoint;


        m_moveObj = GameObject.Find("MoveObj");
        m_moveObj.transform.localPosition = Vector3.zero;
        m_trackObj = GameObject.Find("trackObj");
        m_trackObj.transform.localPosition = Vector3.zero;
        m_TopFiveObj = GameObject.Find("topFiveObj");

        _finishLine.transform.localPosition = new Vector3(m_finishPoint, 0, 0);
        _finishLine.SetActive(true);

        int stageX = (int)_track[0].GetComponent<UIGrid>().cellWidth;

        // Must run before the segment count below, because it sets m_winnerObj and
        // m_fWinnerNeedTime.
        InitMember();




        // Adds two segments when the scroll distance divides evenly into cells and three
        // otherwise; for example, 500 units over 100-wide cells gives 7, and 520 gives 8.
        if (m_fWinnerNeedTime * m_fSeaMoveSpeed % stageX == 0)
        {
            m_needSplitCount = ((int)(m_fWinnerNeedTime * m_fSeaMoveSpeed) / stageX) + 2;
        }
        else
        {
            m_needSplitCount = ((int)(m_fWinnerNeedTime * m_fSeaMoveSpeed) / stageX) + 3;
        }


        InitTrack();

        m_bIsFalg = false;
    }

    private void InitMember()
    {
        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            SCR_CardItem scrItem = go.GetComponent<SCR_CardItem>();

            scrItem.f_bIsAlterDepth = false;
            ResetDepth(scrItem);
            scrItem.ShowOrHideName(true);
            if (scrItem.f_bIsWinner)
            {
                m_winnerObj = go;
                m_fWinnerNeedTime = GameLogic.Framework.I_Unity2Dll.GetWinnerNeedTime(scrItem.f_uAllStage, scrItem.f_fProjectIndex);
            }
        }
    }

    private void InitTrack()
    {

        m_trackList = new List<GameObject>();
        // There are six lanes; lane 6 reuses the Tack3 prefab because of the i - 3 mapping.
        for (int i = 1; i <= 6; i++)
        {
            for (int j = 0; j < m_needSplitCount; j++)
            {
                GameObject tack = GameLogic.Framework.I_Unity2Dll.CreateGameObject("Tack" + (i > 5 ? i - 3 : i));
                tack.transform.parent = _track[i - 1].transform;
                tack.transform.localScale = new Vector3(1, 1, 1);
                tack.transform.name = "tack" + i + j;

                // Two pixels narrower than the sprite, so neighbouring segments overlap slightly.
                float stageX = tack.GetComponent<UISprite>().width - 2;
                if (j == 0)
                {
                    tack.transform.localPosition = new Vector3(0, 0, 0);
                }
                else
                {
                    // Even lanes extend to the left and odd lanes to the right; every segment
                    // after the first is moved 8 units back toward the origin.
                    if (i % 2 == 0)
                    {
                        tack.transform.localPosition = new Vector3(-(j * stageX) + 8, 0, 0);

                    }
                    else
                    {
                        tack.transform.localPosition = new Vector3((j * stageX) - 8, 0, 0);
                    }
                }
                // Kept so that Clear can destroy every segment later.
                m_trackList.Add(tack);
            }
            _track[i - 1].GetComponent<SCR_EnterRaceAni>().Init();
        }
    }

    public void InitGame()
    {
        m_changeShotPoint = new Vector3(0, 0, 0);
        IsShakeSpeedUp(true);
        m_bToMove = true;
        m_bIsNext = false;

        GameLogic.Framework.I_Unity2Dll.PlayUIBgAudioSound("游泳时背景音乐");
        _skipBtn.GetComponent<UIButton>().isEnabled = true;
    }

    private void RandomOrder(List<GameObject> topFive)
    {
        // Each pass picks a random remaining index and removes it, so no card is picked twice.
        for (int i = 0; i < 5; i++)
        {
            int number = UnityEngine.Random.Range(0, topFive.Count);
            m_displayMemberList.Add(topFive[number]);
            topFive.RemoveAt(number);
        }
    }

    private void ResetDepth(SCR_CardItem scrCardItem)
    {
        // With the card at depth 1, the stone and stars draw above it at 2. The quality frame gets
        // 0, since 1 - 1 is not below zero. Wave children named "1" and "2" sit at 1 and cry
        // children at 3.
        int adjust = 1;

        scrCardItem._goCard.GetComponent<UISprite>().depth = adjust;
        scrCardItem._goStoneSprite.GetComponent<UISprite>().depth = scrCardItem._goCard.GetComponent<UISprite>().depth + 1;
        scrCardItem._goQuality.GetComponent<UISprite>().depth = (scrCardItem._goCard.GetComponent<UISprite>().depth - 1) < 0 ? 1 : (scrCardItem._goCard.GetComponent<UISprite>().depth - 1);
        for (int i = 0; i < scrCardItem._goStar.Length; i++)
        {
            scrCardItem._goStar[i].GetComponent<UISprite>().depth = scrCardItem._goCard.GetComponent<UISprite>().depth + 1;
        }

        foreach (Transform child in scrCardItem._goWave.transform)
        {
            if (child.name == "1" || child.name == "2")
            {
                child.gameObject.GetComponent<UISprite>().depth = scrCardItem._goCard.GetComponent<UISprite>().depth;
            }
        }

        foreach (Transform child in scrCardItem._goCry.transform)
        {
            if (child.name == "1" || child.name == "2")
            {
                child.gameObject.GetComponent<UISprite>().depth = scrCardItem._goCard.GetComponent<UISprite>().depth + 2;
            }
        }
    }

    private void Update()
    {
        if (m_bToMove)
        {
            // RemoveRule moves the cards first, so the leader is found from this frame's
            // positions.
            RemoveRule();
            float maxDis = float.MinValue;
            int index = 0;
            for (int i = 0; i < m_displayMemberList.Count; i++)
            {
                float shotDis = m_displayMemberList[i].transform.localPosition.x - m_changeShotPoint.x;
                if (shotDis > maxDis)
                {
                    maxDis = shotDis;
                    index = i;
                }
            }
            // MoveObj follows only while the leader is past x 0 and MoveObj hasn't scrolled beyond
            // -m_finishPoint.
            if (maxDis > 0 && m_moveObj.transform.localPosition.x >= m_fShotToStopX)
            {
                // The target is the mirror of the leader's x, so shifting MoveObj there keeps the
                // leader near the origin on screen.
                m_targetPoint = new Vector3(m_changeShotPoint.x - m_displayMemberList[index].transform.localPosition.x, m_moveObj.transform.localPosition.y, 0);
                m_targetDir = m_targetPoint - m_moveObj.transform.localPosition;

                SCR_CardItem scrItem = m_displayMemberList[index].GetComponent<SCR_CardItem>();
                m_shotSpeed = scrItem.f_fStageSpeed;

                // MoveObj only ever moves left, at the leader's current stage speed.
                if ((m_targetPoint.x - m_moveObj.transform.localPosition.x) < 0)
                {
                    m_moveObj.transform.localPosition += m_shotSpeed * Time.deltaTime * (m_targetDir.normalized);
                }
            }
        }
        if (m_moveObj != null)
        {
            if (m_bToMove)
            {
                if (m_moveObj.transform.localPosition.x >= m_fShotToStopX)
                {
                    // The sea track scrolls left at a constant speed until MoveObj reaches its
                    // stop point.
                    m_trackObj.transform.localPosition += m_fSeaMoveSpeed * Time.deltaTime * (Vector3.left);
                }
            }
        }

        if (m_bIsStart)
        {
            // The flag is declared true again on each frame, so this setup block runs on every
            // frame of the fade stage.
            bool bIsFadeSetupDue = true;
            m_fTimeCount += Time.deltaTime;
            if (!m_bIsNext)
            {
                if (bIsFadeSetupDue)
                {
                    bIsFadeSetupDue = false;
                    _maskObj.SetActive(true);
                    SetPropertyWinner();
                    DelSpray();
                }

                GraduallyShow(_maskObj.GetComponent<UISprite>());
                // After m_fHideOrShowTime the fade ends and the timer restarts for the move stage.
                if (m_fTimeCount >= m_fHideOrShowTime)
                {
                    m_bIsNext = true;
                    m_fTimeCount = 0;
                }
            }
            else if (m_bIsNext)
            {
                // As above, this flag is local, so TweenPosition.Begin is called on every frame of
                // the move stage.
                bool bIsMoveSetupDue = true;
                if (bIsMoveSetupDue)
                {
                    bIsMoveSetupDue = false;
                    TweenPosition.Begin(m_winnerObj, m_fHideOrShowTime, new Vector3(0, -60, 0));
                }
                if (m_fTimeCount >= m_fHideOrShowTime)
                {
                    m_bIsStart = false;

                    GameObject goCard = m_winnerObj.GetComponent<SCR_CardItem>()._goCard;
                    int index = m_winnerObj.GetComponent<SCR_CardItem>().f_uIndex;
                    string name = GameLogic.Framework.I_Unity2Dll.GetCardName(index);
                    // Only a winner whose hero isn't owned yet gets the card enlarged to twice its
                    // size before the reward shows.
                    if (!GameLogic.Framework.I_Unity2Dll.IsHaveHero(name))
                    {
                        TweenScale.Begin(goCard, m_fHideOrShowTime, new Vector3(2f, 2f, 2f));
                    }

                    Invoke("InvokeShowWinner", m_fHideOrShowTime);
                }

            }
        }

    }

    private void RemoveRule()
    {
        // The winner's remaining distance decides both the label and when the race ends.
        float dis = m_finishPoint - m_winnerObj.transform.localPosition.x;
        if (m_fShowRaceScale == 0)
        {
            float showDistance = GameLogic.Config.CSMainLineValueCfg.GetData("打捞显示的总米数").f_fNum;
            // Computed once at the start; for example, 500 displayed metres over a distance of 250
            // gives 2.
            m_fShowRaceScale = showDistance / dis;
        }

        // Ending within 40 units runs the same finish steps as OnclickSkip, and also resets the
        // scale and sets the label to 0.
        if (dis < 40)
        {
            _skipBtn.GetComponent<UIButton>().isEnabled = false;
            m_fShowRaceScale = 0;
            _ShowDistance.text = "距离终点  " + 0 + "  米";
            m_bToMove = false;
            m_bIsStart = true;
            m_bIsClickSkipBtn = true;
            SetTweenRotation();
            DoCry();
            IsShakeSpeedUp(false);
            GameLogic.Framework.I_Unity2Dll.StopUIBgAudioSound();
            GameLogic.Framework.I_Unity2Dll.PlaySound("打捞系统游泳冠军产生");
        }
        else
        {
            // The 40-unit end margin is taken off, so the label reaches 0 as the race stops; for
            // example, dis 140 at scale 2 shows 200.
            _ShowDistance.text = "距离终点  " + (int)((dis - 40) * m_fShowRaceScale) + "  米";
            for (int i = 0; i < m_displayMemberList.Count; i++)
            {
                GameObject go = m_displayMemberList[i];
                float disnum = m_finishPoint - go.transform.localPosition.x;
                SCR_CardItem scrItem = go.GetComponent<SCR_CardItem>();
                GameObject goCard = scrItem._goCard;

                if (goCard != null && m_bIsFalg == false)
                {
                    goCard.transform.parent.FindChild("LeanWave_L").gameObject.SetActive(true);
                    goCard.transform.parent.FindChild("LeanWave_R").gameObject.SetActive(false);
                    goCard.transform.parent.FindChild("Wave").gameObject.SetActive(false);
                }

                // Stage number from 1 to 7 by distance left; with 30-unit stages, 210 left gives 1
                // and 45 left gives 6. At 0 or less the index goes above 7, and the card keeps its
                // last speed.
                int index = (int)(7 - disnum / (m_uStageLen * m_uMultiple)) + 1;
                if (index <= 7)
                {
                    scrItem.f_fStageSpeed = GameLogic.Framework.I_Unity2Dll.GetStageSpeed(scrItem.f_fProjectIndex, index) * m_uMultiple;
                }


                // -Vector3.left points right, so every card moves toward the finish line.
                go.transform.localPosition += -Vector3.left * scrItem.f_fStageSpeed * Time.deltaTime;

            }
            m_bIsFalg = true;
        }

    }

    private void SetTweenRotation()
    {
        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            SCR_CardItem scrItem = go.GetComponent<SCR_CardItem>();
            GameObject goCard = scrItem._goCard;

            // Swaps the leaning waves for the upright Wave effect on every card.
            goCard.transform.parent.FindChild("LeanWave_L").gameObject.SetActive(false);
            goCard.transform.parent.FindChild("LeanWave_R").gameObject.SetActive(false);
            goCard.transform.parent.FindChild("Wave").gameObject.SetActive(true);
        }
    }

    private void DoCry()
    {
        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            // Only the losers play the cry animation.
            if (go.GetComponent<SCR_CardItem>().f_bIsWinner == false)
            {
                _csCardWndMgr.DoCry(go);
            }
        }
    }

    private void DelSpray()
    {
        // Hides the winner's splash, found as a "Wave" grandchild under a child named "Item".
        foreach (Transform child in m_winnerObj.transform)
        {
            if (child.name == "Item")
            {
                foreach (Transform itemChild in child)
                {
                    if (itemChild.name == "Wave")
                    {
                        itemChild.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void SetPropertyWinner()
    {
        // Moves the winner out of the racing group into the race window, stops its bobbing tweens
        // and draws it at depth 91, above the mask.
        m_winnerObj.transform.parent = _raceWnd.transform;
        GameObject goCard = m_winnerObj.GetComponent<SCR_CardItem>()._goCard;
        goCard.GetComponent<TweenPosition>().enabled = false;
        goCard.GetComponent<TweenRotation>().enabled = false;
        goCard.GetComponent<UISprite>().depth = 91;
        m_winnerObj.GetComponent<SCR_CardItem>().enabled = false;

        goCard.transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    private void InvokeShowWinner()
    {
        if(m_winnerObj == null)
        {
            return;
        }
        SCR_CardItem scrItem = m_winnerObj.GetComponent<SCR_CardItem>();

        int uIndex = scrItem.f_uIndex;
        bool bIsChangeStone = scrItem.f_bIsChangeStone;

        string sHeroName = GameLogic.Framework.I_Unity2Dll.GetCardName(uIndex);
        int uStarLevel = scrItem.f_uStarLevel;
        List<Dictionary<string, string>> huode = new List<Dictionary<string, string>>();
        Dictionary<string, string> _getList = new Dictionary<string, string>();
        int uGetCount = 1;
        if (bIsChangeStone)
        {
            if (GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uStarLevel) == null)
            {
                UnityEngine.Debug.LogError("在HeroSoulStoneCfg表中未找到 名字:[" + sHeroName + "],星级:" + uStarLevel + "的行");
                return;
            }
            string sName = GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uStarLevel).f_sExchangeStoneName;

            _getList[sName] = "Item";
            uGetCount = GameLogic.Config.CSHeroSoulStoneCfg.GetData(sHeroName, uStarLevel).f_uExchangeStoneNum;
            huode.Add(_getList);
        }
        else
        {
            // When the hero is owned it is shown as a Hero with count 1; when it isn't, it is
            // shown as an Item with the draw card row's item count.
            if (GameLogic.Framework.I_Unity2Dll.IsHaveHero(sHeroName))
            {
                _getList[sHeroName] = "Hero";
                uGetCount = 1;
                huode.Add(_getList);
            }
            else
            {
                _getList[sHeroName] = "Item";
                uGetCount = GameLogic.Config.CSDrawCardCfg.GetData(uIndex).f_uItemCount;
                huode.Add(_getList);
            }
        }

        GameLogic.Framework.I_Unity2Dll.ShowHero(huode, uGetCount, true);
    }

    private void GraduallyShow(UISprite sprite)
    {
        if (sprite != null)
        {
            Color color = sprite.color;
            // Alpha is not clamped here; the stage ends after m_fHideOrShowTime, which stops it
            // near 1.
            color.a = color.a + m_fGraduallySpeed * Time.deltaTime;
            sprite.color = color;
        }
    }

    private void GraduallyHide(UISprite sprite)
    {
        if (sprite != null)
        {
            Color color = sprite.color;
            color.a = color.a - m_fGraduallySpeed * Time.deltaTime;
            sprite.color = color;
        }
    }

    private void IsShakeSpeedUp(bool bIsSpeedUp)
    {
        for (int i = 0; i < m_displayMemberList.Count; i++)
        {
            GameObject go = m_displayMemberList[i];
            SCR_CardItem scrItem = go.GetComponent<SCR_CardItem>();
            GameObject goCard = scrItem._goCard;

            // Short durations give a fast shake while swimming; the longer ones slow it after the
            // finish.
            goCard.GetComponent<TweenPosition>().duration = (bIsSpeedUp ? 0.2f : 1f);
            goCard.GetComponent<TweenRotation>().duration = (bIsSpeedUp ? 0.3f : 1.5f);
        }
    }

    private void Clear()
    {
        // Destroys the segments but leaves the destroyed references in m_trackList until InitTrack
        // replaces the list.
        for (int i = 0; i < m_trackList.Count; i++)
        {
            Destroy(m_trackList[i]);
        }
    }

    public void ShowHeroReturnToMainLine()
    {
        Clear();
        _csCardWndMgr.f_bFlag = false;
        m_bIsClickSkipBtn = false;
        _csCardWndMgr.Clear();
        _raceWnd.SetActive(false);
        GameLogic.Framework.I_Unity2Dll.StopUIBgAudioSound();

        // After teardown, a new random card draw is requested.
        GameLogic.Framework.I_Unity2Dll.GetRandomCard();
    }

    private void OnclickSkip(GameObject go)
    {
        m_bIsClickSkipBtn = true;
        _skipBtn.GetComponent<UIButton>().isEnabled = false;
        // Skipping freezes every card where it is; the m_bIsStart stages then move only the
        // winner.
        m_bToMove = false;
        m_bIsStart = true;
        SetTweenRotation();
        DoCry();
        IsShakeSpeedUp(false);
        GameLogic.Framework.I_Unity2Dll.StopUIBgAudioSound();
        GameLogic.Framework.I_Unity2Dll.PlaySound("打捞系统游泳冠军产生");
    }

    /// <summary>
    /// Cancels the pending FallInRace, InitGame and InvokeShowWinner calls, so none of them runs
    /// after a teardown.
    /// </summary>
    public void CancelSomeInvoke()
    {
        if (IsInvoking("FallInRace"))
        {
            CancelInvoke("FallInRace");
        }
        if (IsInvoking("InitGame"))
        {
            CancelInvoke("InitGame");
        }
        if (IsInvoking("InvokeShowWinner"))
        {
            CancelInvoke("InvokeShowWinner");
        }
    }

    private void RaceDisconnection()
    {
        // GameObject.Find returns only active objects, so nothing happens unless the race window
        // is showing.
        GameObject goWnd = GameObject.Find("RaceWnd");
        if (goWnd != null)
        {
            m_bIsClickSkipBtn = false;
            m_bToMove = false;
            m_bIsStart = false;

            Clear();
            if (_parentObj != null)
            {
                Destroy(_parentObj);
            }

            _csCardWndMgr.f_bFlag = false;
            _csCardWndMgr.Clear();
            SCR_MainLineRoot.f_instance._goMainlineWnd.SetActive(true);

            if (_raceWnd != null)
            {
                _raceWnd.SetActive(false);
            }

            CSSceneMgr.ShowMainCity(true);
            SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
            CancelSomeInvoke();
            if (SCR_OpenCardWnd.f_instance != null)
                SCR_OpenCardWnd.f_instance.RefreshSalvageBtn();
        }
    }

    public bool f_bIsClickSkipBtn
    {
        get { return m_bIsClickSkipBtn; }
    }

    void OnDestroy()
    {
        // Removing a new delegate with the same target and method unsubscribes the handler added
        // in Start.
        SCR_Dll2Unity.RaceDisconnectionEvent -= new SCR_Dll2Unity.RaceDisconnectionDelegate(RaceDisconnection);
    }
}
