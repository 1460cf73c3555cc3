/*
 * Drives one guide card: it waits, flies in a straight line to the slot the arms button manager
 * gives it, then destroys itself and hands the card to that manager. SetCardGuidePanel must run
 * after Awake and chooses the path. The "采矿兵" card plays an animation, shows a wire frame and
 * waits for a click. Any other card pauses for the move time and then flies on its own. Update
 * measures the pause and the flight with real time since startup, so Time.timeScale does not slow
 * them. When the card named as final lands, it tells the communication manager to close its
 * dialog.
 */
using UnityEngine;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;

public class SCR_CardGuide : MonoBehaviour
{
    public GameObject _goCard;

    private  SCR_ArmsBtnMgr m_scrArmsBtnMgr;
    private SCR_CommunicationMgr m_scrCommunicationMgr;

    private  UISprite m_spriteCard;

    private  Vector3 m_vecBeginPos;//初始位置
    private  Vector3 m_vecDeltaPos;//移动的位移和时间的差值
    private  Vector3 m_vecEndPos;//卡牌结束位置
    private  string m_sCardName;
    private string m_sFinalCard;
    private  float m_fMoveTime;//移动总时间
    private  float m_fTimeCount;//时间流逝计数
    private float m_fStartTime;//起始时间戳
    private  bool m_bFly;//开始飞行
    private  bool m_bPause;//开始停顿
    private bool m_bDoubleFly;//双倍卡牌飞行

    private float m_fHeight;
    private float m_fWidth;

    void Awake()
    {
        // The drawn rectangle is stored as left, bottom, right and top, so width is z minus x and
        // height is w minus y. This size is used for the wire frame drawn around the card.
        Vector4 TempSize = _goCard.GetComponent<UISprite>().drawingDimensions;
        m_fHeight = TempSize.w - TempSize.y;
        m_fWidth = TempSize.z - TempSize.x;
        m_spriteCard = _goCard.GetComponent<UISprite>();

        m_bFly = false;
        m_bPause = false;
        m_bDoubleFly = false;

        // Both the pause before flying and the flight itself last this long.
        m_fMoveTime = 0.6f;

        m_scrArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();

        UIEventListener.Get(gameObject).onClick = ClickFunc;

    }

    public void SetCardGuidePanel(int uIndex,
        string sCardName, Vector3 vecCardPos,
        SCR_CommunicationMgr scrCommunicationMgr, string sFinalCard
        )
    {
        m_scrCommunicationMgr = scrCommunicationMgr;
        m_sFinalCard = sFinalCard;

        if (sCardName == "采矿兵")//特殊召唤
        {
            _goCard.GetComponent<Animation>().Play("GuideCard");
            CSWireFrame.CreateWireFrame(vecCardPos, m_fWidth, m_fHeight, CSWireFrame.TipPos.Center, "", false, true, true, false);
        }
        else
        {
            Pause();
        }

        m_sCardName = sCardName;
        m_spriteCard.spriteName = I_Unity2Dll.RetNormalSprite(m_sCardName);
        // The start point is read after AddCardItem has already placed the card under its parent.
        m_vecBeginPos = transform.localPosition;
        m_vecEndPos = m_scrArmsBtnMgr.RetCardEndPos(sCardName, uIndex);
        // This is a velocity per second, so position is begin plus delta times elapsed time. For
        // example, a 300-unit distance over 0.6 s gives 500 units per second.
        m_vecDeltaPos = (m_vecEndPos - m_vecBeginPos) / m_fMoveTime;
    }

    void ClickFunc( GameObject go )
    {
        if (m_sCardName == "采矿兵")
        {
            CSWireFrame.DestroyWireFrame();

            CardFlyBegin();
        }
    }

    public void CardDoubleFly()
    {
        // Only the first call starts a flight, so repeated presses on the dialog do not restart
        // the card.
        if (m_bDoubleFly)
        {
            return;
        }

        m_bDoubleFly = true;
        CardFlyBegin();
    }

    void Pause()
    {
        m_bPause = true;
        m_fStartTime = Time.realtimeSinceStartup;
    }

    void CardFlyBegin()
    {
        m_bPause = false;
        m_bFly = true;
        m_fStartTime = Time.realtimeSinceStartup;
    }

	void Update ()
    {
        if (m_bPause)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            if(m_fTimeCount >= m_fMoveTime)
            {
                m_bPause = false;
                CardFlyBegin();
            }
        }

        if (m_bFly)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            // The last frame can overshoot a little before the check below snaps the card to the
            // end point.
            transform.localPosition = m_vecBeginPos + m_vecDeltaPos * m_fTimeCount;
            if (m_fTimeCount >= m_fMoveTime)
            {
                transform.localPosition = m_vecEndPos;
                // A landed card switches to the disabled look of its sprite.
                m_spriteCard.spriteName = I_Unity2Dll.RetDisabledSprite(m_sCardName);
                m_bFly = false;
                CardFlyEnd();
            }
        }
	}

    void CardFlyEnd()
    {
        if (m_sCardName == m_sFinalCard)
        {
            m_scrCommunicationMgr.DoDie();
        }
        // Destroy takes effect at the end of the frame, so the call below still runs on this
        // component.
        Destroy(gameObject);
        m_scrArmsBtnMgr.AddArmsCard(m_sCardName, m_sFinalCard);
    }

}
