/*
 * Displays one point-tier reward chest in the daily-task window. ResetTaskItem reads the tier from
 * CSDayTaskAward and shows one of three looks: claimed, a shaking claimable icon, or a tip with
 * the tier value and a partly filled progress line. DoReceive sends the claim only when the tier
 * was claimable at the last refresh.
 */
using UnityEngine;

// ---------逻----辑----引----用---------
using GameLogic.Common.Audio;
using GameLogic.DayTask;
using GameLogic.Framework;

/// <summary>
/// 任务礼包物品脚本
/// </summary>
public class SCR_TaskItem : MonoBehaviour 
{
    public GameObject _goIcon;
    public GameObject _goReceiveBtn;
    public GameObject _goDayTask;
    public GameObject _goComplete;
    public GameObject _goLine;
    public GameObject _goTips;
    public Animation _aniIconShake;
    public UISprite _spriteLineUp;

    private UILabel m_labelTips;
    private int m_uTaskNum;
    /// <summary>
    /// True only while the tier is complete and not yet received, as ResetTaskItem sets it.
    /// </summary>
    private bool m_bCanReceive;

    void Awake()
    {
        m_bCanReceive = false;
        _spriteLineUp.fillAmount = 0;
        m_labelTips = _goTips.GetComponent<UILabel>();
    }

    void Start()
    {
        UIEventListener.Get(_goReceiveBtn).onClick = DoReceive;
    }

    private void DoReceive(GameObject go)
    {
        if (!m_bCanReceive)
        {
            CSAudioMgr.PlaySound("点击界面错误反馈");
            return;
        }
        CSAudioMgr.PlaySound("领取宝箱时");

        CSDayTaskAward.DayTaskAwardReceive(m_uTaskNum);
    }

    public void InitTaskItem(int uTaskNum)
    {
        m_uTaskNum = uTaskNum;
        ResetTaskItem();
    }

    public void ResetTaskItem()
    {
        CSDayTaskAward pTaskAward = CSDayTaskAward.GetDayTaskAward(m_uTaskNum);
        if (pTaskAward.f_bReceive)
        {
			_spriteLineUp.fillAmount = 1;
            _goDayTask.SetActive(false);
            _goComplete.SetActive(true);
        }
        else
        {
            _goDayTask.SetActive(true);
            _goComplete.SetActive(false);

            if (pTaskAward.f_bComplete)
            {
				_spriteLineUp.fillAmount = 1;
                _goIcon.SetActive(true);
                m_bCanReceive = true;
                _aniIconShake.Play("TaskTipShake");
                _goTips.SetActive(false);
            }
            else
            {
				// The line is partly filled only for a tier fewer than 3 points above the
				// completed count, in thirds of the count modulo 3. Example: tier 6 with 4
				// completed gives 4 % 3 * 0.33 = 0.33, while tier 9 with 4 completed gives 0.
				_spriteLineUp.fillAmount = m_uTaskNum - CSDayTask.ms_uCompleteNum < 3 ? CSDayTask.ms_uCompleteNum % 3 * 0.33f : 0;
                _goIcon.SetActive(false);
                m_bCanReceive=false;
                _aniIconShake.Stop();
                _goTips.SetActive(true);
				m_labelTips.text = m_uTaskNum.ToString();
            }
        }
    }

    public int f_uTaskNum { get { return m_uTaskNum; } }
}
