/*
 * Draws a small draggable window with a "GM" toggle button while the show flag is set, and exposes
 * the toggle state through f_bIsOpenDebugTool. Both flags are static and shared by every instance.
 * On a non-test client, the component disables itself after its first OnGUI.
 */
using UnityEngine;
using GameLogic.Config;

namespace GameLogic.Gm
{
    public class SCR_DebugToolButton : MonoBehaviour
    {
        private static bool bIsOpenDebugTool = false;
        private static bool bIsShowDebugButton = false;

        Rect rectDebugTool;
        private void Start()
        {
            // Placed at the left edge and sized from the screen width only. For example, a width
            // of 800 gives a 100 by 40 window at y 100.
            rectDebugTool = new Rect(0, Screen.width/8, Screen.width/8, Screen.width/20);
        }

        void OnGUI()
        {
            if (bIsShowDebugButton)
                rectDebugTool = GUI.Window(0, rectDebugTool, DoMyWindow, "");

            if (CSGacConfig.f_Inst.f_bIsTestClient == false)
            {
                this.gameObject.GetComponent<SCR_DebugToolButton>().enabled = false;
            }
        }

        void DoMyWindow(int WindowId)
        {
            if (GUI.Button(new Rect(0, 0, Screen.width / 20, Screen.width / 20), "GM"))
            {
                bIsOpenDebugTool = !bIsOpenDebugTool;
            }

            GUI.DragWindow();
        }

        public static bool f_bIsShowDebugButton
        {
            get { return bIsShowDebugButton; }
            set { bIsShowDebugButton = value; }
        }

        public static bool f_bIsOpenDebugTool
        {
            get {return bIsOpenDebugTool;}
        }
    }
}
