/*
 * Plays a boss introduction. The portrait scales in, the description flies in and an OK button
 * appears; pressing it flies the description and then the portrait out. The object then tells
 * SCR_TournamentChapMgr the display ended and destroys itself. RetBossDisplayInfo must be called
 * first, because its Init caches the tweens and timings every later stage uses. Each stage is
 * chained by Invoke with a method name, and a background click skips ahead by snapping tweens to
 * their end and cancelling pending invokes.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.InitData;

public class SCR_BossDiaplay : MonoBehaviour
{
    public GameObject _goOKBtn;
    public GameObject _goDescInfo;
    public GameObject _goBackground;
    public GameObject _goHeroPicShowWnd;
    public UILabel _labelName;
    public UILabel _labelDesc;
    public UILabel _labelDesc2;

    private UITexture m_HeroTexture;
    /// <summary>
    /// Replaced in Init by GetComponents on the description object, in component order: index 0 is
    /// the fly-in tween and index 1 the fly-out.
    /// </summary>
    private TweenPosition[] m_ArrDescTweenPos = new TweenPosition[2];
    private TweenPosition m_BossPicTweenPos;
    private TweenScale m_BossPicTweenScale;
    private float m_fBossShowTime;
    private float m_fTimeFlyIn;
    private float m_fTimeFlyOut;
    private float m_fTimeDelayIn;
    private float m_fTimeDelayOut;

    private string m_sFieldName;
    /// <summary>
    /// True while the intro can still be skipped by a background click; cleared by a skip or once
    /// the fly-in time has passed.
    /// </summary>
    private bool m_bEnable;


    private void Init()
    {
        m_bEnable = true;
        _goDescInfo.SetActive(false);
        _goOKBtn.SetActive(false);
        m_fTimeFlyIn = I_Unity2Dll.RetMainLineValueCfgFloatNum("Boss展示飞入时长");
        m_fTimeFlyOut = I_Unity2Dll.RetMainLineValueCfgFloatNum("Boss展示飞出时长");
        m_fTimeDelayIn = I_Unity2Dll.RetMainLineValueCfgFloatNum("Boss展示飞入间隔");
        m_fTimeDelayOut = I_Unity2Dll.RetMainLineValueCfgFloatNum("Boss展示飞出间隔");
        m_fBossShowTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("Boss缩放时长");

        m_HeroTexture = _goHeroPicShowWnd.GetComponent<UITexture>();
        m_ArrDescTweenPos = _goDescInfo.GetComponents<TweenPosition>();
        m_BossPicTweenPos = _goHeroPicShowWnd.GetComponent<TweenPosition>();
        m_BossPicTweenScale = _goHeroPicShowWnd.GetComponent<TweenScale>();
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_goBackground).onClick = DoShow;
        UIEventListener.Get(_goOKBtn).onClick = DoClick;
    }

    private void DoShow(GameObject go)
    {
        if (!m_bEnable)
        {
            return;
        }
        _goDescInfo.SetActive(true);
        _goOKBtn.SetActive(true);
        m_bEnable = false;
        m_ArrDescTweenPos[0].enabled = false;
        m_BossPicTweenScale.enabled = false;
        m_ArrDescTweenPos[0].value = m_ArrDescTweenPos[0].to;
        m_BossPicTweenScale.value = m_BossPicTweenScale.to;
        // CancelInvoke drops every pending stage, including ShowExitBtn and HasShowAll. That is
        // why the OK button and the flag are set directly above.
        base.CancelInvoke();
        
    }

    public void RetBossDisplayInfo(string sBossDisplayID ,string sDisplayName, string sDesc, string sIllness, string sHeroSprite)
    {
        Init();
        _labelName.text = sDisplayName;
        _labelDesc.text = sDesc.Replace("#n","\n");
        _labelDesc2.text = sIllness.Replace("#n", "\n");
        // Drops the first six characters of the ID; an ID shorter than six characters makes
        // Substring throw.
        m_sFieldName = sBossDisplayID.Substring(6, sBossDisplayID.Length - 6); 
        string _sSpritePath = "Textures/BossDisplay/" + sHeroSprite;
            Texture tempTex = (Texture)Resources.Load(_sSpritePath, typeof(Texture)) as Texture;
            m_HeroTexture.mainTexture = tempTex;
        m_BossPicTweenScale.duration = m_fBossShowTime;
        m_BossPicTweenScale.PlayForward();
        // ShowDescInfo starts only after the scale tween has run, since both use m_fBossShowTime.
        Invoke("ShowDescInfo", m_fBossShowTime);
    }
    
    public void ShowDescInfo()
    {
        _goDescInfo.SetActive(true);
        m_ArrDescTweenPos[0].duration = m_fTimeFlyIn;
        m_ArrDescTweenPos[0].ResetToBeginning();
        m_ArrDescTweenPos[0].PlayForward();

        // Both timers start together: the button appears after the fly-in delay, and skipping ends
        // after the fly-in duration, whichever comes first.
        Invoke("ShowExitBtn", m_fTimeDelayIn);
        Invoke("HasShowAll", m_fTimeFlyIn);
    }

    private void ShowExitBtn()
    {
        _goOKBtn.SetActive(true);
    }

    private void HasShowAll()
    {
        m_bEnable = false;
    }

    private void DoClick(GameObject go)
    {
        DescFlyOut();
    }


    private void DescFlyOut()
    {
        m_ArrDescTweenPos[0].enabled = false;
        m_ArrDescTweenPos[1].duration = m_fTimeFlyOut;
        m_ArrDescTweenPos[1].ResetToBeginning();
        m_ArrDescTweenPos[1].PlayForward();
        // The portrait waits the fly-out delay, so it leaves after the description has started
        // moving.
        Invoke("BossPicFlyOut", m_fTimeDelayOut);
    }

    private void BossPicFlyOut()
    {
        m_BossPicTweenPos.duration = m_fTimeFlyOut;
        m_BossPicTweenPos.ResetToBeginning();
        m_BossPicTweenPos.PlayForward();
        // Destruction waits the full fly-out time so the portrait tween finishes before the object
        // is removed.
        Invoke("DoHide", m_fTimeFlyOut);
    }

    private void DoHide()
    {
        SCR_TournamentChapMgr.f_instance.BossDisplayEnd();
        Object.Destroy(gameObject);
    }

}
