/*
 * Builds one row per saved user name under this grid at Start. The user names come from the keys
 * of SCR_Init's user dictionary. _loginScene must be set before Start, or the first GetComponent
 * call fails. If the dictionary is null, no rows are built. Each row gets the message box, the
 * current-server object and the input fields it needs for its own click handling.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;
public class SCR_UserList : MonoBehaviour {

	private Dictionary<string, string> m_arrAllUsers;
	private GameObject _MessageBox;
	private GameObject _CurrentServer;
	private GameObject _UserNameInput;
	private GameObject _PasswordInput;
	
	private GameObject _loginScene;

	void Start()
	{
		m_arrAllUsers = _loginScene.GetComponent<SCR_Init>().f_GetAllUsers;
		if(m_arrAllUsers != null)
		{
			InitUserList();
		}
	}
	
	
	private void InitUserList()
	{
		SCR_Init scr_Init = _loginScene.GetComponent<SCR_Init>();


		// Rows follow the dictionary's key order, and only keys are used.
		foreach (string s in m_arrAllUsers.Keys)	
		{
			GameObject go = I_Unity2Dll.CreateGameObject("UserList");
			go.transform.parent = this.gameObject.transform;
			go.transform.localScale = new Vector3(1,1,1);
			go.transform.name = s;
			// The flag makes the grid reposition its children on its next update.
			this.gameObject.GetComponent<UIGrid>().repositionNow = true;

			go.GetComponentInChildren<UILabel>().text = s;

			SCR_UserListItem userSc = go.GetComponent<SCR_UserListItem>();
			userSc.f_sUsername = s;
			
			userSc.f_MessageBox = _MessageBox;
			userSc.f_CurrentServer = _CurrentServer;
			userSc.f_UserNameInput = _UserNameInput;
			userSc.f_PasswordInput = _PasswordInput;
			userSc.f_scrInit = scr_Init;
				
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

	public GameObject f_loginScene
	{
		set{
			_loginScene = value;
		}
	}

}
