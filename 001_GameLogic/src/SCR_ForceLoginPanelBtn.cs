/*
 * Click handlers for the forced-login prompt. Both close the panel two levels above the button.
 * Cancel shuts every server connection and hides the connecting panel. OK leaves the connecting
 * panel up with a waiting message and asks for a forced login. f_ConnectingPanel must be set
 * before any click.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Scene;

//强制登陆取消按钮
public class SCR_FLPCancelBtn : MonoBehaviour
{
    GameObject _ConnectingPanel;
    void OnClick()
    {
        I_Unity2Dll.ShutDownAllConn();//关闭与所有服务器的链接
        gameObject.transform.parent.parent.gameObject.SetActive(false);
        _ConnectingPanel.SetActive(false);
    }

    public GameObject f_ConnectingPanel
    {
        set { _ConnectingPanel = value; }
    }
}

public class SCR_FLPOkBtn : MonoBehaviour
{
    GameObject _ConnectingPanel;
    void OnClick()
    {
        //发送强制登录,断开连接
        gameObject.transform.parent.parent.gameObject.SetActive(false);
        _ConnectingPanel.GetComponentInChildren<UILabel>().text = "正在顶号中，请稍后......";
		I_Unity2Dll.ForceLogin(true);
    }

    public GameObject f_ConnectingPanel
    {
        set { _ConnectingPanel = value; }
    }
}
