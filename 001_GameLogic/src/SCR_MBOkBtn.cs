/*
 * Clears the message text under this button's parent, then hides both the message box and the
 * server list.
 */
using UnityEngine;

//Message Box中的确定按钮
public class SCR_MBOkBtn : MonoBehaviour 
{
	public GameObject _serverListWnd;
	public GameObject _parent;

	void OnClick()
	{
		gameObject.transform.parent.gameObject.GetComponentInChildren<UILabel>().text = "";
		_parent.SetActive(false);
		_serverListWnd.SetActive(false);
	}

}
