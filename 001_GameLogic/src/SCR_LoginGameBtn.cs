/*
 * Login button script. SCR_Init hands it the connecting panel, input fields and login scene
 * through setters before Start runs. On click it validates the input and shows the connecting
 * panel. It then reads the chosen server from SCR_CurrentServer and passes everything to
 * I_Unity2Dll.LoginGame. SetConnectingPanelLabelMsg, reached through the static f_Inst, lets other
 * code toggle that panel.
 */
using UnityEngine;




using GameLogic.Framework;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Scene.LoginScene;

/// <summary>
/// 登录接口
/// </summary>
public class SCR_LoginGameBtn : MonoBehaviour {

	#region 变量
	private GameObject _ConnectingPanel;		// 连接中提示界面
	
	private GameObject _CurrentServer;			//当前服务器
	private GameObject _loginScene;				//登录场景
	private GameObject _UserNameInput;			//用户名输入框
	private GameObject _PasswordInput;			//密码输入框
	
	
	private string m_sUserName;					//用户名
	private string m_sPassword;					//密码
	
	private string	m_sRecentUsername;			//保存最近登录的用户名，以便在登陆界面显示
	
	private string m_sServerId;
	private string m_sServerName;
	private string	m_sServerIp;				// 登录的服务器IP地址
	private int		m_uServerPort;				// 登录的服务器端口

	private static SCR_LoginGameBtn ms_Inst;
	#endregion

	#region 函数

	void Awake()
	{
        ms_Inst = this;
	}
    void Start()
    {
        
        // Clicking the name field clears the password, so a filled-in password is not sent with a
        // different user.
        UIEventListener.Get(_UserNameInput).onClick = ClickInputName;


    }

	void ClickInputName(GameObject go)
	{
		_PasswordInput.GetComponent<UIInput>().value = "";
	}
    
    /// <summary>
    /// 响应按钮点击的回调
    /// </summary>
    void OnClick() 
	{
		CSAudioMgr.PlaySound("登录确认");

		m_sUserName = _UserNameInput.GetComponent<UIInput>().label.text;
		m_sPassword = _PasswordInput.GetComponent<UIInput>().value;
		
		if (string.IsNullOrEmpty(m_sUserName) || string.IsNullOrEmpty(m_sPassword))
        {

			// Empty fields stop the login with an auth-failed message, except on platform SDK id
			// 1, where login goes ahead with the empty values.
			if(GameLogic.Config.CSGacConfig.f_Inst.f_uPlatformSDKID != 1)
			{
				CSLoginMgr.f_instance.OnAuthFailed("账号或者密码不能为空!");
				return ;
			}
			
        }

		_ConnectingPanel.SetActive(true);
		_ConnectingPanel.GetComponentInChildren<UILabel>().text = "连接中......";

		// The recent user name comes from SCR_Init, which SCR_UserListItem updates when a saved
		// user is picked.
		m_sRecentUsername = _loginScene.GetComponent<SCR_Init>().f_RecentUserName;

		SCR_CurrentServer scr = _CurrentServer.GetComponent<SCR_CurrentServer>();
		m_sServerId = scr.f_sServerId;
		m_sServerName = scr.f_sCurServerName;
		m_sServerIp = scr.f_sServerIp;
		m_uServerPort = scr.f_uServerPort;

        I_Unity2Dll.LoginGame(m_sServerIp, m_uServerPort, m_sServerId, m_sServerName, m_sUserName, m_sPassword, m_sRecentUsername);
       
	}

	#endregion

	#region 接口
	public static SCR_LoginGameBtn f_Inst
	{
		get{
			return ms_Inst;
		}
	}

	/// <summary>
	/// 设置连接中的GameObject开关和Message
	/// </summary>
	/// <param name="bFlag">是否显示连接中界面</param>
	/// <param name="sMsg">提示内容</param>
    public void SetConnectingPanelLabelMsg(bool bFlag,string sMsg)
    {
        
        _ConnectingPanel.SetActive(bFlag);
        if (bFlag)
        {
            _ConnectingPanel.GetComponentInChildren<UILabel>().text = sMsg;
        }
        

    }
	#endregion	
	#region 属性

	public GameObject f_ConnectingPanel
	{
		set{
			_ConnectingPanel = value;
		}
	}

	public GameObject f_UserNameInput
	{
		set{
			_UserNameInput = value;
		}
	}
	
	public GameObject f_PasswordInput
	{
		set{
			_PasswordInput = value;
		}
	}
	
	public GameObject f_loginScene
	{
		set{
			_loginScene = value;
		}
	}

	public GameObject f_CurrentServer
	{
		set{
			_CurrentServer = value;
		}
	}
	#endregion

}
