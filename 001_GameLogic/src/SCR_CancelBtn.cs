/*
 * Hides the assigned buy window when this object receives OnClick.
 */
using UnityEngine;

public class SCR_CancelBtn : MonoBehaviour {

	public GameObject _buyWnd;
	
	void OnClick()
	{
		_buyWnd.SetActive (false);
	}
}
