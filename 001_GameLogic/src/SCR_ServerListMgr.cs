/*
 * Fills the server list window. Init refuses with a floating message until CSLoginMgr reports the
 * list is loaded. It then shows the window and, on the first successful call only, builds one
 * SCR_ServerListItem row per entry. Entries come from CSLoginMgr's dictionary keyed by index, each
 * a comma-separated "id,ip,port,name" string. The widget references are set by SCR_Init before
 * each Init and copied into every row.
 */
using UnityEngine;
using System.Collections.Generic;

using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Scene.LoginScene;
using GameLogic.InitData;


/// <summary>
/// 脚本挂载到服务器列表界面的BG_WhiteMasker上，负责显示服务器列表中的内容
/// </summary>
public class SCR_ServerListMgr : MonoBehaviour {

	public GameObject _grid;
	
	
	/// <summary>
	/// Entry count from the dictionary, used as the upper bound of the index keys.
	/// </summary>
	private int m_row;	//记录服务器的个数

	
	

	private Dictionary<int, string> m_dictServerList;
	private GameObject _MessageBox;			//引用挂载在界面上的GameObject_MessageBox
	private GameObject m_CurrentServer;
	private GameObject m_UserNameInput;
	private GameObject m_PasswordInput;
	private GameObject m_loginScene;
	private GameObject m_serverListWnd;
	
	/// <summary>
	/// Set once the rows are built. Later Init calls only reactivate the window.
	/// </summary>
	private bool m_bIsCreateFinish;
	
	public void Init()
	{
	
		bool b = CSLoginMgr.f_instance.f_bIsLoadFinish;
		if(!b)
		{
			CSShowWaveLabel.ShowWaveLabel("打开失败,服务器列表未加载完,请稍后再试",Vector3.zero,false,1,true);
			return;
		}
		this.gameObject.SetActive(true);
		
		if(m_bIsCreateFinish)
		{
			return;
		}
		
		m_dictServerList = CSLoginMgr.f_instance.f_dicServerList;
		
		if( m_dictServerList != null && m_dictServerList.Count > 0)
		{
			m_row = m_dictServerList.Count;
			
			CreateServerList();
		}
	}

	
	
	/// <summary>
	/// 生成服务器列表
	/// </summary>
	private void CreateServerList()
	{
		SCR_Init scrInit = m_loginScene.GetComponent<SCR_Init>();
		int index = 0;

		// i counts down while index counts up, from 0 to m_row - 1. For m_row 3, i = 2, 1, 0 gives
		// index 0, 1, 2. Indexes missing from the dictionary are skipped.
		for (int i = m_row - 1; i >= 0; i--)
		{
			index = m_row - (i + 1);
			if (m_dictServerList.ContainsKey(index))
			{
#region 数据格式的解析
				string sServerInfo = m_dictServerList[index];
				//数据以逗号分隔：
				//0：服务器唯一ID；1：服务器ip；2：服务器端口；3：服务器名字

				string[] strArr = sServerInfo.Split(',');
				
			
			
	#endregion
				GameObject go = I_Unity2Dll.CreateGameObject("ServerList");
				go.transform.parent = _grid.transform;
				go.transform.localScale = new Vector3(1,1,1);
				// Names the row after its index key, for example "server2".
				go.transform.name = "server" + index;
				go.GetComponentInChildren<UILabel>().text = strArr[3];

				SCR_ServerListItem itemScr = go.GetComponent<SCR_ServerListItem>();

				itemScr.f_sServerId = strArr[0];
				itemScr.f_sServerIp = strArr[1];
				itemScr.f_uServerPort = int.Parse(strArr[2]);
				itemScr.f_MessageBox = _MessageBox;
				itemScr.f_CurrentServer = m_CurrentServer;
				itemScr.f_UserNameInput = m_UserNameInput;
				itemScr.f_PasswordInput = m_PasswordInput;
				itemScr.f_scrInit = scrInit;
				itemScr.f_serverListWnd = m_serverListWnd;
			}

			
		}
		// Makes the grid lay out the new rows.
		_grid.GetComponent<UIGrid>().repositionNow = true;
		m_bIsCreateFinish = true;
	}
	
	#region 属性
	public GameObject f_MessageBox
	{
		set{
			_MessageBox = value;
		}
	}
	
	public GameObject f_CurrentServer
	{
		set{
			m_CurrentServer = value;
		}
	}
	
	public GameObject f_UserNameInput
	{
		set{
			m_UserNameInput = value;
		}
	}
	
	public GameObject f_PasswordInput
	{
		set{
			m_PasswordInput = value;
		}
	}
	
	public GameObject f_loginScene
	{
		set{
			m_loginScene = value;
		}
	}
	
	public GameObject f_serverListWnd
	{
		set{
			m_serverListWnd = value;
		}
	
	}
	#endregion
}
