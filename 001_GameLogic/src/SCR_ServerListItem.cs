/*
 * One row in the server list. SCR_ServerListMgr fills in its server and widget fields when it
 * creates the row. A click copies this server into SCR_CurrentServer. If both a recent user and a
 * typed name exist, it then checks for a locally saved login for that server, and on failure shows
 * a message and clears both inputs. Otherwise it closes the list window.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Common.Audio;

/// <summary>
/// 脚本挂载到服务器列表上的每个预制条目上，负责响应点击事件
/// </summary>
public class SCR_ServerListItem : MonoBehaviour {

	private string m_sServerId;
	private string m_sServerIp;
	private int m_uServerPort;


	private GameObject _MessageBox;
	private GameObject _CurrentServer;
	private GameObject _UserNameInput;
	private GameObject _PasswordInput;
	private SCR_Init m_scrInit;
	private GameObject m_serverListWnd;

	
	void OnClick()
	{
		CSAudioMgr.PlaySound("点击确认");

		//当前服务器显示列表
		string s = this.gameObject.GetComponentInChildren<UILabel>().text;
		
		SCR_CurrentServer ss = _CurrentServer.GetComponent<SCR_CurrentServer>();
		ss.f_sServerId = m_sServerId;
		ss.f_sCurServerName = s;
		ss.f_sServerIp = m_sServerIp;
		ss.f_uServerPort = m_uServerPort;


		string sUserName = _UserNameInput.GetComponent<UIInput>().label.text;

		// The local account check runs only when both names are non-empty. Otherwise the window
		// simply closes.
		if (!string.IsNullOrEmpty(m_scrInit.f_RecentUserName) && !string.IsNullOrEmpty(sUserName))
		{
			if (!I_Unity2Dll.CheckAutoFillLoginInfo(sUserName, s, m_sServerIp, m_uServerPort))
			{
				_MessageBox.SetActive(true);
				_MessageBox.GetComponentInChildren<UILabel>().text = "未能在本地找到对应的账号记录，请手动输入账号密码";

				_UserNameInput.GetComponent<UIInput>().label.text = null;
				_PasswordInput.GetComponent<UIInput>().label.text = null;

				// Returning here leaves the list window open so another server can be picked.
				return;
			}

		}

		m_serverListWnd.SetActive(false);
	}

	public string f_sServerId
	{
		set{
			m_sServerId = value;
		}
	}
	public string f_sServerIp
	{
		set{
			m_sServerIp = value;
		}
	}
	
	public int f_uServerPort
	{
		set{
			m_uServerPort = value;
		}
	}
	
	
	
	public GameObject f_MessageBox
	{
		set{
			_MessageBox = value;
		}
	}

	public GameObject f_CurrentServer
	{
		set{
			_CurrentServer = value;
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

	public SCR_Init f_scrInit
	{
		set{
			m_scrInit = value;
		}
	}

	public GameObject f_serverListWnd
	{
		set{
			m_serverListWnd = value;
		}
	}
}
