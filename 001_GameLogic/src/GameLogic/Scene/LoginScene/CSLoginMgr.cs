/*
 * Handles the login flow for one game server. Login checks the name, turns the typed password into
 * an MD5 hex string or reuses a remembered one, stores the server and account in fields, and opens
 * the main connection. The connection callbacks then call LoginGame, which sends either the
 * account or the saved SDK uid and session over RPC. On entering the game, SaveLoginInfo records
 * the account in AllUsersInfo.txt and RecentUserInfo.txt under the persistent data path, and the
 * lookup methods read those files back in records of four entries. The object also parses the
 * server list and reacts to resume and failure callbacks.
 */
using GameEngine.NetWork.TCP;
using GameLogic.Config;
using GameLogic.Load;
using GameLogic.Rpc;
using GameEngine.TextFile;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using GameEngine.SaveData;
using GameLogic.InitData;
using GameLogic.Fb;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;

namespace GameLogic.Scene.LoginScene
{
    public class CSLoginMgr
    {
        /// <summary>
        /// Login fills the server fields and the user name, and the connect, RPC and save steps
        /// read them later, so Login must run before those steps.
        /// </summary>
        private string m_sServerId;
        private string m_sServerName;
        private string m_sUserName;
        /// <summary>
        /// Holds the hex MD5 of the password, or "" when validation failed, or the stored value
        /// from AllUsersInfo.txt when a remembered login is reused.
        /// </summary>
        private string m_sPasswordMD5; 

        private string m_sServerIp;						
        private int    m_uServerPort;

        private string m_sUId;  //用于保存SDK登录的UId
        private string m_sSession;//用于保存SDK登录的Session

        /// <summary>
        /// Creates the single shared instance on first access.
        /// </summary>
        public static CSLoginMgr f_instance
        {
            get
            {
                if (null == ms_instance)
                {
                    ms_instance = new CSLoginMgr();
                }
                return ms_instance;
            }
        }

        /// <summary>
        /// Opens the connection with m_sServerIp and m_uServerPort as stored by Login.
        /// </summary>
        public void ConnectToServer(EConnClient eConnID, string ip, int port)
        {	
			SCR_AsyncConnClient.CreateConnClient( eConnID, m_sServerIp, m_uServerPort );
        }

        /// <summary>
        /// A first connection logs in with isFirstLogin true, while OnReConnSuccess passes false.
        /// </summary>
        public void OnConnectedSuccess(ushort eConnID)
        {
           
            LoginGame(true);
        }

        public void OnReConnSuccess(ushort eConnID)
        {           
            LoginGame(false);
        }

        public void LoginGame(bool isFirstLogin)
        {
            // Platform SDK ID 1 logs in with the uid and session saved by SDKSaveMsg; any other ID
            // sends the server id, user name and password hash.
            if (CSGacConfig.f_Inst.f_uPlatformSDKID == 1)
            {
                f_instance.SDKLoginGame(isFirstLogin);
            }
            else
            {
                CSGac2GasShellCall.LoginGame(m_sServerId, m_sUserName, m_sPasswordMD5, isFirstLogin, CSGacConfig.f_Inst.f_uPlatformSDKID);
            }
        }

        /// <summary>
        /// Must run before SDKLoginGame or OnEnterGame on SDK ID 1, because both read these fields.
        /// </summary>
        public void SDKSaveMsg(string sUid, string sSession)
        {
            m_sUId = sUid;
            m_sSession = sSession;
        }

