/*
 * Closes the counsellor display: a click shows the main city again and destroys the whole
 * hierarchy that the clicked object sits under.
 */
using GameLogic.Scene;
using UnityEngine;

namespace GameLogic.UI.MainlineScene
{
    class SCR_CloseCounsellorBtn : MonoBehaviour
    {
        void Start()
        {
            UIEventListener.Get(gameObject).onClick = OnClickCloseShowCounsellor;
        }

        void OnClickCloseShowCounsellor(GameObject go)
        {
            CSSceneMgr.ShowMainCity(true);
            Destroy(go.transform.root.gameObject);
        }
    }
}
