/*
 * A button that stays active only on test clients; a click plays a sound and opens _goTestWnd.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_TestBtn : MonoBehaviour 
{
    /// <summary>
    /// 测试界面
    /// </summary>
    public GameObject _goTestWnd;

    void Awake()
    {
        // Hides the button unless the config marks this client as a test client.
        if (!CSGacConfig.f_Inst.f_bIsTestClient)
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        I_Unity2Dll.PlaySound("点击界面正确响应");
        _goTestWnd.SetActive(true);
    }

}
