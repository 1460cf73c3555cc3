/*
 * Collects Unity log messages into static dictionaries and shows them in an on-screen IMGUI panel
 * that survives scene loads. Awake copies the inspector settings into static fields and passes
 * saveLogMsgInfo to SCR_UploadingLog.SetShowLogErrerFun. Each stored entry is keyed by a numbered,
 * timestamped line, with a colour tag and the full text plus stack trace stored under the same
 * key. OnGUI shows a small draggable Gac button once something is stored or test mode is on, and
 * the button opens a list window. Clicking an entry switches to a detail window, and clicking the
 * detail goes back to the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameEngine.UploadingLog;
using GameLogic.Config;
using GameLogic.Gm;

namespace TestTools.TestTools
{
	/// <summary>
	/// 窗口显示Log信息，用于处理程序运行时在显卡、手机上异常信息的捕获，将捕获的异常信息显示在页面
	/// </summary>
	class SCR_ShowErrorLog : MonoBehaviour
	{
        public bool _bisOpenDebugMsg = true;
		
		/// <summary>
		/// Static copy of _bisShowDebugLog, read by the static saveLogMsgInfo: true records every
		/// log type, false records only types other than Log and Warning.
		/// </summary>
		private static bool m_bisShowDebugLog = true;
		public bool _bisShowDebugLog = true;
		public int _ShowLogLineNumber = 100;
		
        /// <summary>
        /// Cap on stored entries, copied from _ShowLogLineNumber in Awake; while it is 0,
        /// saveLogMsgInfo stores nothing.
        /// </summary>
        private static int m_uShowLogLineNumber = 0;

        private static bool m_bisOpenMsg = true;


		private Rect windowTitleRect = new Rect(Screen.width / 10 , 0, Screen.width * 9 / 10 , Screen.height);

		private static Vector2 m_scrollTitle = new Vector2();

		/// <summary>
		/// 存储log信息
		/// </summary>
		private static Dictionary<string , string> m_logMessage = new Dictionary<string, string>();
		/// <summary>
        /// 存储错误信息
		/// </summary>
		private static Dictionary<string,string> ms_dicLogErrorMessage = new Dictionary<string, string>();
		/// <summary>
		/// 再页面上行成按钮记录数据
		/// </summary>
		private static Dictionary<string, bool> ms_dicButtonData = new Dictionary<string, bool>();
		/// <summary>
		/// Key of the entry shown in the detail window; it is set when that entry's button is
		/// clicked in the list.
		/// </summary>
		private string m_sShowMsgKey = null;

		/// <summary>
		/// True while the detail window is drawn instead of the list window.
		/// </summary>
		private bool m_bIsShowRetMsg = false;

		private Rect windowMsgRect = new Rect(Screen.width / 10, Screen.height / 10, Screen.width * 4 / 5 , Screen.height * 4 / 5);
        private static Vector2 m_scrollMsg = new Vector2();

        private bool m_bIsOpenGacErrorMsg = false;
        /// <summary>
        /// Set whenever an entry is stored and cleared by the close button; it controls whether the
        /// Gac button appears.
        /// </summary>
        private static bool bIsShowGacErrorMsgButton = false;
        private Rect rectGacMsgTool;


		// Use this for initialization
		void Awake()
		{
			DontDestroyOnLoad(transform.gameObject);
            m_bisShowDebugLog = _bisShowDebugLog;
            m_uShowLogLineNumber = _ShowLogLineNumber;

            // Sized from screen width: on a 1920-wide screen the Gac window is 240 by 96 pixels.
            rectGacMsgTool = new Rect(0, 0, Screen.width / 8, Screen.width / 20);
            SCR_UploadingLog.SetShowLogErrerFun(saveLogMsgInfo);
			
		}
        
        /// <summary>
        /// 显示报错界面
        /// </summary>
		void DoMyWindow(int windowID)
		{
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.wordWrap = true;
            style.fixedWidth = Screen.width;
            style.fontSize = Screen.width / 40;
            style.richText = true;

            style.stretchHeight = true;
			
			m_scrollTitle = GUILayout.BeginScrollView(m_scrollTitle);
			// These writes change the shared GUI.skin for every IMGUI script; OnGUI sets button
			// alignment back to MiddleCenter after drawing.
			GUI.skin.button.fontSize = Screen.width / 30;
			GUI.skin.verticalScrollbar.fixedWidth = Screen.width / 8;
            GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width / 8;
			GUI.skin.button.wordWrap = true;
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;
			
			foreach(var pair in ms_dicLogErrorMessage)
			{ 

				// An entry with no colour tag, as stored while debug display is off, falls through
				// to the red branch.
				if (m_logMessage.ContainsKey(pair.Key) && m_logMessage[pair.Key] == "green")
				{
					style.normal.textColor = new Color(0, 1, 0);
				}
				else if (m_logMessage.ContainsKey(pair.Key) && m_logMessage[pair.Key] == "yellow")
				{
					style.normal.textColor = new Color(1, 1, 0);
				}
				else//代表着是Error 或者Exception
				{
					style.normal.textColor = new Color(1, 0, 0);
				}
				
				// GUILayout.Button returns true only in the frame it is clicked, so the stored
				// value is a one-frame click flag; that click switches OnGUI to the detail window
				// from then on.
				ms_dicButtonData[pair.Key] = GUILayout.Button(pair.Key, style);

			    if(ms_dicButtonData[pair.Key])
				{
					m_bIsShowRetMsg = true;
					m_sShowMsgKey = pair.Key;
				}
			}

			GUI.backgroundColor = Color.black;

			GUILayout.EndScrollView();
		}
        /// <summary>
        /// 显示错误报道栈
        /// </summary>
		void DoMyMsgWindow(int windowID)
		{
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.wordWrap = true;
            style.fixedWidth = Screen.width;
            style.fontSize = 15;
            style.richText = true;

            style.stretchHeight = true;


            m_scrollMsg = GUILayout.BeginScrollView(m_scrollMsg);

            GUI.skin.button.fontSize = 15;
            GUI.skin.verticalScrollbar.fixedWidth = Screen.width / 8;
            GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width / 8;
            GUI.skin.button.wordWrap = true;
            GUI.skin.button.alignment = TextAnchor.MiddleLeft;

			if (m_logMessage.ContainsKey(m_sShowMsgKey) && m_logMessage[m_sShowMsgKey] == "green")
			{
				style.normal.textColor = new Color(0, 1, 0);
			}
			else if(m_logMessage.ContainsKey(m_sShowMsgKey) && m_logMessage[m_sShowMsgKey] == "yellow")
			{
				style.normal.textColor = new Color(1, 1, 0);
			}
			else//代表着是Error 或者Exception
			{
				style.normal.textColor = new Color(1, 0, 0);
			}
			
			// The button shows the message and its stack trace, and clicking anywhere on it closes
			// the detail view and brings back the list.
			if(GUILayout.Button(ms_dicLogErrorMessage[m_sShowMsgKey], style))
			{
				m_bIsShowRetMsg = false;
			}

            GUILayout.EndScrollView();
		}

        private void DoGacMsgWindow(int windowID)
        {
            if (GUI.Button(new Rect(0, 0, Screen.width / 20, Screen.width / 20), "Gac"))
            {
                m_bIsOpenGacErrorMsg = true;
            }
            // DragWindow lets the part of the small window outside the button be dragged around
            // the screen.
            GUI.DragWindow();
        }
        
        //绘制GUI界面
		void OnGUI()
		{
            // All drawing depends on the config flag; when the flag is off, the component disables
            // itself and OnGUI stops being called.
            if (CSGacConfig.f_Inst.f_bIsOpenGacErrorMsg)
            {
                if (bIsShowGacErrorMsgButton || SCR_GMTools.f_bIsOpenTestMode)
                {
                    if (!m_bIsOpenGacErrorMsg)
                    {
                        GUI.skin.button.fontSize = Screen.width / 50;
                        // Window IDs 1, 7 and 8 here and 9 and 10 in the memory panels keep each
                        // GUI.Window distinct.
                        rectGacMsgTool = GUI.Window(1, rectGacMsgTool, DoGacMsgWindow, "");
                    }
                    else
                    {
                        GUI.skin.button.fontSize = Screen.width / 30;
                        // Close hides the panel and the Gac button; the button comes back with the
                        // next stored message.
                        if (GUI.Button(new Rect(0, 0, Screen.width / 10, Screen.height / 2), "关\n闭"))
                        {
                            m_bIsOpenGacErrorMsg = false;
                            m_bIsShowRetMsg = false;
                            bIsShowGacErrorMsgButton = false;
                        }

                        if (GUI.Button(new Rect(0, Screen.height / 2, Screen.width / 10, Screen.height / 2), "清理信息"))
                        {
                            // Clearing empties both dictionaries, so numbering restarts at 1 and
                            // messages can be stored again after the cap was reached.
                            m_logMessage.Clear();
                            ms_dicLogErrorMessage.Clear();
                            m_bIsShowRetMsg = false;
                        }
                    }
                }

                // The list and detail windows are exclusive: the list is drawn only while no entry
                // is selected.
                if (!m_bIsShowRetMsg && m_bIsOpenGacErrorMsg)
                {

                    windowTitleRect = GUI.Window(7, windowTitleRect, DoMyWindow, "客户端报错");
                }
                if (m_bIsShowRetMsg)
                {
                    windowMsgRect = GUI.Window(8, windowMsgRect, DoMyMsgWindow, "报错堆栈");
                }

                if (SCR_GMTools.f_bIsOpenGM)
                {
                    // While the GM tool is open, this closes the other debug panels on every
                    // frame.
                    InitOpenWnd();
                }
                // Restores the centred alignment that DoMyWindow and DoMyMsgWindow switched to
                // MiddleLeft.
                GUI.skin.button.alignment = TextAnchor.MiddleCenter;

            }
            else
            {
                this.gameObject.GetComponent<SCR_ShowErrorLog>().enabled = false;
            }

            if (CSGacConfig.f_Inst.f_bIsOpenGacErrorMsg == false)
            {
                this.gameObject.GetComponent<SCR_ShowErrorLog>().enabled = false;

            }
		}

		/// <summary>
		/// 保存log信息
		/// </summary>
		public static void saveLogMsgInfo(string logString , string stackTrace , LogType type)
		{
			// Entries beyond the cap are dropped, not rotated: with a cap of 100, messages 1 to
			// 100 are kept and later ones are ignored until the list is cleared.
			if (m_uShowLogLineNumber > ms_dicLogErrorMessage.Count)
			{
                if (m_bisShowDebugLog) 
                {
                    bIsShowGacErrorMsgButton = true;
                    // The number comes from the current count, so keys stay unique even for
                    // identical repeated messages; e.g. the third stored entry starts with 3.
                    // followed by the timestamp.
                    int index = ms_dicLogErrorMessage.Count;

                    logString = (index + 1) + ". " + System.DateTime.Now.ToString("yyyy-MM-dd HH：mm：ss：ffff") + "  " + logString;

                    // Warning maps to yellow and Log to green; Error, Assert and Exception all get
                    // red.
                    if (type == LogType.Warning)
                    {
                        m_logMessage[logString] = "yellow";
                    }
                    else if (type == LogType.Log)
                    {
                        m_logMessage[logString] = "green";
                    }
                    else
                    {
                        m_logMessage[logString] = "red";
                    }

                    ms_dicLogErrorMessage[logString] = logString + "\n" + stackTrace;
                }
                else
                {
                    // With debug display off, Log and Warning are skipped and no colour tag is
                    // written, so the stored entries draw in red.
                    if (type != LogType.Warning && type != LogType.Log)
                    {
                        bIsShowGacErrorMsgButton = true;
                        int index = ms_dicLogErrorMessage.Count;
                        var sNumberedLog = String.Format("{0}. {1}  {2}", index +1,
                            System.DateTime.Now.ToString("yyyy-MM-dd HH：mm：ss：ffff"), logString);
                        ms_dicLogErrorMessage[sNumberedLog] = sNumberedLog + "\n" + stackTrace;
                    }
                }
			}
        }

        /// <summary>
        /// 切换开关时关闭其他页面
        /// </summary>
        public static void InitOpenWnd()
        {
            // Clears this script's flag and the memory and texture panel flags; the memory panels
            // call this just before opening their own window, so the others close.
            if (f_bisOpenMsg)
            {
                f_bisOpenMsg = false;
            }
            if (SCR_ShowMemMsg.f_bIsOpenMemShow)
            {
                SCR_ShowMemMsg.f_bIsOpenMemShow = false;
            }
            if (SCR_ShowTexMEM.f_bIsOpenTexMEM)
            {
                SCR_ShowTexMEM.f_bIsOpenTexMEM = false;
            }

        }
		public static bool f_bisOpenMsg 
        {
            get
            {
                return m_bisOpenMsg;
            }
            set
            {
                m_bisOpenMsg = value;
            }
        }

        
	}
}
