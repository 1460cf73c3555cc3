/*
 * Each frame, reads the name on the centered card. When it changes, it writes that counsellor's
 * configured SUnlockPos text into the first UILabel found on this object or its children.
 */
using UnityEngine;
using GameLogic.Config;

namespace GameLogic.UI.Counsellor
{
    class SCR_ShowCurrentCounsellorUnlockInfo : MonoBehaviour
    {
        public SCR_3DChange scr_3dchange;
        string currentNikeName = "";
        void Update()
        {
            string CurrentCounsellorNikeName = scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<SCR_CounsellorProperty>().SNikeName;
            // Config lookup and label write happen only once per change of the centered card.
            if (currentNikeName != CurrentCounsellorNikeName)
            {
                currentNikeName = CurrentCounsellorNikeName;
                ShowUnlockInfo(CurrentCounsellorNikeName);
            }
        }

        void ShowUnlockInfo(string currentCounsellerNikeName)
        {
            CSCounsellorCfg cfg = CSCounsellorCfg.GetData(currentCounsellerNikeName);
            string strShowUnlockInfo = cfg.SUnlockPos;
            gameObject.GetComponentInChildren<UILabel>().text = strShowUnlockInfo;
        }
    }
}
