/*
 * Collects server error messages into a static table and shows them in an IMGUI debug overlay.
 * SetGasErrorMsg parses each message, keys it by a numbered error type and raises a new-message
 * flag. OnGUI shows a draggable "Gas" button that opens a scrollable list of keys, with close and
 * clear buttons. Clicking a key swaps the list for that message's full text. The overlay runs only
 * while the config's error-message switch is on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameLogic.Config;
using GameLogic.Framework;

namespace GameLogic.Gm
{
    class SCR_GasErrorMsg : MonoBehaviour
    {
        /// <summary>
        /// Inspector cap on stored messages, copied into the static limit in Awake. Until an
        /// instance has awoken, the limit is 0 and every message is dropped.
        /// </summary>
        public int _ShowLogLineNumber = 100;
        private static Vector2 m_scrollTitle = new Vector2(0, 0);
        private static Vector2 m_scrollMsg = new Vector2(0, 0);
        /// <summary>
        /// Maps a display key to the full message. Keys carry a running number, so repeated types
        /// still get separate entries.
        /// </summary>
        private static Dictionary<string, string> ms_dicErrorMsg = new Dictionary<string, string>();
        /// <summary>
        /// Holds the last click result per key; it is read only inside DoMyWindow.
        /// </summary>
        private static Dictionary<string, bool> ms_dicButtonData = new Dictionary<string, bool>();
        private string m_sShowMsgKey = "";
        Rect windowTitleRect;
        Rect windowMsgRect;

        private bool m_bIsShowRetMsg = false;
        private bool m_bIsOpenGasErrorMsg = false;
        private static bool m_bIsShowGasErrorMsgButton = false;
        private static bool m_bIsHaveNewMsg = false;

        private static int m_uShowLogLineNumber = 0;
        Rect rectGasMsgTool;
        void Awake()
        {
            rectGasMsgTool = new Rect(0, Screen.width/16, Screen.width/8, Screen.width/20);
            windowTitleRect = new Rect(Screen.width / 10, 0, Screen.width * 9 / 10, Screen.height);
            windowMsgRect = new Rect(Screen.width / 10, Screen.height / 10, Screen.width * 4 / 5, Screen.height * 4 / 5);
            m_uShowLogLineNumber = _ShowLogLineNumber;
        }

        void DoMyWindow(int windowID)
        {
            m_scrollTitle = GUILayout.BeginScrollView(m_scrollTitle);
            // These settings change the shared GUI.skin, so each window sets its own font size and
            // OnGUI resets the alignment at the end.
            GUI.skin.button.fontSize = Screen.width / 20;
            GUI.skin.verticalScrollbar.fixedWidth = Screen.width / 8;
            GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width / 8;
            GUI.skin.button.wordWrap = true;
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;
            foreach (KeyValuePair<string, string> pair in ms_dicErrorMsg)
            {
                ms_dicButtonData[pair.Key] = GUILayout.Button(pair.Key);
                if (ms_dicButtonData[pair.Key] == true)
                {
                    m_bIsShowRetMsg = true;
                    m_sShowMsgKey = pair.Key;
                }
            }
            GUILayout.EndScrollView();
        }

        void DoMyMsgWindow(int windowID)
        {
            m_scrollMsg = GUILayout.BeginScrollView(m_scrollMsg);
            GUI.skin.button.fontSize = Screen.width / 40;
            GUI.skin.verticalScrollbar.fixedWidth = Screen.width / 8;
            GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width / 8;
            GUI.skin.button.wordWrap = true;
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;
            // Clicking the full-text button hides it and returns to the list.
            if (GUILayout.Button(ms_dicErrorMsg[m_sShowMsgKey]) == true)
            {
                m_bIsShowRetMsg = false;
            }
            GUILayout.EndScrollView();
        }

        void DoGasMsgWindow(int windowID)
        {
            if (GUI.Button(new Rect(0, 0, Screen.width / 20, Screen.width / 20), "Gas"))
            {
                m_bIsOpenGasErrorMsg = true;
            }

            GUI.DragWindow();
        }

        void OnGUI()
        {
            if (CSGacConfig.f_Inst.f_bIsOpenGasErrorMsg == true)
            {
                // The button appears once a new message arrives or when f_bIsShowGasErrorMsgButton
                // forces it. Closing clears the new-message flag, which hides the button again
                // unless it is forced.
                if (m_bIsHaveNewMsg == true || f_bIsShowGasErrorMsgButton == true)
                {
                    if (m_bIsOpenGasErrorMsg == false)
                    {
                        GUI.skin.button.fontSize = Screen.width / 40;
                        rectGasMsgTool = GUI.Window(2, rectGasMsgTool, DoGasMsgWindow, "");
                    }
                    else
                    {
                        GUI.skin.button.fontSize = Screen.width / 30;
                        if (GUI.Button(new Rect(0, 0, Screen.width / 10, Screen.height / 2), "关\n闭") == true)
                        {
                            m_bIsOpenGasErrorMsg = false;
                            m_bIsShowRetMsg = false;
                            m_bIsHaveNewMsg = false;
                        }
                        if (GUI.Button(new Rect(0, Screen.height / 2, Screen.width / 10, Screen.height / 2), "清\n理\n信\n息") == true)
                        {
                            // Clearing also restarts the key numbering, since the number comes
                            // from the table count.
                            ms_dicErrorMsg.Clear();
                            m_bIsShowRetMsg = false;
                        }
                    }
                }
                if (m_bIsShowRetMsg == false && m_bIsOpenGasErrorMsg == true)
                {
                    windowTitleRect = GUI.Window(3, windowTitleRect, DoMyWindow, "服务端报错");
                }
                if (m_bIsShowRetMsg)
                {
                    windowMsgRect = GUI.Window(4, windowMsgRect, DoMyMsgWindow, "报错堆栈");
                }
                GUI.skin.button.alignment = TextAnchor.MiddleCenter;
            }

            if (CSGacConfig.f_Inst.f_bIsOpenGasErrorMsg == false)
            {
                this.gameObject.GetComponent<SCR_GasErrorMsg>().enabled = false;
            }
        }

        public static void SetGasErrorMsg(string sMsg)
        {
            // Messages beyond the cap are dropped without setting the new-message flag.
            if (m_uShowLogLineNumber > ms_dicErrorMsg.Count)
            {
                m_bIsHaveNewMsg = true;
                string sStrMsg = sMsg;
                // The expected form has the type after "类型：" and the stack after "堆栈：", with one
                // separator character before the stack marker that the length leaves out. For
                // example, with the type marker at 0 and the stack marker at 7, the type is the 3
                // characters starting at index 3.
                int uTypeIndex = sStrMsg.IndexOf("类型：");
                int uStIndex = sStrMsg.IndexOf("堆栈：");
                string sType = "类型：";
                // A badly formed message is logged; one whose indexes would be out of range for the
                // Substring that follows is then skipped.
                if (uStIndex - uTypeIndex - sType.Length - 1 < uTypeIndex + sType.Length || uTypeIndex + sType.Length <= 0)
                {
                    Debug.LogError("---" + sMsg + "-----服务端发回报错信息格式不正确");
                }
                if (uTypeIndex < 0 || uStIndex - uTypeIndex - sType.Length - 1 < 0)
                {
                    return;
                }

                string sErrorType = sStrMsg.Substring(uTypeIndex + sType.Length, uStIndex - uTypeIndex - sType.Length - 1);

                int uCount = ms_dicErrorMsg.Count;
                // For example, with two stored entries, a "Timeout" type becomes the key "3.
                // Timeout"; the value is the whole original message.
                ms_dicErrorMsg[(uCount + 1) + ". " + sErrorType] = sStrMsg;
            }
        }

        public static bool f_bIsShowGasErrorMsgButton
        {
            get { return m_bIsShowGasErrorMsgButton; }
            set { m_bIsShowGasErrorMsgButton = value; }
        }
    }
}
