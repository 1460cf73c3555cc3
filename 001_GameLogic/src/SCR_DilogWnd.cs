using UnityEngine;
using GameLogic.Framework;

public class SCR_DilogWnd : MonoBehaviour {

    public GameObject _cardWndMgr;
    public GameObject _leftDialog;
    public GameObject _rightDialog;
    public GameObject _dialogPanel;

    /// <summary>
    /// Index of the line currently on screen. ShowDialog resets it to 0, and FirstDialog then
    /// raises it to 1.
    /// </summary>
    private int m_uIndex = 1;
    private int m_uCount;
    private SCR_CardWndMgr m_csCardWndMgr;
    private Animation m_rightAni;
    private Animation m_leftAni;
    /// <summary>
    /// Minimum gap in seconds between two accepted clicks. OnClick and ChangeToTicket keep separate
    /// timestamps, so a click on one never blocks the other.
    /// </summary>
    private float m_fClickInterval = 0.1f;
    private float m_fDilogWndClickTime;
    private float m_fOkbtnClickTime;

    public void ShowDialog()
    {   
        m_uIndex = 0;
        m_uCount = I_Unity2Dll.GetDialogLength();
        m_rightAni = _rightDialog.GetComponent<Animation>();
        m_leftAni = _leftDialog.GetComponent<Animation>();
        m_csCardWndMgr = _cardWndMgr.GetComponent<SCR_CardWndMgr>();
        FirstDialog();
    }

    private void OnClick()
    {
        // 防止连续点击
        if (m_fDilogWndClickTime != 0 &&
        Time.realtimeSinceStartup - m_fDilogWndClickTime < m_fClickInterval)
        {
            return;
        }
        m_fDilogWndClickTime = Time.realtimeSinceStartup;
        if (m_uIndex != 1 && m_uIndex < m_uCount)
        {
            // A player's own line sits in the right box, so that box dies and the next line opens
            // on the left; otherwise the reverse happens.
            bool bIsSelf = I_Unity2Dll.GetDialogIsSelf(m_uIndex);
            if (bIsSelf)
            {
                m_uIndex ++;
                m_rightAni.Play("Die");
			    Invoke("InvokeLeftDialogBox", m_rightAni["Die"].length);
            }
            else
            {
                m_uIndex ++;
                m_leftAni.Play("Die");
                Invoke("InvokeRightDialogBox", m_leftAni["Die"].length);
            }
        }
        else if (m_uIndex == 1)
        {
            m_leftAni.Play("Die");
            Invoke("EndFirst", m_leftAni["Die"].length);
        }
        else
        {
            GiverUpToMoney();
        }

        // The guide step runs on every accepted click, whichever branch above was taken.
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "进入打捞":
                SCR_GuideMgr.CanFinishGuide();
                SCR_GuideMgr.TriggerEvent("打捞界面");
                break;
        }
    }

    public void InvokeLeftDialogBox()
    {
        _leftDialog.SetActive(true);
        _rightDialog.SetActive(false);
        SetGameObjectText(_leftDialog);
        m_leftAni.Play("Birth");
        if (m_uIndex == m_uCount)
        {
            m_csCardWndMgr.ShowOrHideBtn(_leftDialog, true);
        }
        else
        {
            m_csCardWndMgr.ShowOrHideBtn(_leftDialog, false);
        }
    }

    public void InvokeRightDialogBox()
    {
        // A last line that is not the player's own was already shown in the left box, so this is
        // NotHaveEnoughTicket opening the dialog again: it starts over from line 2. The player's
        // own last line is shown here, and its click ends the dialog.
        if (m_uIndex == m_uCount && !I_Unity2Dll.GetDialogIsSelf(m_uIndex))
        {
            m_uIndex = 2;
        }
        _rightDialog.SetActive(true);
        _leftDialog.SetActive(false);
        SetGameObjectText(_rightDialog);
        m_rightAni.Play("Birth");
    }

    private void FirstDialog()
    {
        m_uIndex ++;
        _leftDialog.SetActive(true);
        _rightDialog.SetActive(false);
        SetGameObjectText(_leftDialog);
        m_leftAni.Play("Birth");
        m_csCardWndMgr.ShowOrHideBtn(_leftDialog,false);
    }

    private void EndFirst()
    {
        _leftDialog.SetActive(false);
        _dialogPanel.SetActive(false);
        m_uIndex++;
    }

    private void SetGameObjectText(GameObject obj )
    {
        UILabel myLable = null ;
        // Only direct children are searched, and the last one named "Label" wins. With none found,
        // the text is still fetched but not shown.
        foreach( Transform tran in obj.transform)
        {
            if(tran.gameObject.name == "Label")
            {
                myLable = tran.GetComponent<UILabel>();
            }
        }
        {
            string sContant = "";
            sContant = I_Unity2Dll.GetDialogText(m_uIndex) ;
            // The first and last characters are removed from non-empty text, so a 6-character
            // value shows only its middle 4.
            if(sContant != string.Empty)
            {
                sContant = sContant.Substring(1,sContant.Length - 2);
            }
           
            if(myLable != null)
            {
                myLable.text = sContant;
            }
           
        }

    }
    public void ChangeToTicket()
    {
        if (m_fOkbtnClickTime != 0 &&
        Time.realtimeSinceStartup - m_fOkbtnClickTime < m_fClickInterval)
        {
            return;
        }
        m_fOkbtnClickTime = Time.realtimeSinceStartup;
        m_leftAni.Play("Die"); 
        Invoke("StartToChangeTicket",m_leftAni["Die"].length);
    }
    /// <summary>
    /// This has no debounce of its own; OnClick reaches it only after passing its own
    /// click-interval check.
    /// </summary>
    public void GiverUpToMoney()
    {
        m_leftAni.Play("Die"); 
        Invoke("StartToChangeMoney",m_leftAni["Die"].length);
    }
    private void StartToChangeTicket()
    {
        _dialogPanel.SetActive(false);
        // Clear runs before the new draw is requested. The consume type 1 stored here is what
        // SCR_HelpBtn.ClickHelpBtn later passes to SaveCardInfo.
        m_csCardWndMgr.Clear();//清除前面的子控件
        m_csCardWndMgr.SetConsumeValue(I_Unity2Dll.RetMainLineValueCfgNum("钻石抽消耗"));
        m_csCardWndMgr.f_uConsumeType = 1;
        I_Unity2Dll.GetRandomCard();
    }
    private void StartToChangeMoney()
    {
        _dialogPanel.SetActive(false);
    }
}
