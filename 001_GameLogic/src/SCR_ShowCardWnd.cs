/*
 * Shows the salvage entry window that SCR_OpenCardWnd places and initialises on each open. Init
 * hides the mainline menu, resets the sprite effect and plays "Birth". Entering plays the sprite's
 * scale and alpha tweens and requests a random card, then after half a second hides the main city
 * and destroys the window. Closing restores the menu and destroys the window at once.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene;

public class SCR_ShowCardWnd : MonoBehaviour {

    public GameObject _bg;
    public GameObject _enterGame;
    public GameObject _closeBtn;
    public GameObject _showSprite;

    public static SCR_ShowCardWnd f_instance;
    private Animation m_ani;
    private float m_fClickInterval = 0.1f;
    private float m_fOldStartTime=0;
    void Awake()
    {
        f_instance = this;
        m_ani = _bg.GetComponent<Animation>();
    }

	void Start () {
        UIEventListener.Get(_enterGame).onClick = this.OnClickEnterGame;
        UIEventListener.Get(_closeBtn).onClick = this.OnClickCloseBtn;
	}

    /// <summary>
    /// 初始化窗口
    /// </summary>
    public void Init()
    {
        // A reused window may still hold a pending HideWnd from an earlier entry. Cancelling it
        // keeps the freshly opened window from being destroyed.
        CancelInvoke("HideWnd");
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(false);
        TweenScale tweenScale = _showSprite.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = _showSprite.GetComponent<TweenAlpha>();
        // The tweens are switched off and alpha and scale set back to 1, so the sprite looks as it
        // did before any entry effect.
        tweenScale.enabled = false;
        tweenAlpha.enabled = false;
        UISprite sprite = _showSprite.GetComponent<UISprite>();
        sprite.alpha = 1f;
        _showSprite.transform.localScale = Vector3.one;

        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "进入打捞":
                SCR_GuideMgr.DestroyGuideMark();
                // The guide frame is placed in the mainline root's space and sized to the enter
                // button's sprite.
                Vector3 tempVec = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(_enterGame.transform.position);
                float fWidth = _enterGame.GetComponent<UISprite>().width;
                float fHeight = _enterGame.GetComponent<UISprite>().height;
                CSWireFrame.CreateWireFrame(tempVec, fWidth, fHeight, CSWireFrame.TipPos.Center);
                break;
        }

        m_ani.Play("Birth", PlayMode.StopAll);
    }

    /// <summary>
    /// 点击进入游戏
    /// </summary>
    /// <param name="go"></param>
    private void OnClickEnterGame(GameObject go)
    {
        // 防止连续点击
        if (IsInvoking("HideWnd") || m_fOldStartTime != 0 &&
        Time.realtimeSinceStartup - m_fOldStartTime < m_fClickInterval)
        {
            return;
        }
        m_fOldStartTime = Time.realtimeSinceStartup;

        GameLogic.Common.Audio.CSAudioMgr.PlaySound("弹出二级菜单");
        I_Unity2Dll.GetRandomCard();

        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "进入打捞":
                SCR_GuideMgr.DestroyGuideMark();
                SCR_GuideMgr.CanFinishGuide();
                break;
        }

        TweenScale tweenScale = _showSprite.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = _showSprite.GetComponent<TweenAlpha>();
        // ResetToBeginning lets the effect replay from its start on every entry.
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;

        // The 0.5 s delay lets the tweens show before the window is destroyed.
        Invoke("HideWnd", 0.5f);
        
    }

    /// <summary>
    /// 进入打捞界面
    /// </summary>
    private void HideWnd()
    {
        CSSceneMgr.ShowMainCity(false);
        Destroy(gameObject);
    }
    
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnClickCloseBtn(GameObject go)
    {
        GameLogic.Common.Audio.CSAudioMgr.PlaySound("返回关闭按钮");
        // Restores the menu that Init hid.
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
        Destroy(gameObject);
    }
}
