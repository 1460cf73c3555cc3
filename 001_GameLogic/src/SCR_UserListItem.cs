/*
 * One saved-user row. On click it checks for a locally saved login for this user on the current
 * server. If there is none, it shows a message and clears both inputs. If there is one, it fills
 * in the name, shows a masked password and records the user in SCR_Init, so SCR_LoginGameBtn sends
 * it as the recent user name.
 */
using UnityEngine;
using GameLogic.Framework;
/// <summary>
/// 脚本挂载到用户列表上的每个预制条目上，负责响应点击事件
/// </summary>
public class SCR_UserListItem : MonoBehaviour {



	private string m_sUsername;


	private GameObject _MessageBox;
	private GameObject _CurrentServer;
	private GameObject _UserNameInput;
	private GameObject _PasswordInput;
	private SCR_Init m_scrInit;
	void OnClick()
	{
		SCR_CurrentServer ccc = _CurrentServer.GetComponent<SCR_CurrentServer>();


		// Uses whichever server SCR_CurrentServer holds at click time.
		if (!I_Unity2Dll.CheckAutoFillLoginInfo(m_sUsername, ccc.f_sCurServerName, ccc.f_sServerIp, ccc.f_uServerPort))
		{
			_MessageBox.SetActive(true);
			_MessageBox.GetComponentInChildren<UILabel>().text = "未能在本地找到对应的账号记录，请手动输入账号密码";
			
			_UserNameInput.GetComponent<UIInput>().label.text = null;
			_PasswordInput.GetComponent<UIInput>().label.text = null;

			
			
			return;
		}
		
		_UserNameInput.GetComponent<UIInput>().label.text = m_sUsername;
		
		// Only a placeholder is shown here. The saved credentials are handled on the DLL side.
		_PasswordInput.GetComponent<UIInput>().label.text = "******";

		// Stored so the next login sends this user as the recent user name.
		m_scrInit.f_RecentUserName = m_sUsername;

	}

	public string f_sUsername
	{
		set{
			m_sUsername = value;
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
}
