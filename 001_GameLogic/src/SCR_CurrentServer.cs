/*
 * Keeps the selected server's id, address, port and display name for the login screen and shows
 * the name on the attached label. Start first fills these from the comma-separated default string
 * held by CSLoginMgr. It then overrides them with the recent-server string from the login scene's
 * SCR_Init when that string is not empty, so a previously used server wins. f_loginScene must be
 * set before Start runs, and f_loginGameBtn too if the button should get this object. The id,
 * address and port properties only store values, while the name setter also refreshes the label.
 */
using UnityEngine;
using GameLogic.Scene.LoginScene;

internal class SCR_CurrentServer : MonoBehaviour {

	//默认信息
	private string m_sServerId = "online_test";
	private string m_sServerName = "外网测试服";
	private string m_sServerIp = "203.0.113.10";
	private int m_uServerPort = 61000;

	GameObject _loginScene;//登录场景
	GameObject _loginGameBtn;//游戏登录按钮

    private UILabel m_label;

	private string m_sRecentServerStr;
	
	void Start()
	{

		string value = CSLoginMgr.f_instance.f_sDefaultValue;

		//默认的ID，Ip，端口，名称
		string[] str = value.Split(',');
		m_sServerId = str[0];
		m_sServerIp = str[1];
		m_uServerPort = int.Parse(str[2]);
		m_sServerName = str[3];

		//赋值回调函数
		if (_loginGameBtn != null)
		{
			// Hands this GameObject to the login button so it can read the chosen server from
			// here.
			_loginGameBtn.GetComponent<SCR_LoginGameBtn>().f_CurrentServer = gameObject;
		}

        m_sRecentServerStr = _loginScene.GetComponent<SCR_Init>().f_GetRecentServerStr;
        // A null or empty recent string keeps the default values parsed above.
        if (!string.IsNullOrEmpty(m_sRecentServerStr))
        {
            string[] serverInfo = m_sRecentServerStr.Split(',');

            m_sServerId = serverInfo[0];
            m_sServerIp = serverInfo[1];
            m_uServerPort = int.Parse(serverInfo[2]);
            m_sServerName = serverInfo[3];
        }

        m_label = this.gameObject.GetComponent<UILabel>();
        m_label.text = "当前服：" + m_sServerName;
	}//end: Start

    public string f_sCurServerName
    {
        get
        {
            return m_sServerName;
        }
        set
        {
            m_sServerName = value;
            // m_label is only assigned in Start, so this setter relies on Start having run.
            m_label.text = "当前服：" + m_sServerName;
        }
    }

	public string f_sServerId
	{
		get
		{
			return m_sServerId;
		}
		set
		{
			m_sServerId = value;		
		}
	}

	public string f_sServerIp
	{
		get
		{
			return m_sServerIp;
		}
		set
		{
			m_sServerIp = value;
		}
	}

	public int f_uServerPort
	{
		get
		{
			return m_uServerPort;
		}
		set
		{
			m_uServerPort = value;
		}
	}
	
	//回调用的接口
	public GameObject f_loginScene
	{
		set{_loginScene = value;}
	}
	//回调用的接口
	public GameObject f_loginGameBtn
	{
		set{_loginGameBtn = value;}
	}

}
