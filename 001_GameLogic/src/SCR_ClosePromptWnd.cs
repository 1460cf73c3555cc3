/*
 * Destroys the assigned prompt window object when this object is clicked.
 */
using UnityEngine;

public class SCR_ClosePromptWnd : MonoBehaviour {

	public GameObject _promptWnd;
	
	void OnClick()
	{
		Destroy (_promptWnd);
	}
}
