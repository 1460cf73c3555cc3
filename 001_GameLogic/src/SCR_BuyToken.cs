/*
 * Shows a single confirm window for buying gold or stamina with diamonds. BuyTokenWnd creates the
 * window under the main line root unless one is still alive. InitBuyTokenWnd stores the two
 * callbacks, picks whether the gold or the stamina section is shown and fills the price and amount
 * labels. Pressing OK or cancel plays the window's closing animation with a sound; when the clip
 * ends, the matching callback runs and the window is destroyed.
 */
using UnityEngine;
using GameLogic.Common.Audio;
using GameLogic.Common;

/// <summary>
/// 购买代币C#脚本
/// </summary>
public class SCR_BuyToken : MonoBehaviour
{
    public UILabel _ticketLabel;
    public UILabel _tokenLabel;

    /// <summary>
    /// 购买代币时的点击事件
    /// </summary>
    public GameObject _goOKBtn;

    /// <summary>
    /// 取消代币时的点击事件
    /// </summary>
    public GameObject _goCancelBtn;

    public GameObject _goBuyGold;
    public GameObject _goBuyPower;

    public Animation _animation;

    /// <summary>
    /// Shared across windows; Unity's overloaded null check turns false once the window is
    /// destroyed, which lets a new one be created.
    /// </summary>
    private static GameObject ms_goToken = null;


    /// <summary>
    /// OK时的回调函数
    /// </summary>
    private BuyTokenCallBackDelegate m_OKFunc;

    /// <summary>
    /// 取消时的回调函数
    /// </summary>
    private BuyTokenCallBackDelegate m_CanaleFunc;


    private void Start()
    {

        UIEventListener.Get(_goOKBtn).onClick = DoOK;
        UIEventListener.Get(_goCancelBtn).onClick = DoCancel;
    }

    /// <summary>
    /// 点击OK按钮的事件
    /// </summary>
    private void DoOK(GameObject go)
    {
        // With no OK callback the button does nothing and the window stays open.
        if (m_OKFunc != null)
        {
            _animation.Play("Die");
            CSAudioMgr.PlaySound("点击界面正确响应");
            // Delaying by the clip length lets the closing animation finish before the callback
            // runs and the object goes away.
            Invoke("InvokeDoOK", _animation["Die"].clip.length);
        }
    }

    private void InvokeDoOK()
    {
        m_OKFunc();
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 点击Cancel按钮的事件
    /// </summary>
    private void DoCancel(GameObject go)
    {
        if (m_CanaleFunc != null)
        {
            _animation.Play("Die");
            CSAudioMgr.PlaySound("返回关闭按钮");
            Invoke("InvokeDoCancle", _animation["Die"].clip.length);
        }
    }

    private void InvokeDoCancle()
    {
        m_CanaleFunc();
        GameObject.Destroy(this.gameObject);
    }


    /// <summary>
    /// 代币界面的初始化
    /// </summary>
    public void InitBuyTokenWnd(BuyTokenCallBackDelegate OKFunc, BuyTokenCallBackDelegate CanaleFunc, int uTicket, int uGold, string sType)
    {
        m_OKFunc = OKFunc;
        m_CanaleFunc = CanaleFunc;
        // Any other type leaves both sections as the prefab set them.
        switch (sType)
        {
            case "金币":
                _goBuyGold.SetActive(true);
                _goBuyPower.SetActive(false);
                break;
            case "体力":
                _goBuyGold.SetActive(false);
                _goBuyPower.SetActive(true);
                break;
        }
        _ticketLabel.text = uTicket.ToString();
        _tokenLabel.text = uGold.ToString();
    }

    /// <summary>
    /// 购买代币时的界面出现
    /// </summary>
    public static void BuyTokenWnd(BuyTokenCallBackDelegate OKFunc, BuyTokenCallBackDelegate CanaleFunc, int uTicket, int uGold, string sType)
    {
        if (ms_goToken)
        {
            return;
        }
        ms_goToken = CSPrefabMgr.CreateGameObject("BuyTokenWnd");
        ms_goToken.transform.parent = SCR_MainLineRoot.f_instance.GetTransformParent();
        ms_goToken.transform.localPosition = Vector3.zero;
        ms_goToken.transform.localScale = Vector3.one;
        SCR_BuyToken tokenWnd = ms_goToken.GetComponent<SCR_BuyToken>();
        tokenWnd.InitBuyTokenWnd(OKFunc, CanaleFunc, uTicket, uGold, sType);
    }

    /// <summary>
    /// Callbacks take no arguments, so the caller has to capture whatever it needs.
    /// </summary>
    public delegate void BuyTokenCallBackDelegate();
}
