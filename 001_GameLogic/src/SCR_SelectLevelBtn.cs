/*
 * One level button on the chapter map. SCR_SelectLevelMgr assigns its id and calls InitLevelBtn,
 * then one of LockedLevel, UnLockedLevel or CompleteLevel, which set the marks and the click gate
 * m_bIsEnable. An enabled click made while the description window is closed stores the id for
 * SCR_DescOKBtn, fills the money and experience labels, opens the window and passes the id to
 * RetFbItemAward. Levels of type 困难 also show their star count through ShowOrHideBg.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Item;

public class SCR_SelectLevelBtn:MonoBehaviour
{
    private bool m_bIsEnable;
    private int m_uChapter;
    private int m_uCompleteState;
    private string m_sLevelBtnID;
    private string m_sFiledType;

    private UILabel m_labelLevelID;
    private GameObject m_goSkipGuideMark;

    public GameObject _goCompleteMark;
    public GameObject _goUnLockMark;
    public GameObject _goLockMark;
    public GameObject _goLabel;

    public string _levelBtnID;

    #region Property
    public string f_sLevelBtnID { set { m_sLevelBtnID = value; } get { return m_sLevelBtnID; } }
    public int f_uChapter { get { return m_uChapter; } }
    public int f_uCompleteState { set { m_uCompleteState = value; } get { return m_uCompleteState; } }
    public string f_sFiledType { get { return m_sFiledType; } }
    #endregion

    private void Awake()
    {
        // Clicks are ignored until the manager gives the button a state.
        m_bIsEnable = false;
        m_sLevelBtnID = _levelBtnID; //Hard Code
        m_labelLevelID = _goLabel.GetComponent<UILabel>();
        ShowOrHideBg(0); //Hard Code
    }

    public void InitLevelBtn()
    {
        // An empty id falls back to the inspector value copied in Awake; the manager sets
        // f_sLevelBtnID before this call, so its id wins.
        m_sLevelBtnID = m_sLevelBtnID.Length == 0 ? _levelBtnID : m_sLevelBtnID;
        // The type of the level this button shows: 困难 buttons show stars and stay on the map-type
        // switch's hard view.
        m_sFiledType = CSBattleMgr.f_instance.FieldType(m_sLevelBtnID);

        m_labelLevelID.text = I_Unity2Dll.RetFieldShowName(m_sLevelBtnID);

        m_uChapter = I_Unity2Dll.RetChapter(m_sLevelBtnID);
    }

    public void LockedLevel()
    {
        m_bIsEnable = false;

        //Hard Code
        _goLabel.SetActive(false);

        // The three marks are optional and null-checked; _goLabel is not checked.
        if (_goCompleteMark)
            _goCompleteMark.SetActive(false);

        if (_goUnLockMark)
            _goUnLockMark.SetActive(false);

        if (_goLockMark)
            _goLockMark.SetActive(true);
    }

    public void UnLockedLevel()
    {
        m_bIsEnable = true;

        //Hard Code
        _goLabel.SetActive(true);

        if (_goCompleteMark)
            _goCompleteMark.SetActive(false);

        if (_goUnLockMark)
            _goUnLockMark.SetActive(true);

        if (_goLockMark)
            _goLockMark.SetActive(false);
    }

    public void CompleteLevel()
    {
        m_bIsEnable = true;

        //Hard Code
        _goLabel.SetActive(false);

        if (_goCompleteMark)
            _goCompleteMark.SetActive(true);

        if (_goUnLockMark)
            _goUnLockMark.SetActive(false);

        if (_goLockMark)
            _goLockMark.SetActive(false);

        // Stars come from SCR_AccountDataMgr.f_dicStarInfo; a level with no entry keeps whatever
        // stars were last shown.
        if (SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(m_sLevelBtnID))
        {
            int uStarCount = SCR_AccountDataMgr.f_dicStarInfo[m_sLevelBtnID];
            //Hard Code
            ShowOrHideBg(uStarCount);
        }
    }

    private void OnClick()
    {
        if (!m_bIsEnable)
            return;

        // Clicks while the description window is already open skip the setup, but the guide mark
        // and guide completion below still run.
        if (!SCR_SelectLevelRoot.f_instance._LevelDescWnd.activeSelf)
        {

            I_Unity2Dll.PlaySound("点击界面正确响应");
            //Hard Code
            SCR_DescOKBtn.f_sFieldId = m_sLevelBtnID;

            // Money comes from the config entry for the player's level, not from the level itself;
            // experience comes from the level id. The id stored just above is what SCR_DescOKBtn
            // later hands to the fight button.
            var uPlayerLevel = GameLogic.InitData.CSUserData.f_uLevel;
            SCR_SelectLevelRoot.f_instance._MoneyLabel.text = GameLogic.Config.CSUserLevelExpCfg.GetData(uPlayerLevel).f_uAwardMoney.ToString();
            SCR_SelectLevelRoot.f_instance._ExpLabel.text = I_Unity2Dll.GetLevelRewardExp(m_sLevelBtnID).ToString();

            //Hard Code
            SCR_SelectLevelRoot.f_instance._LevelDescWnd.SetActive(true);
            I_Unity2Dll.RetFbItemAward(m_sLevelBtnID);
            // The skip mark is single use: the first click that opens the window removes it.
            if (m_goSkipGuideMark)
                GameObject.Destroy(m_goSkipGuideMark);
        }
        SCR_GuideMgr.DestroyGuideMark();
        SCR_GuideMgr.FinishedGuide();
    }

    public void ShowSkipGuideMark()
    {
        // Calling again while a mark exists does nothing, so repeated skip requests give one mark.
        if (m_goSkipGuideMark)
            return;

        m_goSkipGuideMark = I_Unity2Dll.CreateGameObject("SkipGuideMark");
        m_goSkipGuideMark.transform.parent = transform;
        m_goSkipGuideMark.transform.localPosition = Vector3.zero;
        m_goSkipGuideMark.transform.localScale = Vector3.one;
    }

    public void IsShow(bool bShow = true)
    {
        gameObject.SetActive(bShow);
    }

    public void ShowOrHideBg(int uStarCount)
    {
        int uIndex = 0;
        // Only 困难 levels change their stars; other types leave the complete mark as it is.
        // Example: 2 stars with 3 children turns the first two on and the third off; 0 turns all
        // off.
        if (m_sFiledType == "困难")
        {
            foreach (Transform item in _goCompleteMark.transform)
            {
                if (uIndex < uStarCount)
                {
                    item.gameObject.SetActive(true);
                    uIndex++;
                }
                else
                    item.gameObject.SetActive(false);
            }
        }
    }
}