        public void SDKLoginGame(bool IsFirstLogin)
        {
            CSGac2GasShellCall.SDKMILoginGame(m_sServerId, m_sUId, m_sSession, IsFirstLogin, CSGacConfig.f_Inst.f_uPlatformSDKID);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the password with MD5 and converts the 16-byte digest to a
        /// string through CSCodeConvert.BytesToHexStr.
        /// </summary>
        private string Encrypt(string sPassword)
        {
            MD5CryptoServiceProvider md5CP = new MD5CryptoServiceProvider();
            Byte[] clearBytes = Encoding.UTF8.GetBytes(sPassword);
            Byte[] hashedBytes = md5CP.ComputeHash(clearBytes);
            string sPasswordMD5 = CSCodeConvert.BytesToHexStr(hashedBytes);
            md5CP.Clear();
            return sPasswordMD5;
        }

        /// <summary>
        /// Scans the cached AllUsersInfo.txt entries and returns the hash of the first record whose
        /// server id, name, ip, port and user name all equal the current fields. Returns null when
        /// the file is absent or nothing matches.
        /// </summary>
        private string FindOutPasswordMD5()
        {
            if (null == m_arrAllUsers)
            {
                m_arrAllUsers = CSTextFile.LoadFile(m_sPath, "AllUsersInfo.txt");
            }
            if (null != m_arrAllUsers)
            {
                // Each record spans four entries, as SaveLoginInfo writes them: "id,ip,port,name",
                // the user name, the password hash and a dash line. So i steps by 4, and i+1 and
                // i+2 address the name and the hash.
                for (int i = 0; i < m_arrAllUsers.Count; i += 4)
                {
                    string[] temp = m_arrAllUsers[i].ToString().Split(',');
                    string sServerId = temp[0];
                    string sServerIp = temp[1];
                    int uServerPort = int.Parse(temp[2]);
                    string sServerName = temp[3];
                    string sUserName = m_arrAllUsers[i + 1].ToString();
                    string sPasswordMD5 = m_arrAllUsers[i + 2].ToString();
                    if (sServerId == m_sServerId && sServerName == m_sServerName && sServerIp == m_sServerIp && uServerPort == m_uServerPort && sUserName == m_sUserName)
                    {
                        return sPasswordMD5;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Input counts as typed by hand unless the user name equals the remembered recent name and
        /// the password is the "******" mask. The same name with the mask reuses the saved hash;
        /// any other password is hashed fresh.
        /// </summary>
        private bool CheckIsManualInput(string sRecentUsername, string sPassword)
        {
            if (!m_sUserName.Equals(sRecentUsername) || !sPassword.Equals("******"))
            {
                return true;
            }
            return false;
        }

        private string GetPasswordMD5(string sPassword, string sRecentUsername)
        {
            if (CheckIsManualInput(sRecentUsername, sPassword))
            {
                // A password of exactly 20 characters passes; 21 fails.
                if (sPassword.Length > 20)
                {
                    OnAuthFailed("密码长度超过20");
                    // Returning "" makes Login stop before connecting; OnAuthFailed has already
                    // shut the connections down and shown the message.
                    return "";
                }
                bool isUserNorm = CheckUserNorm();
                if (!isUserNorm)
                {
                    OnAuthFailed("用户名是由大小写字母,数字,_ 组成的,长度小于20");
                    return "";
                }
                return Encrypt(sPassword);
            }
            else
            {
                return FindOutPasswordMD5();
            }
        }

        /// <summary>
        /// Accepts names of at most 20 characters made only of ASCII letters, digits and
        /// underscore. For example, "Hero_01" passes and "hero-01" fails on '-'. An empty name
        /// passes, since the loop has nothing to reject.
        /// </summary>
        private bool CheckUserNorm()
        {
            bool bIsUserNorm = true;
            char[] arrUserName = m_sUserName.ToCharArray();
            if (arrUserName.Length <= 20)
            {
                for (int i = 0; i < arrUserName.Length; i++)
                {
                    // A character fails when it lies outside a-z, A-Z and 0-9 and is not '_'; the
                    // first failure ends the scan.
                    if ((arrUserName[i] < 'a' || arrUserName[i] > 'z') && (arrUserName[i] < 'A' || arrUserName[i] > 'Z') && (arrUserName[i] < '0' || arrUserName[i] > '9') && arrUserName[i] != '_')
                    {
                        bIsUserNorm = false;
                        break;
                    }
                }
            }
            else
            {
                bIsUserNorm = false;
            }
            return bIsUserNorm;
        }

        //ServerId 是唯一标识
        //ServerName 是自动记录上次登录的服务器名字
        public void Login(string sServerIp, int uServerPort, string sServerId, string sServerName, string sUsername, string sPassword, string sRecentUsername)
        {
            // All fields are stored before hashing, because CheckIsManualInput reads m_sUserName
            // and FindOutPasswordMD5 compares against the server fields.
            m_sServerId = sServerId;
            m_sServerIp = sServerIp;
            m_uServerPort = uServerPort;
            m_sServerName = sServerName;
            m_sUserName = sUsername;
            m_sPasswordMD5 = GetPasswordMD5(sPassword, sRecentUsername);			
            if (m_sPasswordMD5 == "")
            {
                return;
            }
            ConnectToServer(EConnClient.eCC_Main, m_sServerIp, m_uServerPort);
            // Per-account save data uses a file named from the server id and user name; for
            // example, server "3" and user "bob" give "3_bob".
            CSSaveData.SetFileName(m_sServerId + "_" + m_sUserName);
        }

        //sServerId 唯一标识
        //sServerName 服务器具体名字
        public bool CheckAutoFillLoginInfo(string sUsername, string sServerName, string sServerIp, int uServerPort)
        {
            // Matches on ip, port, server name and user name; the server id is not compared. Stops
            // at the first match.
            bool bIsHaved = false;
            if (null == m_arrAllUsers)
            {
                m_arrAllUsers = CSTextFile.LoadFile(m_sPath, "AllUsersInfo.txt");
            }
            if (null != m_arrAllUsers)
            {
                for (int i = 0; i < m_arrAllUsers.Count; i += 4)
                {
                    string[] temp = m_arrAllUsers[i].ToString().Split(',');
                    string sServerId = temp[0];
                    string sServerIp1 = temp[1];
                    int uServerPort1 = int.Parse(temp[2]);
                    string sServerName1 = temp[3];
                    string sUserName = m_arrAllUsers[i + 1].ToString();
                    if (sServerIp1 == sServerIp && uServerPort1 == uServerPort && sServerName1 == sServerName && sUserName == sUsername)
                    {
                        bIsHaved = true;
                        break;
                    }
                }
            }
            return bIsHaved;
        }

        /// <summary>
        /// Returns each user name once, as both key and value, from the cached records. Returns
        /// null when the file cannot be loaded.
        /// </summary>
        public Dictionary<string, string> GetAllDifferentUsers()
        {
            if (null == m_arrAllUsers)
            {
                m_arrAllUsers = CSTextFile.LoadFile(m_sPath, "AllUsersInfo.txt");
            }
            if ( null != m_arrAllUsers )
            {
                Dictionary<string,string> dicTemp = new Dictionary<string,string>();
                for (int i = 0; i < m_arrAllUsers.Count; i += 4)
                {
                    string sUserName = m_arrAllUsers[i + 1].ToString();
                    string sPasswordMD5 = m_arrAllUsers[i + 2].ToString();
                    if (!dicTemp.ContainsKey(sUserName))
                    {
                        dicTemp[sUserName] = sUserName;
                    }
                }
                return dicTemp;
            }
            return null;
        }

        /// <summary>
        /// Reads RecentUserInfo.txt afresh on each call, outside the AllUsersInfo cache. Its
        /// entries are the server line and the user name written by SaveLoginInfo.
        /// </summary>
        public ArrayList GetRecentUser()
        {
            ArrayList arrList = CSTextFile.LoadFile(m_sPath, "RecentUserInfo.txt");
            return arrList;
        }


        /// <summary>
        /// When this is set before LoadServerList, that asset is parsed directly and the resource
        /// load is skipped.
        /// </summary>
        public static UnityEngine.TextAsset f_GacServerListAsset
        {
            set
            {
                m_GacServerListAsset = value;
            }
        }

        /// <summary>
        /// With a preset asset the list is parsed at once; otherwise the parse runs in the
        /// asynchronous load callback. Callers should therefore wait for f_bIsLoadFinish before
        /// reading f_dicServerList.
        /// </summary>
        public void LoadServerList()
        {            
            if (null != m_GacServerListAsset)
            {
                SetServerList(m_GacServerListAsset);
                return;
            }            
            SCR_ResourcesLoad.ResourcesLoadCallback callback = delegate(UnityEngine.Object obje)
            {
                TextAsset asset = obje as TextAsset;
                SetServerList(asset);
            };
            SCR_ResourcesLoad.ResourcesLoad(callback, "etc/GacServerList", typeof(TextAsset));
        }

        private void SetServerList(TextAsset asset)
        {
            m_dicServerList = new Dictionary<int, string>();
            // Each \r\n becomes '&' and every space is removed, so only \r\n separates entries and
            // spaces inside a name disappear. For example, "A 1\r\n\r\nB" becomes "A1&&B", giving
            // {0:"A1", 1:"B"}.
            string temp = asset.text.Replace("\r\n", "&").Replace(" ", "");
            string[] arrTemp = temp.Split('&');
            short sIndex = 0;
            for (int i = 0; i < arrTemp.Length; i++)
            {
                if (!arrTemp[i].Equals(string.Empty))
                {
                    // The first non-empty entry becomes the default just once per instance,
                    // because the flag is never reset; a later reload keeps the earlier default.
                    if (!m_bServerListIsSetDefault)
                    {
                        m_sServerListDefaultValue = arrTemp[i];
                        m_bServerListIsSetDefault = true;
                    }
                    // sIndex counts only non-empty entries, so the keys run 0, 1, 2 with no gaps
                    // left by blank lines.
                    m_dicServerList.Add(sIndex, arrTemp[i]);
                    sIndex++;
                }
            }
            m_bIsLoadFinish = true;
        }

        public Dictionary<int, string> f_dicServerList { get { return m_dicServerList; } }

        public string f_sDefaultValue { get { return m_sServerListDefaultValue; } }

        public bool f_bIsLoadFinish { get { return m_bIsLoadFinish; } }

        /// <summary>
        /// Reads the file directly rather than the cache and looks for a record equal in all six
        /// values. A record that differs only in its hash counts as new and is appended.
        /// </summary>
        private void SaveLoginInfo()
        {
            ArrayList arrDifferentServers = CSTextFile.LoadFile(m_sPath, "AllUsersInfo.txt");
            bool bIsNewServer = true;
            if (null != arrDifferentServers)
            {
                for (int i = 0; i < arrDifferentServers.Count; i += 4)
                {
                    string[] temp = arrDifferentServers[i].ToString().Split(',');
                    string sServerId = temp[0];
                    string sServerIp = temp[1];
                    int uServerPort = int.Parse(temp[2]);
                    string sServerName = temp[3];
                    string sUserName = arrDifferentServers[i + 1].ToString();
                    string sPasswordMD5 = arrDifferentServers[i + 2].ToString();
                    if (sServerId == m_sServerId && sServerIp == m_sServerIp && uServerPort == m_uServerPort && sServerName == m_sServerName && sUserName == m_sUserName && sPasswordMD5 == m_sPasswordMD5)
                    {
                        bIsNewServer = false;
                    }
                }
            }
            if (bIsNewServer)
            {
                // Appends a four-entry record in the layout the readers step through by 4.
                CSTextFile.CreateFile(m_sPath, "AllUsersInfo.txt", m_sServerId + "," + m_sServerIp + "," + m_uServerPort.ToString() + "," + m_sServerName);
                CSTextFile.CreateFile(m_sPath, "AllUsersInfo.txt", m_sUserName);
                CSTextFile.CreateFile(m_sPath, "AllUsersInfo.txt", m_sPasswordMD5);
                CSTextFile.CreateFile(m_sPath, "AllUsersInfo.txt", "-----------------------------------------");
            }

            // RecentUserInfo.txt is deleted first so that it holds just the latest server line and
            // user name.
            CSTextFile.DeleteFile(m_sPath, "RecentUserInfo.txt");
            CSTextFile.CreateFile(m_sPath, "RecentUserInfo.txt", m_sServerId + "," + m_sServerIp + "," + m_uServerPort.ToString() + "," + m_sServerName);
            CSTextFile.CreateFile(m_sPath, "RecentUserInfo.txt", m_sUserName);

        }

        /// <summary>
        /// Runs once the server accepts the login. On SDK ID 1 it first logs the uid with DCAccount
        /// and uses the uid as the user name, so the player name and the saved records carry the
        /// uid.
        /// </summary>
        public void OnEnterGame(string message)
        {
            if (CSGacConfig.f_Inst.f_uPlatformSDKID == 1)
            {
                DCAccount.login(f_instance.f_sUid);
                m_sUserName = m_sUId;
            }

            CSInitFbItemAward.InitFbItemAward();
            CSUserData.SetPlayerName(m_sUserName);
            // Saving comes before the cache is dropped. Nulling m_arrAllUsers makes the next
            // lookup reload the file, including the record just written.
            SaveLoginInfo();
            if (null != m_arrAllUsers)
            {
                m_arrAllUsers.Clear();
            }
            m_arrAllUsers = null;
            // Passes bIsClose as true here, whereas the register, auth and login success handlers
            // pass false.
            SetConnectingPanel(true, message);

            SCR_AutoFightFishResetSolider.LoginSetAtuoFightData();

            CSBaseLoading.InitLoading("", "登陆结束", "主线普通");
        }

        /// <summary>
        /// Restores state after a reconnect according to the loaded scene; scenes other than the
        /// three named here get no handling.
        /// </summary>
        public void OnResumeGame(string message)
        {           
            UnityEngine.Debug.Log(message);
            string sCurSceneName = SCR_InitGame.LoadedLevelName;
            switch (sCurSceneName)
            {
                case "battleScene":
                    {
                        // When system soldiers are present, they are appended to the hero list
                        // after a comma before the selection is resent. For example, "h1,h2" and
                        // "s1" give "h1,h2,s1".
                        string sSurplusShowSoldier = I_Unity2Dll.RetClientDataInfo("系统兵种上阵");                        
                        string sBattleHeroNames = I_Unity2Dll.RetClientDataInfo("上阵英雄");
                        if (sSurplusShowSoldier.Length != 0)
                        {
                            sBattleHeroNames = sBattleHeroNames + "," + sSurplusShowSoldier;
                        }
                        CSGac2GasShellCall.ResetLevelSelectHeros(CSSceneMgr.f_sCurFieldId, sBattleHeroNames);
                        
                        //空地形 进来断线重连无页面弹出
                        if (CSBattleMgr.f_instance.f_bGameOver)
                        {
                            CSConnMgrHandler.f_Inst.CloseConnPanel("DisConnectionPromptWnd");
                        }

                        //如果结束了那就给奖励
                        if (CSBattleMgr.f_instance.f_bGameOver && !CSBattleMgr.f_instance.f_bAwardOver)
                        {
                            // A finished battle that has not yet paid its award pays it now:
                            // _isGiveReward is reset first, then the win flag of the last battle
                            // is passed.
                            CSFbItemAward._isGiveReward = false;
                            CSFbItemAward.FbWinAward(CSBattleMgr.f_instance.f_bLastBattleIsWin);
                        }

                        // Hero level and experience are sent only for a battle that is won,
                        // finished and awarded, while the upgrade info is not being shown.
                        if (CSBattleMgr.f_instance.f_bGameOver && CSBattleMgr.f_instance.f_bAwardOver &&
                            null != SCR_UpgradeHeroMgr.f_instance && SCR_UpgradeHeroMgr.f_instance.f_bIsShowUpgradeInfo == false && CSBattleMgr.f_instance.f_bIsWin)
                        {
                            int uRecordId = SCR_GameMain.f_instance.f_uAwardRecordID;
                            string sBattleHeros = SCR_UpgradeHeroMgr.f_instance.RetBattleHeroInfo();
                            I_Unity2Dll.UpdateHeroLevelExp(uRecordId, sBattleHeros);
                        }
                        break;
                    }
                case "mainlineScene":
                    {
                        CSConnMgrHandler.f_Inst.CloseConnPanel("DisConnectionPromptWnd");
                        if (null != SCR_AchievementMgr.f_instance)
                        {
                            // An achievement whose get button was clicked before the disconnect is
                            // claimed again, unless its reward window is already open.
                            GameObject obj = SCR_AchievementMgr.f_instance.GetClickGetBtnAchievement();
                            if (null != obj && !SCR_AchievementMgr.f_instance.f_bIsShowAchievementRewardWnd)
                            {
                                SCR_AchievementItem item = obj.GetComponent<SCR_AchievementItem>();
                                item.OnClickGetBtn(null);
                            }
                        }
                        break;
                    }
                case "selectLevelScene":
                    {
                        CSConnMgrHandler.f_Inst.CloseConnPanel("DisConnectionPromptWnd");
                        break;
                    }
            }
        }

        public void SetConnectingPanel(bool bIsClose, string sMessage)
        {
            GameLogic.Framework.CSDll2Unity.SetConnectingPanel(bIsClose, sMessage);
        }

        public void SetMessageBox(string sMessage)
        {
            GameLogic.Framework.CSDll2Unity.SetMessageBox(sMessage);
        }

        public void IfNeedForceLogin()
        {
            GameLogic.Framework.CSDll2Unity.ShowForceLoginPanel();  
        }

        public void OnRegisterSuccess(string message)
        {
            SetConnectingPanel(false, message);
            UnityEngine.Debug.Log(message);
        }

        public void OnAuthSuccess(string message)
        {
            SetConnectingPanel(false, message);
        }

        public void OnLoginSuccess(string message)
        {
            SetConnectingPanel(false, message);
        }

        /// <summary>
        /// The failure handlers shut down every connection before showing the message box.
        /// OnAuthFailed is also reached from local validation in GetPasswordMD5 before any
        /// connection exists.
        /// </summary>
        public void OnRegisterFailed(string message)
        {
            UnityEngine.Debug.Log(message);
            SCR_AsyncConnClient.ShutDownAllConn(null);
            SetMessageBox(message);
        }

        public void OnAuthFailed(string message)
        {
            SCR_AsyncConnClient.ShutDownAllConn(null);
            SetMessageBox(message);
        }

        public string f_sUid{get{return m_sUId;}}

        /// <summary>
        /// Directory for AllUsersInfo.txt and RecentUserInfo.txt.
        /// </summary>
        private string m_sPath = UnityEngine.Application.persistentDataPath;
        private string m_sServerListDefaultValue = "";

		/// <summary>
		/// Cached entries of AllUsersInfo.txt; the lookup methods load them on demand and
		/// OnEnterGame drops them.
		/// </summary>
		private ArrayList m_arrAllUsers;
        private Dictionary<int, string> m_dicServerList;
        private bool m_bIsLoadFinish = false;
        private static CSLoginMgr ms_instance;
        private static TextAsset m_GacServerListAsset = null;
        private bool m_bServerListIsSetDefault = false;
    }
}
