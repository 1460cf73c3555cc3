/*
 * Shows one guide dialog: a dialog box and an optional character portrait are played in by birth
 * animations, the text is revealed one character at a time, and die animations close it.
 * SetCommunication arrives through the SCR_Dll2Unity event hooked in Awake. It reparents the
 * holder, resets the flags, builds the dialog and portrait from named prefabs and calls DoBirth.
 * Update then steps a chain of flags (birth delay, portrait and dialog birth, text reveal, auto
 * close, die delay, dialog and portrait die) and samples each animation by hand against real time.
 * The final teardown is DoPressDestroy, which reports back to the game logic. Guide cards made
 * here call DoDie when the final card lands.
 */
using UnityEngine;
using GameLogic.Framework;
using System.Collections.Generic;

public class SCR_CommunicationMgr : MonoBehaviour
{
    /// <summary>
    /// Holds the cards made by AddCardItem; a press during "采矿指引加兵" makes all of them fly.
    /// </summary>
    List<SCR_CardGuide> m_lstGuideCards = new List<SCR_CardGuide>();

    public Transform _transParent;
    public GameObject _goDialogText1;
    public GameObject _goDialogText2;
    public GameObject _goDialog;
    public GameObject _goLeft;
    public GameObject _goRight;
    public GameObject _Collider;
    public GameObject _goSkipBtn;

    public UISprite _spriteMask;
    public BoxCollider _colliderDialog;//对话框的collider。用于单击时出现动画

    private  Transform m_transUIRoot;//储存root节点

    private   UILabel m_LabelContent;//显示对白的文字
    private   UILabel m_LabelName;//显示发言者的名字
    private   Animation m_aniPeopele;//左右两侧的立绘动画组件    
    private   Animation m_aniDialog;//对话框的动画

    private   string m_sTalkIndex;//标识
    private   string m_LabelText;//需要显示的字
    private float m_fWordShowTime;//播放一个字的间隔时间

    private float m_fWordTimeCount;
    private float m_fWordStartTime;

    private float m_fShowTime;//显示的持续时间

    /// <summary>
    /// Both birth and die lengths are read from the dialog clips, and the portrait animations are
    /// timed with the same lengths.
    /// </summary>
    private float m_fBirthClipLen;
    private float m_fDieClipLen;
    /// <summary>
    /// This is one shared time stamp for the current birth or die phase, and both the dialog and
    /// the portrait timers count from it.
    /// </summary>
    private float m_fStartTime;
    private float m_fBirtnDelayTime;//出生间隔
    private float m_fDieDelayTime;//死亡间隔
    private float m_fDelayCount;
    private float m_fImageCount;
    private float m_fDialogCount;
    private float m_fAutoDieCount;
    private float m_fAutoDieStart;

    private int m_uLength;//播放文字的索引
    private int m_uTextLength;//文本长度

    private  bool m_bAutoDie;//自动死亡
    private  bool m_bBirthSerial;
    private  bool m_bDieSerial;//True串行出现，消失
    private  bool m_bImageBrith;//立绘出生动画标识
    private  bool m_bDialogBirth;//对话框出生标识
    private  bool m_bImageDie;//立绘死亡动画标识
    private  bool m_bDialogDie;//对话框死亡标识

    private  bool m_bBirthDelay;//立绘出生延时标识
    private  bool m_bDieDelay;//立绘死亡延时标识

    private  bool m_bShowLable;//逐字出现
    /// <summary>
    /// Set once the die animations start, so a second DoDie call does nothing until InitVariable
    /// clears it.
    /// </summary>
    private  bool m_bDie;

    /// <summary>
    /// In wire frame mode the dialog stays hidden until SetDialogPos places it.
    /// </summary>
    private bool m_bShowWireFrame;

    private bool m_bPlayDieAni;

	void Awake () 
    {
        m_fBirtnDelayTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("指引出生动画间隔");
        m_fDieDelayTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("指引死亡动画间隔");
        m_fWordShowTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("对话框单个文字显示时长");
	    
        m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;

        // Unhooked in OnDestroy.
        SCR_Dll2Unity.SetCommunicationEvent += SetCommunication;
        
        UIEventListener.Get(_colliderDialog.gameObject).onPress = DoPressEvent;
       
	}

