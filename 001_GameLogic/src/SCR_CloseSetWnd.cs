/*
 * Clicking the assigned close button plays the close sound and destroys the window this script
 * sits on.
 */
using UnityEngine;
using GameEngine.SaveData;
using GameLogic.Framework;

public class SCR_CloseSetWnd : MonoBehaviour 
{

    public GameObject _goCloseBtn;

	void Start ()
    {
        UIEventListener.Get(_goCloseBtn).onClick = Close;
	}

    void Close(GameObject go)
    {
        I_Unity2Dll.PlaySound("返回关闭按钮");
        Destroy(gameObject);
    }
}
