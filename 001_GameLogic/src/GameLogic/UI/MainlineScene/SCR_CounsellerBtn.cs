/*
 * Opens the counsellor display window from the main line screen. On click it plays the UI sound,
 * hides the main city and creates the window; on Start it also creates the window at once when
 * CSCounsellor._sFigthNikename is set.
 */
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Item.Counsellor;
using GameLogic.Scene;
using UnityEngine;

namespace GameLogic.UI.MainlineScene
{
    public class SCR_CounsellerBtn : MonoBehaviour
    {
        void Start()
        {
            UIEventListener.Get(gameObject).onClick = OnClickCounsellorShow;

            if(CSCounsellor._sFigthNikename!=null)
                CSPrefabMgr.CreateGameObject("ShowCounsellor");
        }

        void OnClickCounsellorShow(GameObject go)
        {
            I_Unity2Dll.PlaySound("点击界面正确响应");
            CSSceneMgr.ShowMainCity(false);
            CSPrefabMgr.CreateGameObject("ShowCounsellor");
        }

    }
}
