/*
 * Drives one level button in the row that the chapter manager builds. InitTournamentLevelBtn makes
 * the ID "竞技精英{chapter}_{index}" and puts the button in a complete, unlocked or locked state from
 * the chapter's completion count; complete and unlocked buttons may select themselves and request
 * field info at once. Clicking an enabled button requests that field's info and tells the manager
 * to swap the enemy portrait and move the selection mark. On the newest completed field in elite
 * mode, stars appear one at a time, and when they finish the completion is saved and the manager
 * lights up the next button.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Map;
using GameLogic.Scene;

/// <summary>
/// 竞技场精英副本底层按钮脚本
/// </summary>
public class SCR_TournamentEliteLevelBtn : MonoBehaviour
{
    public GameObject _goChild;
    public GameObject _goStar;
    public GameObject _goFieldBtn;
    public GameObject _goChoosedMark;
    public GameObject[] _arrStar;
    public UILabel _labelFieldDesc;
    public GameObject _goChampoin;
    public GameObject _goChampoinComplete;


    /// <summary>
    /// InitTournamentLevelBtn sets this reference; the click, selection and star-finish callbacks
    /// all go through it.
    /// </summary>
    private SCR_TournamentEliteChapMgr m_scrTouranmentEliteChapMgr = null;      //竞技场精英关管理器

    private GameObject m_goSkipGuideMark = null;                                //跳转提示记号
    private UISprite m_spriteFieldBtn;

    /// <summary>
    /// The ID has the form "竞技精英{chapter}_{index}", and the config, star table and field-info
    /// requests all key on it.
    /// </summary>
    private string m_sLevelBtnID;               //当前选中关卡ID
    private string m_sPreFieldID;               //前置关卡ID

    private string m_sNormalSprite;
    private string m_sDisableSprite;

    /// <summary>
    /// m_uFieldIndex is 1-based; m_uStarNum is the star target and m_uStarCount the number shown so
    /// far while the star animation runs.
    /// </summary>
    private int m_uFieldIndex;                  //当前关卡号
    private int m_uStarNum = 0;                 //本关级别
    private int m_uStarCount = 0;               //经过的次数

    private int m_uLevelCount = 0;              //章节内关卡数
    private bool m_bIsEnable;                   //是否可通
    private bool m_bEliteFirstField;            //是否是精一竞技场副本第一个

    private void Awake()
    {
        m_uStarCount = 0;
        m_bIsEnable = false;
        m_spriteFieldBtn = _goFieldBtn.GetComponent<UISprite>();
        m_sNormalSprite = "地下城大圆亮";
        m_sDisableSprite = "地下城大圆灰";
    }

    private void Start()
    {
        UIEventListener.Get(_goFieldBtn).onClick = ClickFieldBtn;
    }

    /// <summary>
    /// 显示跳转提示记号
    /// </summary>
    public void ShowSkipGuideMark()
    {
        // The existing-mark check stops repeated calls from stacking duplicate marks.
        if (m_goSkipGuideMark)
        {
            return;
        }
        m_goSkipGuideMark = I_Unity2Dll.CreateGameObject("SkipGuideMark");
        m_goSkipGuideMark.transform.parent = _goFieldBtn.transform;
        m_goSkipGuideMark.transform.localPosition = new Vector3(0, 50, 0);
        m_goSkipGuideMark.transform.localScale = Vector3.one;

        // Showing the skip mark also selects this field and requests its info, as a click would
        // but without the sound or portrait swap.
        CSTournamentEliteChap.GetTournamentEliteFieldInfo(m_sLevelBtnID, m_bIsEnable);
        SetChoosedMark();
    }

    /// <summary>
    /// 销毁跳转提示记号
    /// </summary>
    public void DestroySkipGuideMark()
    {
        if (m_goSkipGuideMark)
        {
            Destroy(m_goSkipGuideMark);
        }
    }

    /// <summary>
    /// uChapter 所在章节 uFieldIndex 第几个关卡 uCompleteCount 一共完成了第几个关卡
    /// </summary>
    /// <param name="scrTouranmentEliteChapMgr"></param>
    /// <param name="uChapter"></param>
    /// <param name="uFieldIndex"></param>
    /// <param name="uCompleteCount"></param>
    /// <param name="uLevelCount"></param>
    /// <param name="bUnlockEliteMap"></param>
    public void InitTournamentLevelBtn(SCR_TournamentEliteChapMgr scrTouranmentEliteChapMgr, int uChapter, int uFieldIndex, int uCompleteCount, int uLevelCount, bool bUnlockEliteMap)
    {
        _goChild.SetActive(true);
        _goStar.SetActive(false);
        _goChoosedMark.SetActive(false);
        _goChampoinComplete.SetActive(false);

        m_uLevelCount = uLevelCount;
        m_uFieldIndex = uFieldIndex;
        // Only chapter 1 field 1 gets the special locked message naming its prerequisite field ID.
        m_bEliteFirstField = (uChapter == 1 && uFieldIndex == 1);

        m_scrTouranmentEliteChapMgr = scrTouranmentEliteChapMgr;
        m_sLevelBtnID = "竞技精英" + uChapter + "_" + uFieldIndex;
        m_sPreFieldID = CSBattlefieldSceneCfg.GetPreFieldID(m_sLevelBtnID);

        _labelFieldDesc.text = CSBattlefieldSceneCfg.GetData(m_sLevelBtnID).f_sFieldName;
        _goChampoin.SetActive(CSTournamentEliteChapCfg.GetData(m_sLevelBtnID).f_bIsLast);

        //完成关卡为浅色
        if (uFieldIndex <= uCompleteCount)
        {
            SetComplete();
            // When the whole chapter is complete, the last field selects itself and requests its
            // info, since no unlocked button exists to do so.
            if (uLevelCount == uCompleteCount && uCompleteCount == uFieldIndex)
            {
                CSTournamentEliteChap.GetTournamentEliteFieldInfo(m_sLevelBtnID, m_bIsEnable);
                SetChoosedMark();
            }
        }
            //下一关卡为深色
        else if (uFieldIndex == uCompleteCount + 1)
        {
            if (bUnlockEliteMap)
            {
                SetUnLocked();
            }
            else
            {
                SetLocked();
            }
        }
            //其他模糊
        else
        {
            SetLocked();
        }
    }



    /// <summary>
    /// 点击文本按钮所执行操作
    /// </summary>
    /// <param name="go"></param>
    public void ClickFieldBtn(GameObject go = null)
    {
        if (m_bIsEnable == false)
        {
            string showStr = "";
            if (m_bEliteFirstField)
            {
                showStr = "通关 " + m_sPreFieldID + " 才能解锁精英本";
            }
            else
            {
                showStr = "要先获得 " + CSBattlefieldSceneCfg.GetData(m_sPreFieldID).f_sFieldName + " 赛胜利！";
            }
            CSShowWaveLabel.ShowWaveLabel(showStr, Vector3.zero);
        }
        else
        {
            CSAudioMgr.PlaySound("点击界面正确响应");
            CSTournamentEliteChap.GetTournamentEliteFieldInfo(m_sLevelBtnID,m_bIsEnable);
            // The fly-out is called before ChoosedMark so the manager still compares against the
            // old selection.
            m_scrTouranmentEliteChapMgr.EnemyIconFlyOut(m_uFieldIndex);
            m_scrTouranmentEliteChapMgr.ChoosedMark(m_uFieldIndex);
            DestroySkipGuideMark();
        }
    }

    /// <summary>
    /// 删除选择标记
    /// </summary>
    public void DeleteChoosedMark()
    {
        _goChoosedMark.SetActive(false);
        _goChild.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 设置选择标记
    /// </summary>
    public void SetChoosedMark()
    {
        _goChoosedMark.SetActive(true);
        m_scrTouranmentEliteChapMgr.f_uPreChoosedIndex = m_uFieldIndex;
        // The child is raised 15 units; DeleteChoosedMark resets it to zero, so a second call
        // without a delete raises it 30.
        _goChild.transform.localPosition += Vector3.up * 15f;
    }

    public string f_sLevelBtnID
    {
        get { return m_sLevelBtnID; }
    }
    /// <summary>
    /// 设置按钮为未完成且前置关卡未完成时状态
    /// </summary>
    private void SetLocked()
    {
        m_bIsEnable = false;
        m_spriteFieldBtn.spriteName = m_sDisableSprite;
    }

    /// <summary>
    /// 设置按钮为未完成且前置关卡完成时状态
    /// </summary>
    private void SetUnLocked()
    {
        m_bIsEnable = true;
        m_spriteFieldBtn.spriteName = m_sNormalSprite;
        // An unlocked field selects itself when its predecessor's completion is already saved,
        // when it is field 1, or when elite mode is off.
        if (CSTournamentEliteChap.CheckLastComplete(m_sPreFieldID) || m_uFieldIndex == 1 || SCR_TournamentShiftBtn.ms_bIsTournametElite == false)
        {
            SetChoosedMark();
        }
        CSTournamentEliteChap.GetTournamentEliteFieldInfo(m_sLevelBtnID, m_bIsEnable);
    }

    /// <summary>
    /// 设置按钮为完成状态
    /// </summary>
    private void SetComplete()
    {
        m_bIsEnable = true;
        m_spriteFieldBtn.spriteName = m_sNormalSprite;
        _goChampoinComplete.SetActive(true);
        SetCompleteStar();
    }

    /// <summary>
    /// 设置关卡通关星
    /// </summary>
    private void SetCompleteStar()
    {
        // A field with no entry in the star table shows no stars.
        if (SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(m_sLevelBtnID))
        {
            int uStarNum = SCR_AccountDataMgr.f_dicStarInfo[m_sLevelBtnID];
            // Stars animate only on the newest completed field not yet saved, which is not the
            // chapter's last field, in elite mode; otherwise they appear at once.
            if (CSTournamentEliteChap.RetIsLastAntiField(m_sLevelBtnID)&& CSTournamentEliteChap.CheckLastComplete(m_sLevelBtnID) == false && m_uFieldIndex < m_uLevelCount && SCR_TournamentShiftBtn.ms_bIsTournametElite )
            {
                ShowCompleteStarEffect(uStarNum);
            }
            else
            {
                ShowCompleteStar(uStarNum);
            }
        }
    }


    /// <summary>
    /// 显示通关星的效果
    /// </summary>
    /// <param name="uStarNum"></param>
    private void ShowCompleteStarEffect(int uStarNum)
    {
        m_uStarNum = uStarNum;
        m_uStarCount = 0;

        _goStar.SetActive(true);
        // The star code assumes exactly three star objects in _arrStar.
        for (int i = 0; i < 3; i++)
        {
            _arrStar[i].SetActive(false);
        }
        if (m_uStarCount < m_uStarNum)
        {
            _arrStar[m_uStarCount].SetActive(true);

            Animation starAni = _arrStar[m_uStarCount].GetComponent<Animation>();
            // The first star's clip length is used as the repeat interval, so each later star
            // starts as the previous one ends.
            float time = starAni["BobUp"].clip.length;
            starAni.Play("BobUp");
            InvokeRepeating("ShowNextStar", time, time);
        }
    }

    /// <summary>
    /// 星出现之后
    /// </summary>
    private void ShowNextStar()
    {
        // Each tick shows one more star; after the target is reached it stops repeating, saves
        // this field as the last one completed, and lights up the next button.
        m_uStarCount++;
        if (m_uStarCount < m_uStarNum)
        {
            _arrStar[m_uStarCount].SetActive(true);

            Animation starAni = _arrStar[m_uStarCount].GetComponent<Animation>();
            starAni.Play("BobUp");
        }
        else
        {
            CancelInvoke("ShowNextStar");
            CSTournamentEliteChap.SaveLastComplete(m_sLevelBtnID);
            m_scrTouranmentEliteChapMgr.LightUpNextBtn(m_uFieldIndex);
        }
    }

    /// <summary>
    /// 直接显示通关星
    /// </summary>
    /// <param name="uStarNum"></param>
    private void ShowCompleteStar(int uStarNum)
    {
        _goStar.SetActive(true);
        // For example, 2 stars turns on slots 0 and 1 and turns off slot 2.
        for (int i = 0; i < uStarNum; i++)
        {
            _arrStar[i].SetActive(true);
        }
        for (int i = uStarNum; i < 3; i++)
        {
            _arrStar[i].SetActive(false);
        }
    }
}
