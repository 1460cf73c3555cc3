/*
 * Connects the Android platform login to the game. Awake initializes an analytics agent. When a
 * platform SDK id is configured, it also makes this component the shared instance and, on Android,
 * gets the current Java activity. LoginMI shows a connecting message and calls the activity's
 * UnityLogin. OnUnityLoginSuc and OnUnityLoginFail are not called in this code; each takes one
 * string, the shape Unity uses for messages sent by name from native code, and passes the outcome
 * on to the login manager.
 */
using UnityEngine;
using GameLogic.Config;
using System;
using GameLogic.Common;
using GameLogic.Framework;

namespace GameLogic.SDK.AndroidSDK
{
    public class SCR_CommunicateWithJava : MonoBehaviour
    {
        public AndroidJavaClass m_AJClass;
        public AndroidJavaObject m_AJObj;
        public static SCR_CommunicateWithJava ms_Inst = null;
        // Use this for initialization
        void Awake () 
        {
            //初始化TalkingData统计SDK
            DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_TALKINGDATA_APP_ID", "XiaoMi");

            // ms_Inst stays null when the configured platform SDK id is 0.
            if(CSGacConfig.f_Inst.f_uPlatformSDKID != 0)
            {
                ms_Inst = this;
                // LoginMI needs m_AJObj, and it is only set here, on Android.
                if (Application.platform == RuntimePlatform.Android)
                {
                    m_AJClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    m_AJObj = m_AJClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
        }

        public void LoginMI()
        {
            SCR_LoginGameBtn.f_Inst.SetConnectingPanelLabelMsg(true, "正在登陆平台账号");
            m_AJObj.Call("UnityLogin");
        }

        /// <summary>
        /// Expects sStr to be the uid and token joined by '|'; for example "123|abc" gives uid 123
        /// and token abc. It clears the connecting message, then shows the SDK login background
        /// before saving both values.
        /// </summary>
        void OnUnityLoginSuc(string sStr)
        {
            SCR_LoginGameBtn.f_Inst.SetConnectingPanelLabelMsg(false, "");
            string[] sInfos = sStr.Split('|');
            string sUid = sInfos[0];
            string sToken = sInfos[1];

            SCR_Init.ms_Inst.ShowSDKLoginBg();

            GameLogic.Scene.LoginScene.CSLoginMgr.f_instance.SDKSaveMsg(sUid, sToken);
        }

        /// <summary>
        /// The three known codes each get their own message, and any other code gets a general one;
        /// every branch ends in OnAuthFailed.
        /// </summary>
        void OnUnityLoginFail(string sCode)
        {
            if (sCode == "-102") // 登录失败
            {
                GameLogic.Scene.LoginScene.CSLoginMgr.f_instance.OnAuthFailed("登陆失败!");
            }
            else if (sCode == "-12")  // 取消登录
            {
                GameLogic.Scene.LoginScene.CSLoginMgr.f_instance.OnAuthFailed("取消登陆!");
            }
            else if (sCode == "-18006") // 正在进行登录，请等待其响应
            {
                GameLogic.Scene.LoginScene.CSLoginMgr.f_instance.OnAuthFailed("正在登陆!");
            }
            else
            {
                GameLogic.Scene.LoginScene.CSLoginMgr.f_instance.OnAuthFailed("游戏登陆失败!");
            }
        }
    }
}
