/*
 * Controls the login scene. In Awake it swaps in the SDK widgets when a platform SDK id is set,
 * and reads the saved users and the most recent server and user name. It then passes shared panels
 * to the login and server components and subscribes to SCR_Dll2Unity events, which OnDestroy
 * removes again. Start fills the name field, loads the server list and hooks up the server-list
 * buttons. SetBlackShow, together with its two invoked helpers, loops a black-screen fade around a
 * battle show until ShowLoginBg or ShowSDKLoginBg stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using GameLogic.Framework;
using GameLogic.SDK;
/// <summary>
/// 登录界面初始化接口
/// </summary>

public class SCR_Init : MonoBehaviour {
#region 变量
	/// <summary>
	/// Static handle, set in Awake to the instance that woke most recently.
	/// </summary>
	public static SCR_Init ms_Inst;

	// 记录最近一次登录的服务器和用户名，以及所有用户的列表
	private Dictionary<string, string> m_arrAllUsers;
	/// <summary>
	/// Recent login record: element 0 is the server string and element 1 is the user name.
	/// </summary>
	private ArrayList m_arrRecentUser;
	private string m_sRecentServerStr;
	private string m_sRecentUserName;

	public GameObject _ConnectingPanel;				//连接进度版块
	public GameObject _MessageBox;					//消息框
	public GameObject _ForceLoginPanel;				//重复登录时的强制登录界面
	
	
	public GameObject _loginGameBtn;				// 领域登录接口
	
	public GameObject _CurrentServer;				//当前服务器

	public GameObject _UserList;					//用户列表
	
	
	public GameObject _FLPOkBtn;					//强制登录界面确认按钮
	public GameObject _FLPCancelBtn;				//强制登录界面取消按钮
	
	public GameObject _UserNameInput;				//用户名输入框
	public GameObject _PasswordInput;				//密码输入框
	public GameObject _openServerList;				//打开服务器列表按钮

	public GameObject _serverListWnd;

	public GameObject _serverListWndBG;

	public GameObject _BlackBg;	//黑色背景
	public GameObject _LoginBg;	//背景
	public GameObject _ColiderBg;
	public GameObject _Down;	//下面的版权声明
	public GameObject _SDKColiderBg;
	public GameObject _SDKDown;	

	public GameObject _SDKloginGameBtn;				// 领域登录接口
	
	public GameObject _SDKCurrentServer;				//当前服务器
	
	public GameObject _SDKUserNameInput;				//用户名输入框
	public GameObject _SDKPasswordInput;				//密码输入框
	public GameObject _SDKopenServerList;				//打开服务器列表按钮

	private TweenAlpha tweenAlpha;	//渐隐
	/// <summary>
	/// Seconds to wait after fading the black screen out before fading it back in, read from battle
	/// config.
	/// </summary>
	private int uShowTime;
#endregion

#region 初始化界面

    void Awake()
    {
		ms_Inst = this;
		// Any non-zero SDK id swaps the SDK widget set into the shared fields. This must happen
		// before the wiring below, which hands those fields to other components.
		if(GameLogic.Config.CSGacConfig.f_Inst.f_uPlatformSDKID != 0)
		{
			_ColiderBg.SetActive(false);
			_Down.SetActive(false);
			_SDKColiderBg.SetActive(true);
			_SDKDown.SetActive(true);
			_loginGameBtn = _SDKloginGameBtn;
			_CurrentServer = _SDKCurrentServer;
			_UserNameInput = _SDKUserNameInput;
			_PasswordInput = _SDKPasswordInput;
			_openServerList = _SDKopenServerList;
		}
		_ConnectingPanel.SetActive(false);
		_LoginBg.SetActive(false);

		m_arrAllUsers = I_Unity2Dll.GetAllUsers();			//读取全部注册的用户名

		m_arrRecentUser = I_Unity2Dll.GetRecentUser();

		// A one-element record sets only the server. Two elements also set the user name. A null
		// or empty record leaves both null.
		if (m_arrRecentUser != null && m_arrRecentUser.Count >= 1) {
			m_sRecentServerStr = m_arrRecentUser[0].ToString();
			if (m_arrRecentUser.Count >= 2)
				m_sRecentUserName = m_arrRecentUser[1].ToString();
		}


		//强制登录界面和连接进度版块初始化
		_FLPCancelBtn.GetComponent<SCR_FLPCancelBtn>().f_ConnectingPanel = _ConnectingPanel;
		_FLPOkBtn.GetComponent<SCR_FLPOkBtn>().f_ConnectingPanel = _ConnectingPanel;

		//登录界面初始化

		_loginGameBtn.GetComponent<SCR_LoginGameBtn>().f_ConnectingPanel = _ConnectingPanel;
		_loginGameBtn.GetComponent<SCR_LoginGameBtn>().f_loginScene = this.gameObject;
		_loginGameBtn.GetComponent<SCR_LoginGameBtn>().f_UserNameInput = _UserNameInput;
		_loginGameBtn.GetComponent<SCR_LoginGameBtn>().f_PasswordInput = _PasswordInput;


        //当前日服务器列表初始化

		_CurrentServer.GetComponent<SCR_CurrentServer>().f_loginScene = this.gameObject;
		_CurrentServer.GetComponent<SCR_CurrentServer>().f_loginGameBtn = _loginGameBtn;
        //注册回调函数
		SCR_Dll2Unity.SetConnectingPanelEvent += new SCR_Dll2Unity.SetConnectingPanelDelegate(SetConnectingPanel);
		SCR_Dll2Unity.SetMessageBoxEvent += new SCR_Dll2Unity.SetMessageBoxDelegate(SetMessageBox);
		SCR_Dll2Unity.ShowForceLoginPanelEvent += new SCR_Dll2Unity.ShowForceLoginPanelDelegate(ShowForceLoginPanel);
		SCR_Dll2Unity.SetBlackShowEvent += new SCR_Dll2Unity.SetBlackShowDelegate(SetBlackShow);

		// This tween on the black background drives every fade below.
		tweenAlpha = _BlackBg.transform.GetComponent<TweenAlpha>();
		uShowTime = I_Unity2Dll.RetBattleValueCfgNum("战斗展示时间");
    }

    void Start()
    {
		 

       _UserNameInput.GetComponent<UIInput>().label.text = m_sRecentUserName;

		// A placeholder is shown whenever a recent record exists. It is not the real password.
		if(m_arrRecentUser != null && m_arrRecentUser.Count != 0)
			_PasswordInput.GetComponent<UIInput>().value = "******";

		//加载服务器列表
		I_Unity2Dll.LoadServerList();

        //给打开服务器列表添加监听
        UIEventListener.Get(_openServerList).onClick += OpenServerList;
        //给关闭服务器列表添加监听
        UIEventListener.Get(_serverListWndBG).onClick += CloseServerListWnd;
    }
#endregion

#region 显示黑幕

/// <summary>
/// 显示黑幕
/// </summary>
/// <param name="bShowBlack">是否显示黑幕</param>
	void SetBlackShow(bool bShowBlack)
	{
		// True fades black in from 0 to 1 and starts the battle show when the tween ends. False
		// fades out from 1 to 0, then after uShowTime seconds calls SetBlackShow(true) again. So
		// the cycle repeats: fade in, battle show, fade out, wait.
		if (bShowBlack) {  // bShowBlock为true，则用淡出效果把黑屏界面显示出来
			tweenAlpha.from = 0;
			tweenAlpha.to = 1;
			
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
			// Invoke calls the method by its name as a string, so renaming InvokeSetBlackOpen or
			// InvokeSetBlackClose breaks the call without a compile error.
			Invoke("InvokeSetBlackOpen", tweenAlpha.duration);
		} else {
			tweenAlpha.from = 1;
			tweenAlpha.to = 0;
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
			Invoke("InvokeSetBlackClose", uShowTime);
		}
	}
	/// <summary>
	/// Platform SDK id 1 hands off to the Java login and leaves the black-screen loop running.
	/// Otherwise it stops the battle show, cancels both pending invokes to break the loop, and
	/// fades black out.
	/// </summary>
	public void ShowLoginBg()
	{
		if(GameLogic.Config.CSGacConfig.f_Inst.f_uPlatformSDKID == 1)
		{
			GameLogic.SDK.AndroidSDK.SCR_CommunicateWithJava.ms_Inst.LoginMI();
			return;
		}
		_LoginBg.SetActive(true);
		_LoginBg.GetComponent<TweenAlpha>().PlayForward();
		I_Unity2Dll.StopBattleShowCheck();
		if(IsInvoking("InvokeSetBlackOpen"))
		{
			CancelInvoke("InvokeSetBlackOpen");
		}
		if(IsInvoking("InvokeSetBlackClose"))
		{
			CancelInvoke("InvokeSetBlackClose");
		}
		// Starts from the current alpha so a fade already under way does not jump.
		tweenAlpha.from = tweenAlpha.value;
		tweenAlpha.to = 0;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	/// <summary>
	/// Same as ShowLoginBg but with no SDK branch. It also hides the SDK collider background.
	/// </summary>
	public void ShowSDKLoginBg()
	{
		_SDKColiderBg.SetActive(false);
		_LoginBg.SetActive(true);
		_LoginBg.GetComponent<TweenAlpha>().PlayForward();
		I_Unity2Dll.StopBattleShowCheck();
		if(IsInvoking("InvokeSetBlackOpen"))
		{
			CancelInvoke("InvokeSetBlackOpen");
		}
		if(IsInvoking("InvokeSetBlackClose"))
		{
			CancelInvoke("InvokeSetBlackClose");
		}
		tweenAlpha.from = tweenAlpha.value;
		tweenAlpha.to = 0;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
	}
	void InvokeSetBlackClose()
	{
		SetBlackShow(true);
	}
	void InvokeSetBlackOpen()
	{
		I_Unity2Dll.SetBattleShow();
	}
#endregion

#region 界面提示

	/// <summary>
	/// 登录连接的提示
	/// </summary>
	/// <param name="bIsClose">是否关闭连接提示</param>
	/// <param name="sMessage">提示内容</param>
	public void SetConnectingPanel(bool bIsClose, string sMessage)
	{
		// The message is written even when closing. A destroyed or unset panel is ignored.
		if (_ConnectingPanel != null)
		{
			_ConnectingPanel.GetComponentInChildren<UILabel>().text = sMessage;

			if (bIsClose)
			{
				_ConnectingPanel.SetActive(false);
			}
		}
			
		
	}
	
	/// <summary>
	/// 显示重复登录时的强制登录界面
	/// </summary>
	public void ShowForceLoginPanel()
	{
		if (!_ForceLoginPanel.activeSelf)
		{
			_ForceLoginPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// 显示消息提示框
	/// </summary>
	/// <param name="sMessage">消息内容</param>
	public void SetMessageBox(string sMessage)
	{
		if (_ConnectingPanel.activeSelf)
		{
			_ConnectingPanel.SetActive(false);
		}

		// Text is only written when the box is newly opened. If it is already visible, the new
		// message is dropped and the old text stays.
		if (!_MessageBox.activeSelf)
		{
			_MessageBox.SetActive(true);
			_MessageBox.GetComponentInChildren<UILabel>().text = sMessage;
		}
	}
#endregion

#region 打开服务器列表
	/// <summary>
	/// 打开服务器列表的回调函数
	/// </summary>
	/// <param name="go">被点击的按钮</param>
	void OpenServerList(GameObject go)
	{
		// References are passed in on every open, before Init. Init itself builds the list only
		// once.
		SCR_ServerListMgr scr = _serverListWnd.GetComponent<SCR_ServerListMgr>();
		scr.f_MessageBox = _MessageBox;
		scr.f_loginScene = this.gameObject;
		scr.f_CurrentServer = _CurrentServer;
		scr.f_UserNameInput = _UserNameInput;
		scr.f_PasswordInput = _PasswordInput;
		scr.f_serverListWnd = _serverListWnd;
		scr.Init();
	}
	/// <summary>
	/// 关闭服务器列表界面
	/// </summary>
	/// <param name="go">被点击的背景</param>
	void CloseServerListWnd(GameObject go)
	{
		_serverListWnd.SetActive(false);
	}
#endregion

#region 属性
	public string f_GetRecentServerStr
	{
		get{
			return m_sRecentServerStr;
		}
	}

	public Dictionary<string, string> f_GetAllUsers
	{
		get{
			return m_arrAllUsers;
		}
	}
	public string f_RecentUserName
	{
		get{
			return m_sRecentUserName;
		}

		set{
			m_sRecentUserName = value;
		}
	}



#endregion
	/// <summary>
	/// Removes the four event handlers so the DLL side does not call into a destroyed scene.
	/// </summary>
	void OnDestroy()
	{
		SCR_Dll2Unity.SetConnectingPanelEvent -= new SCR_Dll2Unity.SetConnectingPanelDelegate(SetConnectingPanel);
		SCR_Dll2Unity.SetMessageBoxEvent -= new SCR_Dll2Unity.SetMessageBoxDelegate(SetMessageBox);
		SCR_Dll2Unity.ShowForceLoginPanelEvent -= new SCR_Dll2Unity.ShowForceLoginPanelDelegate(ShowForceLoginPanel);
		SCR_Dll2Unity.SetBlackShowEvent -= new SCR_Dll2Unity.SetBlackShowDelegate(SetBlackShow);
	}
} 