    /// <summary>
    /// Called at the start of every SetCommunication, so a new dialog never inherits phase flags or
    /// reveal progress. Text length and timers are set again elsewhere.
    /// </summary>
    void InitVariable()
    {
        m_bAutoDie = false;
        m_bImageBrith = false;
        m_bDialogBirth = false;
        m_bImageDie = false;
        m_bDialogDie = false;
        m_bBirthDelay = false;
        m_bDieDelay = false;
        m_bShowLable = false;
        m_bDie = false;
        m_uLength = 0;
    }

    public void SetCommunication(
        string sTalkIndex,//指引标识
        string sPeopleImgStyle,//人物立绘
        string sPeopleImg,//人物立绘
        string sDialogStyle,//对话框
        string sTalkDes,//对话框描述
        string sPeopleName, 
        float fShowTime,//显示时长
        int uPicPos,//立绘位置
        bool bShowSkipBtn,//是否显示跳过按钮
        bool bShowCard,//是否显示召唤兵卡牌
        bool bBirthSerial,//出生时候串行动画
        bool bDieSerial,//死亡时候串行动画
        bool bShowWireFrame,//显示线框
        bool bPlayDieAni//出现死亡动画
        )
    {
        // A "pvp1" dialog hangs under the PVP-tagged object; every other dialog hangs under the UI
        // root.
        if (sTalkIndex == "pvp1")
        {
            transform.parent.parent = GameObject.FindGameObjectWithTag("PVP").transform;
        }
        else
        {
            transform.parent.parent = m_transUIRoot;
        }
        transform.parent.localPosition = Vector3.zero;
        transform.parent.localScale = Vector3.one;

        m_sTalkIndex = sTalkIndex;
        InitVariable();

        // With no portrait style, birth and die are forced to serial, because the parallel path
        // plays animations on the portrait.
        m_bBirthSerial = bBirthSerial || sPeopleImgStyle.Length == 0;
        m_bDieSerial = bDieSerial || sPeopleImgStyle.Length == 0;
        m_fShowTime = fShowTime;
        m_bShowWireFrame = bShowWireFrame;
        m_bPlayDieAni = bPlayDieAni;

        _goSkipBtn.SetActive(bShowSkipBtn);

        if(sDialogStyle.Length != 0)
        {
            GameObject temp = I_Unity2Dll.CreateGameObject(sDialogStyle);
            if (m_sTalkIndex == "加速")
            {
                temp.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
            }
            // When uPicPos is 0, the portrait goes on the left and the dialog goes under text
            // holder 2. Any other value uses the right side and holder 1.
            temp.transform.parent = (uPicPos == 0) ? _goDialogText2.transform : _goDialogText1.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;
            m_LabelContent = temp.transform.FindChild("Content").GetComponent<UILabel>();
            m_LabelName = temp.transform.FindChild("Name").GetComponent<UILabel>();
            m_LabelName.text = sPeopleName;
            m_LabelText = sTalkDes;
            // The length counts raw characters, colour tags included; Update skips over those
            // tags.
            m_uTextLength = m_LabelText.Length;

            m_aniDialog = temp.GetComponent<Animation>();
            // The dialog starts hidden; DoBirth or the birth delay in Update turns it on.
            temp.SetActive(false);
        }
        if (sPeopleImgStyle.Length != 0)
        {
            GameObject temp = I_Unity2Dll.CreateGameObject(sPeopleImgStyle);
            temp.transform.parent = (uPicPos == 0) ? _goLeft.transform : _goRight.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;

            UITexture tTemp = temp.GetComponentInChildren<UITexture>();
            if (tTemp != null && sPeopleImg.Length != 0)
            {
                string tempPath = "Textures/GuideCharacter/" + sPeopleImg;

                Texture tempTexture = Resources.Load(tempPath, typeof(Texture)) as Texture;
                tTemp.mainTexture = tempTexture;
            }
            m_aniPeopele = temp.GetComponentInChildren<Animation>();

            // Birth starts only when a portrait or a dialog was built.
            DoBirth();
        }
        else if (sDialogStyle.Length != 0)
        {
            DoBirth();
        }

        if (bShowCard)
        {
            ShowGuideCard(sTalkIndex);
        }

        // Wire frame mode removes the dialog's background sprite and hides the whole object until
        // SetDialogPos is called.
        if(m_bShowWireFrame)
        {
            Destroy(_goDialog.GetComponent<UISprite>());
            gameObject.SetActive(false);
        }

        CSCommuicationPosMgr.SetCommunication(this);
	}

    /// <summary>
    /// Only acts in wire frame mode. A frame above the centre line puts the dialog below it: y =
    /// 100 with height 80 gives y = 100 - 80 - 200 = -180. A frame below puts it above: y = -100
    /// gives -20.
    /// </summary>
    public void SetDialogPos(Vector3 vecPos, float fWidth, float fHeight)
    {
        if(!m_bShowWireFrame)
        {
            return;
        }

        float fY = 0f; 
        float fX = 0f; 

        if(vecPos.y > 0)
        {
           fY = vecPos.y - fHeight - 200f;
        }
        else
        {
           fY = vecPos.y + fHeight ;
        }
        
        fX = _goDialog.transform.position.x;
        _goDialog.transform.localPosition = new Vector3(fX, fY, 0f);

        gameObject.SetActive(true);

        // Clears the position manager once the dialog has been placed.
        CSCommuicationPosMgr.SetNull();
    }

    /// <summary>
    /// In serial mode the dialog birth starts now. In parallel mode the portrait birth starts now
    /// and Update starts the dialog after m_fBirtnDelayTime.
    /// </summary>
    void DoBirth()
    {
        if(m_bBirthSerial)//对话框与人物立即动画是串行的
        {
            m_bDialogBirth = true;
            m_aniDialog.gameObject.SetActive(true);
            m_aniDialog.Play("DialogBirth");
            m_aniDialog["DialogBirth"].enabled = true;
        }
        else//对话框与人物立即动画是并行的
        {
            m_bImageBrith = true;
            m_bBirthDelay = true;
            m_aniPeopele.Play("Birth");
            m_aniPeopele["Birth"].enabled = true;
        }

        m_fBirthClipLen = m_aniDialog["DialogBirth"].clip.length;
        m_fStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Serial die plays only the dialog animation and tears down when it ends. Parallel die plays
    /// the dialog now and the portrait after m_fDieDelayTime, and tears down when the portrait
    /// ends.
    /// </summary>
    public void DoDie()//在一条新的指引开始前，卸载旧的指引
    {
        if(m_bDie)
        {
            return;
        }
        //不需要播放死亡动画时直接销毁
        if (!m_bPlayDieAni)
        {
            DoPressDestroy();
            return;
        }

        m_bDie = true;
        m_bImageBrith = false;
        m_bDialogBirth = false;
        m_bBirthDelay = false;

        if(m_bDieSerial)
        {
            if (m_aniPeopele != null)
            {
                // Rewinds the portrait's die clip so it is at its first frame.
                m_aniPeopele["Die"].time = 0f;
            }

            m_bDieDelay = false;
            m_bDialogDie = true;

        }
        else
        {
            m_bDieDelay = true;
            m_bDialogDie = true;
        }
        m_aniDialog.Play("DialogDie");
        m_aniDialog["DialogDie"].enabled = true;
        m_fDieClipLen = m_aniDialog["DialogDie"].clip.length;
        m_fStartTime = Time.realtimeSinceStartup;
    }

	void Update () 
    {
	    if(m_bShowLable)
        {
            m_fWordTimeCount = Time.realtimeSinceStartup - m_fWordStartTime;
            if(m_fWordTimeCount >= m_fWordShowTime && m_uLength < m_uTextLength)
            {
                m_fWordStartTime = Time.realtimeSinceStartup;

                // On '[' the loop moves m_uLength forward until the next character is ']'. For
                // "[ff0000]A", m_uLength stops at 7, the Substring below shows "[ff0000]" in one
                // step, and "A" appears on the next step.
                if (m_LabelText[m_uLength] == '[') //本句有颜色标记
                {
                    int i;
                    do
                    {
                        i = m_uLength++;
                    }while (m_LabelText[++i] != ']');//跳过颜色标签文字
                }


                // Shows every character up to and including the current one.
                m_LabelContent.text = m_LabelText.Substring(0, ++m_uLength);
                if(m_uLength == m_uTextLength)
                {
                    m_bShowLable = false;
                    DialogShowEnd();
                }
            }
        }

        //立绘延时
        if(m_bBirthDelay)
        {
            // Parallel birth only: the dialog box appears once the delay after the portrait has
            // passed.
            m_fDelayCount = Time.realtimeSinceStartup - m_fStartTime;
            if(m_fDelayCount >= m_fBirtnDelayTime)
            {
                m_bBirthDelay = false;
                m_bDialogBirth = true;
                m_aniDialog.gameObject.SetActive(true);
                m_aniDialog.Play("DialogBirth");
                m_aniDialog["DialogBirth"].enabled = true;
            }
           
        }
        //立绘出生动画
        if (m_bImageBrith)
        {
            // The portrait is sampled by hand at the elapsed time and stops after the dialog clip
            // length.
            m_fImageCount = Time.realtimeSinceStartup - m_fStartTime;
            m_aniPeopele["Birth"].time = m_fImageCount;
            m_aniPeopele.Sample();
            if(m_fImageCount > m_fBirthClipLen)
            {
                m_bImageBrith = false;
            }
        }
        //对话框出生动画
        if (m_bDialogBirth)
        {
            if (m_bBirthSerial)//对话框与人物立即动画是串行的
            {
                m_fDialogCount = Time.realtimeSinceStartup - m_fStartTime;
            }
            else//对话框与人物立即动画是并行的
            {
                // The delay is subtracted so the dialog clip starts at time zero when the box
                // appears.
                m_fDialogCount = Time.realtimeSinceStartup - m_fStartTime - m_fBirtnDelayTime;
            }
            m_aniDialog["DialogBirth"].time = m_fDialogCount;
            m_aniDialog.Sample();
            if(m_fDialogCount > m_fBirthClipLen)
            {
                // Once the dialog has finished appearing, the text reveal starts from its own time
                // stamp.
                m_bShowLable = true;
                m_bDialogBirth = false;
                m_fWordStartTime = Time.realtimeSinceStartup;
            }
        }

        if (m_bDieDelay)
        {
            // Parallel die only: the portrait die starts after the die delay.
            m_fDelayCount = Time.realtimeSinceStartup - m_fStartTime;
            if(m_fDelayCount >= m_fDieDelayTime)
            {
                m_bDieDelay = false;
                m_bImageDie = true;
                m_aniPeopele.Play("Die");
                m_aniPeopele["Die"].enabled = true;
            }

        }
        //对话框死亡动画
        if (m_bDialogDie)
        {
            m_fDialogCount = Time.realtimeSinceStartup - m_fStartTime;
            m_aniDialog["DialogDie"].time = m_fDialogCount;
            m_aniDialog.Sample();
            if(m_fDialogCount > m_fDieClipLen)
            {
                m_bDialogDie = false;
                // Serial die tears down here; parallel die waits for the portrait below.
                if (m_bDieSerial)
                {
                    DoPressDestroy();
                }
            }
        }
        //立绘死亡动画
        if (m_bImageDie)
        {
            // The delay is subtracted so the portrait's die clip starts at zero.
            m_fImageCount = Time.realtimeSinceStartup - m_fStartTime - m_fDieDelayTime;
            m_aniPeopele["Die"].time = m_fImageCount;
            m_aniPeopele.Sample();
            if (m_fImageCount > m_fDieClipLen)
            {
                m_bImageDie = false;
                if(!m_bDieSerial)//串行时在对话框死亡动画结束后关闭
                {
                    DoPressDestroy();
                }
            }
        }
        //自动结束
        if(m_bAutoDie && !m_bDie)
        {
            // Counted from DialogShowEnd; this only runs when the show time is not zero.
            m_fAutoDieCount = Time.realtimeSinceStartup - m_fAutoDieStart;
            if(m_fAutoDieCount > m_fShowTime)
            {
                m_bAutoDie = false;
                DoDie();
            }
        }
	}

    /// <summary>
    /// "采矿兵" makes one card at the parent's spot, and that card is its own final card. Any other
    /// index makes one card for every arms name except "采矿兵", and the last name listed is the final
    /// card.
    /// </summary>
    void ShowGuideCard(string sTalkIndex)
    {
        if (sTalkIndex == "采矿兵")
        {
            AddCardItem(0, sTalkIndex, _transParent.localPosition, sTalkIndex);
        }
        else
        {
            List<string> lstCardName = new List<string>();

            string[] szTemp = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>().f_arrArmsName;
            for(int i = 0; i < szTemp.Length; i++)
            {
                if(szTemp[i] == "采矿兵")
                {
                    continue;
                }
                lstCardName.Add(szTemp[i]);
            }

            int uTemp = lstCardName.Count;
            for (int i = 0; i < uTemp; i++)
            {
                // (uTemp-1)/2 is integer division. With 4 cards the offset is 1, so the x shifts
                // are -150, 0, 150 and 300. With 3 cards they are -150, 0 and 150.
                AddCardItem(i, lstCardName[i],
                    _transParent.localPosition + Vector3.right * 150f * (i - (uTemp-1)/2), lstCardName[uTemp-1]);
            }
        }
        // The parent is moved back to zero after its old position has been used as the base for
        // the cards.
        _transParent.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Builds a GuideCard prefab under the card parent, sets it up with this manager and records
    /// it.
    /// </summary>
    private void AddCardItem(int uIndex,string sTalkIndex, Vector3 vecCardPos, string sFinalCard)
    {
        GameObject temp = I_Unity2Dll.CreateGameObject("GuideCard");
        temp.transform.parent = _transParent;
        temp.transform.localPosition = vecCardPos;
        temp.transform.localScale = Vector3.one;
        SCR_CardGuide scrCardGuide = temp.GetComponent<SCR_CardGuide>();
        scrCardGuide.SetCardGuidePanel(uIndex, sTalkIndex, vecCardPos, this, sFinalCard);
        m_lstGuideCards.Add(scrCardGuide);
    }

    void DoPressEvent( GameObject go,bool isPress )
    {
        // Acts on release only.
        if (!isPress)//松开时
        {
            if (m_uLength == m_uTextLength)//文字已经播放完
            {
                switch (m_sTalkIndex)//采矿兵时点击空白处无关紧要
                {
                    case "采矿兵":
                        break;
                    case  "采矿指引加兵":
                        for (int i = 0; i < m_lstGuideCards.Count;i++ )
                        {
                            m_lstGuideCards[i].CardDoubleFly();
                        }
                        break;
                    default:
                        DoDie();
                        break;
                }
            }
            else if (m_uLength < m_uTextLength)
            {
                m_LabelContent.text = m_LabelText.Substring(0, m_uTextLength);
                m_uLength = m_uTextLength;
                m_bShowLable = false;
                DialogShowEnd();
            }
        }
    }

    /// <summary>
    /// A show time of zero means the dialog stays until it is pressed.
    /// </summary>
    void DialogShowEnd()
    {
        m_bShowLable = false;
        if (m_fShowTime != 0f)
        {
            m_bAutoDie = true;
            m_fAutoDieStart = Time.realtimeSinceStartup;
        }
    }

    void DoPressDestroy()//真正的销毁指引
    {
        I_Unity2Dll.ClickTalkDialogCallBack(false);
    }

    void OnDestroy()
    {
        // Unhooks the event so it cannot reach a destroyed component, then clears and resets the
        // position manager.
        SCR_Dll2Unity.SetCommunicationEvent -= SetCommunication;

        CSCommuicationPosMgr.SetNull();
        CSCommuicationPosMgr.Reset();
    }
}
